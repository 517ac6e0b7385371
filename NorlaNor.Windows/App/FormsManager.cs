/*
 * Opens the application's WinForms windows on request. One quick-translate form is created with
 * the manager and reused for every display, while the other forms are built fresh on each call.
 * The learning form is skipped when one is already open, and the account form is shown modally.
 */
using System;
using System.Drawing;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NorlaNor.Windows.UI.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorlaNor.Common;
using NLog;

namespace NorlaNor.Windows.App
{
    public class FormsManager : IFormsManager
    {
        /// <summary>
        /// Created once with the manager, so each DisplayQuickTranslateForm call passes new text
        /// and cursor position to this same window instead of opening another one.
        /// </summary>
        private readonly QuickTranslateForm quickTranslateForm = new QuickTranslateForm();
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        public IAuthenticationForm GetAuthenticationForm()
        {
            return new AuthenticationForm();
        }

        public void ShowHistoryForm()
        {
            var form = new DisplayHistoryForm();
            form.Show();
        }

        public void DisplayQuickTranslateForm(Language from, Language to, string originalText, Point cursorPosition)
        {
            quickTranslateForm.DisplayTranslation(from, to, originalText, cursorPosition);
        }

        public void DisplayLearningEntryForm(Language from, Language to, string originalText, string translatedText)
        {
            var form = new LearningEntryAddForm();
            form.Display(from, to, originalText, translatedText);
        }

        public void ShowTranslationsToLearnFromDb()
        {
            var form = new LearningListForm();
            form.Show();
        }

        public void ShowLearningSimpleForm(List<TranslationModel> translations, Action resetTimerAction)
        {
            var openForms = Application.OpenForms;
            // Any open form implementing ILearningForm counts, so while one is on screen a second
            // learning session is refused and only logged.
            if (openForms.OfType<ILearningForm>().Any())
            {
                logger.Info("Learning form already opened.");
                return;
            }

            var form = new SimpleLearnWordsForm();
            form.TeachWords(translations, resetTimerAction);
        }

        public void ShowAccountForm()
        {
            var form = new AccountForm();
            // ShowDialog blocks the caller until the account form closes, unlike the Show calls
            // above.
            form.ShowDialog();
        }
    }
}
