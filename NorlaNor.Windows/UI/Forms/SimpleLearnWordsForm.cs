/*
 * Runs a session over a list of translations, showing one word at a time with its translation
 * hidden until requested. The index of the word on screen is kept in current and is changed only
 * by ShowWord. The Next button and the learned button both advance through NextWord, which closes
 * the form after the last word. Closing the form by any route runs the reset action passed to
 * TeachWords.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Unity;
using NorlaNor.Common;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NorlaNor.Windows.App;
using NorlaNor.Windows.Properties;

namespace NorlaNor.Windows.UI.Forms
{
    /// <summary>
    /// A learning session: shows the words one by one; a word can be marked as learned.
    /// </summary>
    public class SimpleLearnWordsForm : Form, ILearningForm
    {
        private readonly ILearningManager learningManager;
        private IContainer components;
        private List<TranslationModel> translations;
        /// <summary>
        /// Index into translations of the word on screen; it is read by NextWord and
        /// btnLearned_Click.
        /// </summary>
        private int current;
        private Action resetTimerAction;
        private Label lblProgress;
        private Label lblOriginal;
        private Label lblTranslation;
        private FlowLayoutPanel buttonsPanel;
        private Button btnShowTranslation;
        private Button btnLearned;
        private Button btnNext;

        public SimpleLearnWordsForm()
        {
            learningManager = ConfiguredUnityContainer.GetContainer().Resolve<ILearningManager>();
            InitializeComponent();
        }

        /// <summary>
        /// Shows the words on the UI thread; the reset action runs when the form closes. May be called from any thread.
        /// </summary>
        public void TeachWords(List<TranslationModel> translations, Action resetTimerAction)
        {
            // The list and action are stored on the calling thread before the UI work is invoked.
            // The list must hold at least one entry, because ShowWord(0) indexes it.
            this.translations = translations;
            this.resetTimerAction = resetTimerAction;
            ThreadAwareUiManipulator.SyncForm.Invoke(new MethodInvoker(() =>
            {
                ShowWord(0);
                Show();
                Activate();
            }));
        }

        private void ShowWord(int index)
        {
            current = index;
            TranslationModel translation = translations[index];
            // Example: with five words and index 1, the label begins "Word 2 of 5:" and is
            // followed by the two Language values built from LngFrm and LngTo.
            lblProgress.Text = string.Format("Word {0} of {1}: {2} → {3}", index + 1, translations.Count,
                new Language(translation.LngFrm), new Language(translation.LngTo));
            lblOriginal.Text = translation.OrTxt;
            lblTranslation.Text = translation.TrTxt;
            // Each new word starts with the translation hidden and the reveal button enabled
            // again, undoing btnShowTranslation_Click.
            lblTranslation.Visible = false;
            btnShowTranslation.Enabled = true;
        }

        private void NextWord()
        {
            // Example: with three words and current at 2, the test 3 < 3 fails, so the form closes
            // instead of indexing past the end.
            if (current + 1 < translations.Count)
            {
                ShowWord(current + 1);
            }
            else
            {
                Close();
            }
        }

        private void btnShowTranslation_Click(object sender, EventArgs e)
        {
            lblTranslation.Visible = true;
            btnShowTranslation.Enabled = false;
        }

        private void btnLearned_Click(object sender, EventArgs e)
        {
            // Only the Guid of the current word is passed, in a one-item list; afterwards the form
            // moves on exactly as Next does.
            learningManager.MarkAsLearned(new List<string> { translations[current].Guid }, false);
            NextWord();
        }

        private void HandleFormClosed(object sender, FormClosedEventArgs e)
        {
            // The action is optional; when it is null, closing does nothing more.
            if (resetTimerAction != null)
            {
                resetTimerAction();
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
            lblProgress = new Label();
            lblOriginal = new Label();
            lblTranslation = new Label();
            buttonsPanel = new FlowLayoutPanel();
            btnShowTranslation = new Button();
            btnLearned = new Button();
            btnNext = new Button();
            SuspendLayout();
            // 
            // lblProgress
            // 
            lblProgress.Dock = DockStyle.Top;
            lblProgress.Height = 24;
            lblProgress.Name = "lblProgress";
            // 
            // lblOriginal
            // 
            lblOriginal.Dock = DockStyle.Top;
            lblOriginal.Font = new Font("Segoe UI", 16F, FontStyle.Bold);
            lblOriginal.Height = 60;
            lblOriginal.Name = "lblOriginal";
            lblOriginal.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblTranslation
            // 
            lblTranslation.Dock = DockStyle.Fill;
            lblTranslation.Font = new Font("Segoe UI", 14F);
            lblTranslation.Name = "lblTranslation";
            lblTranslation.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // buttonsPanel
            // 
            buttonsPanel.AutoSize = true;
            buttonsPanel.Controls.Add(btnNext);
            buttonsPanel.Controls.Add(btnLearned);
            buttonsPanel.Controls.Add(btnShowTranslation);
            buttonsPanel.Dock = DockStyle.Bottom;
            buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
            // 
            // btnShowTranslation
            // 
            btnShowTranslation.AutoSize = true;
            btnShowTranslation.Name = "btnShowTranslation";
            btnShowTranslation.Text = "Show translation";
            btnShowTranslation.Click += btnShowTranslation_Click;
            // 
            // btnLearned
            // 
            btnLearned.AutoSize = true;
            btnLearned.Name = "btnLearned";
            btnLearned.Text = "I know it, mark as learned";
            btnLearned.Click += btnLearned_Click;
            // 
            // btnNext
            // 
            btnNext.AutoSize = true;
            btnNext.Image = Resources.right32;
            btnNext.Name = "btnNext";
            btnNext.Text = "Next";
            btnNext.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnNext.Click += (sender, args) => NextWord();
            // 
            // SimpleLearnWordsForm
            // 
            ClientSize = new Size(420, 220);
            Controls.Add(lblTranslation);
            Controls.Add(lblOriginal);
            Controls.Add(lblProgress);
            Controls.Add(buttonsPanel);
            Icon = Resources.clipping_text;
            Name = "SimpleLearnWordsForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Learning";
            TopMost = true;
            FormClosed += HandleFormClosed;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
