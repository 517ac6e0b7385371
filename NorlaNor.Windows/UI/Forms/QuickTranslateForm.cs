/*
 * Shows a translation in a small topmost tool window placed at a given screen point.
 * DisplayTranslation does the translation on the calling thread and passes only the window updates
 * to the UI thread through ThreadAwareUiManipulator.SyncForm. When the user closes the window it
 * hides instead of closing. It also hides on losing focus while IsAutohideQuickTranslateForm is
 * set, so the same instance can be shown again by the next call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Unity;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NorlaNor.Windows.App;
using NLog;

namespace NorlaNor.Windows.UI.Forms
{
    /// <summary>
    /// Shows the translation of the clipboard text at the cursor.
    /// </summary>
    public class QuickTranslateForm : Form
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();
        private readonly Properties.Settings appSettings = Properties.Settings.Default;
        private IContainer components;
        private RichTextBox translationTextBox;

        public QuickTranslateForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Translates the text and shows the translation at the cursor position. May be called from any thread.
        /// </summary>
        public void DisplayTranslation(Language from, Language to, string originalText, Point cursorPosition)
        {
            var translatorClient = ConfiguredUnityContainer.GetContainer().Resolve<IMicrosoftTranslatorClient>();
            TranslateEventArgs result = translatorClient.Translate(originalText, from, to);
            // A null result means the translation failed: the box then reads "Translation failed."
            // and the title falls back to "Quick translate"; otherwise the title shows the From
            // and To that the result reports, joined by an arrow.
            string translation = result == null ? "Translation failed." : result.TranslatedText;
            string title = result == null ? "Quick translate" : string.Format("{0} → {1}", result.From, result.To);
            // Only the length of the text is logged, not the text itself.
            logger.Debug("Quick translation of {0} characters to {1}", originalText.Length, to);

            ThreadAwareUiManipulator.SyncForm.Invoke(new MethodInvoker(() =>
            {
                Text = title;
                translationTextBox.Text = translation;
                // Placing the window at the cursor works because InitializeComponent sets
                // StartPosition to Manual; with any other start position this value would be
                // overridden when the form is shown.
                Location = cursorPosition;
                Show();
                Activate();
            }));
        }

        private void HandleDeactivate(object sender, EventArgs e)
        {
            // The setting is read on each deactivation, so a change to it takes effect the next
            // time the window loses focus.
            if (appSettings.IsAutohideQuickTranslateForm)
            {
                Hide();
            }
        }

        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            // the form is reused for every quick translation
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Cancelling keeps the form and its handle alive; a close for any other reason,
                // such as application exit, goes ahead.
                e.Cancel = true;
                Hide();
            }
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
            translationTextBox = new RichTextBox();
            SuspendLayout();
            // 
            // translationTextBox
            // 
            translationTextBox.BackColor = SystemColors.Info;
            translationTextBox.BorderStyle = BorderStyle.None;
            translationTextBox.Dock = DockStyle.Fill;
            translationTextBox.Font = new Font("Segoe UI", 10F);
            translationTextBox.Name = "translationTextBox";
            translationTextBox.ReadOnly = true;
            // 
            // QuickTranslateForm
            // 
            ClientSize = new Size(320, 120);
            Controls.Add(translationTextBox);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "QuickTranslateForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Quick translate";
            TopMost = true;
            Deactivate += HandleDeactivate;
            FormClosing += HandleFormClosing;
            ResumeLayout(false);
        }
    }
}
