/*
 * Shows the translation history in a read-only grid whose rows are selected whole. The data comes
 * from an ITranslationHistoryManager resolved from the Unity container. The history is loaded at
 * the end of construction and again after Clear history empties the store. The column headers and
 * hidden ID are applied each time binding completes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Unity;
using NorlaNor.Windows.App;

namespace NorlaNor.Windows.UI.Forms
{
    /// <summary>
    /// Lists the translation history, newest first, and clears it.
    /// </summary>
    public class DisplayHistoryForm : Form
    {
        private readonly ITranslationHistoryManager historyManager;
        private IContainer components;
        private DataGridView historyGrid;
        private Button btnClearHistory;
        private Button btnClose;
        private FlowLayoutPanel buttonsPanel;

        public DisplayHistoryForm()
        {
            // This is resolved before LoadHistory runs at the end of the constructor, since
            // LoadHistory reads from it.
            historyManager = ConfiguredUnityContainer.GetContainer().Resolve<ITranslationHistoryManager>();
            InitializeComponent();
            LoadHistory();
        }

        private void LoadHistory()
        {
            // Setting a new source rebinds the grid, so the DataBindingComplete handler renames
            // the columns again after every load.
            historyGrid.DataSource = historyManager.GetTranslationHistory();
        }

        /// <summary>
        /// Names the columns once they are made: they are made when the data is bound, not when the source is set.
        /// </summary>
        private void HandleDataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Columns returns null for a name it does not have, so each of these lines throws if
            // the history items lack that property.
            historyGrid.Columns["ID"].Visible = false;
            historyGrid.Columns["LanguageFrom"].HeaderText = "From";
            historyGrid.Columns["LanguageTo"].HeaderText = "To";
            historyGrid.Columns["OriginalText"].HeaderText = "Original";
            historyGrid.Columns["DateAdded"].HeaderText = "Date";
        }

        private void btnClearHistory_Click(object sender, EventArgs e)
        {
            historyManager.ClearTranslationHistory();
            // Reloading is what empties the grid; clearing the store alone leaves the old rows
            // showing.
            LoadHistory();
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
            historyGrid = new DataGridView();
            buttonsPanel = new FlowLayoutPanel();
            btnClose = new Button();
            btnClearHistory = new Button();
            ((ISupportInitialize)(historyGrid)).BeginInit();
            SuspendLayout();
            // 
            // historyGrid
            // 
            historyGrid.AllowUserToAddRows = false;
            historyGrid.AllowUserToDeleteRows = false;
            historyGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            historyGrid.Dock = DockStyle.Fill;
            historyGrid.Name = "historyGrid";
            historyGrid.ReadOnly = true;
            historyGrid.RowHeadersVisible = false;
            historyGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            historyGrid.DataBindingComplete += HandleDataBindingComplete;
            // 
            // buttonsPanel
            // 
            buttonsPanel.AutoSize = true;
            buttonsPanel.Controls.Add(btnClose);
            buttonsPanel.Controls.Add(btnClearHistory);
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
            // btnClearHistory
            // 
            btnClearHistory.AutoSize = true;
            btnClearHistory.Name = "btnClearHistory";
            btnClearHistory.Text = "Clear history";
            btnClearHistory.Click += btnClearHistory_Click;
            // 
            // DisplayHistoryForm
            // 
            ClientSize = new System.Drawing.Size(640, 400);
            Controls.Add(historyGrid);
            Controls.Add(buttonsPanel);
            Icon = Properties.Resources.clipping_text;
            Name = "DisplayHistoryForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Translation history";
            ((ISupportInitialize)(historyGrid)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
