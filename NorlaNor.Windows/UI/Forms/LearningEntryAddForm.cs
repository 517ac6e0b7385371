/*
 * Lets the user edit an original text and its translation before saving them as an entry to learn.
 * Display fills the labels and boxes, keeps the two languages in fields for the save, and shows
 * the form modelessly. Save checks that neither box is blank, stores the pair through the
 * ILearningManager from the Unity container, and closes. Cancel or Esc closes without saving.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Unity;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NorlaNor.Windows.App;
using NorlaNor.Windows.Properties;
using NLog;

namespace NorlaNor.Windows.UI.Forms
{
    /// <summary>
    /// Edits a translation and saves it to the learning list.
    /// </summary>
    public class LearningEntryAddForm : Form
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();
        private readonly ILearningManager learningManager;
        private IContainer components;
        /// <summary>
        /// These are set only by Display and read only by btnOk_Click.
        /// </summary>
        private Language languageFrom;
        private Language languageTo;
        private TableLayoutPanel layoutPanel;
        private Label lblOriginal;
        private Label lblTranslation;
        private TextBox txtOriginal;
        private TextBox txtTranslation;
        private FlowLayoutPanel buttonsPanel;
        private Button btnOk;
        private Button btnCancel;

        public LearningEntryAddForm()
        {
            learningManager = ConfiguredUnityContainer.GetContainer().Resolve<ILearningManager>();
            InitializeComponent();
        }

        public void Display(Language from, Language to, string originalText, string translatedText)
        {
            languageFrom = from;
            languageTo = to;
            lblOriginal.Text = "Original (" + from + "):";
            lblTranslation.Text = "Translation (" + to + "):";
            txtOriginal.Text = originalText;
            txtTranslation.Text = translatedText;
            // Show returns at once, so Display does not wait for the user to save or cancel.
            Show();
        }

        /// <summary>
        /// Enter also lands here, because btnOk is the AcceptButton and has no DialogResult that
        /// would close the form first.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Text made only of whitespace counts as empty. The warning leaves the form open with
            // the text as typed.
            if (string.IsNullOrWhiteSpace(txtOriginal.Text))
            {
                MessageBox.Show(Resources.LearningEntryAddForm_btnOk_Click_Original_text_must_not_be_empty_, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (string.IsNullOrWhiteSpace(txtTranslation.Text))
            {
                MessageBox.Show(Resources.LearningEntryAddForm_btnOk_Click_Translation_must_not_be_empty, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // On any failure, only the exception's message is logged and an error box is
                // shown. The form stays open, so the user can try again.
                learningManager.StoreEntryToLearn(languageFrom, languageTo, txtOriginal.Text, txtTranslation.Text);
            }
            catch (Exception ex)
            {
                logger.Error("Unable to save the entry to learn: " + ex.Message);
                MessageBox.Show(Resources.LearningEntryAddForm_btnOk_Click_Can_t_save__some_error_occurred_, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Close();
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
            layoutPanel = new TableLayoutPanel();
            lblOriginal = new Label();
            lblTranslation = new Label();
            txtOriginal = new TextBox();
            txtTranslation = new TextBox();
            buttonsPanel = new FlowLayoutPanel();
            btnOk = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // layoutPanel
            // 
            layoutPanel.ColumnCount = 1;
            layoutPanel.Controls.Add(lblOriginal);
            layoutPanel.Controls.Add(txtOriginal);
            layoutPanel.Controls.Add(lblTranslation);
            layoutPanel.Controls.Add(txtTranslation);
            layoutPanel.Dock = DockStyle.Fill;
            layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            // 
            // lblOriginal, lblTranslation
            // 
            lblOriginal.AutoSize = true;
            lblOriginal.Text = "Original:";
            lblTranslation.AutoSize = true;
            lblTranslation.Text = "Translation:";
            // 
            // txtOriginal
            // 
            txtOriginal.Dock = DockStyle.Fill;
            txtOriginal.Multiline = true;
            txtOriginal.Name = "txtOriginal";
            // 
            // txtTranslation
            // 
            txtTranslation.Dock = DockStyle.Fill;
            txtTranslation.Multiline = true;
            txtTranslation.Name = "txtTranslation";
            // 
            // buttonsPanel
            // 
            buttonsPanel.AutoSize = true;
            buttonsPanel.Controls.Add(btnCancel);
            buttonsPanel.Controls.Add(btnOk);
            buttonsPanel.Dock = DockStyle.Bottom;
            buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
            // 
            // btnOk
            // 
            btnOk.Name = "btnOk";
            btnOk.Text = "Save";
            btnOk.Click += btnOk_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.Click += (sender, args) => Close();
            // 
            // LearningEntryAddForm
            // 
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(420, 280);
            Controls.Add(layoutPanel);
            Controls.Add(buttonsPanel);
            Icon = Resources.clipping_text;
            Name = "LearningEntryAddForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Learn translation";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
