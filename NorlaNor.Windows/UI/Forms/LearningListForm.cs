/*
 * Lists the entries to learn in a read-only grid whose rows are selected whole, and reloads it
 * after each deletion. The data comes from the ILearningManager in the Unity container. Delete
 * selected removes the entries behind the chosen rows by their Guid, and Clear list removes every
 * entry. Both ask for a Yes first and pass false to the manager. The column headers and hidden
 * columns are set again each time binding completes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Unity;
using NorlaNor.Common;
using NorlaNor.Windows.App;
using NorlaNor.Windows.Properties;

namespace NorlaNor.Windows.UI.Forms
{
    /// <summary>
    /// Lists the words to learn; deletes the selected ones or all of them.
    /// </summary>
    public class LearningListForm : Form
    {
        private readonly ILearningManager learningManager;
        private IContainer components;
        private DataGridView translationsGrid;
        private FlowLayoutPanel buttonsPanel;
        private Button btnDeleteSelected;
        private Button buttonClearList;
        private Button btnClose;

        public LearningListForm()
        {
            learningManager = ConfiguredUnityContainer.GetContainer().Resolve<ILearningManager>();
            InitializeComponent();
            LoadTranslations();
        }

        private void LoadTranslations()
        {
            // A new source rebinds the grid, which fires DataBindingComplete and so reapplies the
            // column settings.
            translationsGrid.DataSource = learningManager.GetTranslationToLearn();
        }

        /// <summary>
        /// Names the columns once they are made: they are made when the data is bound, not when the source is set.
        /// </summary>
        private void HandleDataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Columns returns null for an unknown name, so each line throws if the bound items
            // lack that property.
            translationsGrid.Columns["Guid"].Visible = false;
            translationsGrid.Columns["ModTime"].Visible = false;
            translationsGrid.Columns["OrTxt"].HeaderText = "Original";
            translationsGrid.Columns["TrTxt"].HeaderText = "Translation";
            translationsGrid.Columns["LngFrm"].HeaderText = "From";
            translationsGrid.Columns["LngTo"].HeaderText = "To";
        }

        private void btnDeleteSelected_Click(object sender, EventArgs e)
        {
            // Each selected row's bound item is cast to TranslationModel, so this holds only while
            // the manager returns that type. The Guids are copied into a list before any rebinding
            // can replace the rows.
            var selected = translationsGrid.SelectedRows.Cast<DataGridViewRow>()
                .Select(row => ((TranslationModel)row.DataBoundItem).Guid)
                .ToList();
            // With nothing selected, it returns before any confirmation is asked.
            if (selected.Count == 0)
            {
                return;
            }

            if (MessageBox.Show(Resources.LearningListForm_btnDeleteSelected_Click_Are_you_sure_you_want_to_delete_selected_translations_,
                    Resources.LearningListForm_btnDeleteSelected_Click_Please_confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // The reload is what drops the removed rows from the grid, which then shows only what
            // remains in the store.
            learningManager.Remove(selected, false);
            LoadTranslations();
        }

        private void buttonClearList_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Resources.LearningListForm_buttonClearList_Click_Are_you_sure_you_want_to_delete_all_your_translations_that_you_are_learning_,
                    Resources.LearningListForm_btnDeleteSelected_Click_Please_confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // Unlike Delete selected, Clear list asks for confirmation even when the list is
            // already empty.
            learningManager.RemoveAll(false);
            LoadTranslations();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            translationsGrid = new DataGridView();
            buttonsPanel = new FlowLayoutPanel();
            btnClose = new Button();
            buttonClearList = new Button();
            btnDeleteSelected = new Button();
            ((ISupportInitialize)(translationsGrid)).BeginInit();
            SuspendLayout();
            // 
            // translationsGrid
            // 
            translationsGrid.AllowUserToAddRows = false;
            translationsGrid.AllowUserToDeleteRows = false;
            translationsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            translationsGrid.Dock = DockStyle.Fill;
            translationsGrid.Name = "translationsGrid";
            translationsGrid.ReadOnly = true;
            translationsGrid.RowHeadersVisible = false;
            translationsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            translationsGrid.DataBindingComplete += HandleDataBindingComplete;
            // 
            // buttonsPanel
            // 
            buttonsPanel.AutoSize = true;
            buttonsPanel.Controls.Add(btnClose);
            buttonsPanel.Controls.Add(buttonClearList);
            buttonsPanel.Controls.Add(btnDeleteSelected);
            buttonsPanel.Dock = DockStyle.Bottom;
            buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
            // 
            // btnClose
            // 
            btnClose.AutoSize = true;
            btnClose.Name = "btnClose";
            btnClose.Text = "Close";
            btnClose.Click += (sender, args) => Close();
            // 
            // buttonClearList
            // 
            buttonClearList.AutoSize = true;
            buttonClearList.Image = Resources.block32;
            buttonClearList.Name = "buttonClearList";
            buttonClearList.Text = "Clear list";
            buttonClearList.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonClearList.Click += buttonClearList_Click;
            // 
            // btnDeleteSelected
            // 
            btnDeleteSelected.AutoSize = true;
            btnDeleteSelected.Image = Resources.close32;
            btnDeleteSelected.Name = "btnDeleteSelected";
            btnDeleteSelected.Text = "Delete selected";
            btnDeleteSelected.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnDeleteSelected.Click += btnDeleteSelected_Click;
            // 
            // LearningListForm
            // 
            ClientSize = new System.Drawing.Size(640, 400);
            Controls.Add(translationsGrid);
            Controls.Add(buttonsPanel);
            Icon = Resources.clipping_text;
            Name = "LearningListForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Words to learn";
            ((ISupportInitialize)(translationsGrid)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
