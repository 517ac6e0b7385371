/*
 * Declares the calls that create and show the application's forms. Callers pass the languages and
 * texts that each form displays, and the simple learning form also receives a resetTimerAction
 * callback from the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using NorlaNor.Common;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NorlaNor.Windows.UI.Forms;

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Creates and shows the application forms.
    /// </summary>
    public interface IFormsManager
    {
        IAuthenticationForm GetAuthenticationForm();

        void ShowHistoryForm();

        void DisplayQuickTranslateForm(Language from, Language to, string originalText, Point cursorPosition);

        void DisplayLearningEntryForm(Language from, Language to, string originalText, string translatedText);

        void ShowTranslationsToLearnFromDb();

        void ShowLearningSimpleForm(List<TranslationModel> translations, Action resetTimerAction);

        void ShowAccountForm();
    }
}
