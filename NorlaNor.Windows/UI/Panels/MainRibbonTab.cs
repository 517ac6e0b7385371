/*
 * Ribbon tab that turns the user's clicks and language picks into calls on shared services. The
 * constructor resolves its services from the Unity container, builds the controls and handler
 * wiring through InitializeComponent, then restores the last-used languages from settings. Most
 * buttons raise events on the shared ApplicationEvents instance or open forms through
 * FormsManager. They do not act on text themselves. A language change sets the keyboard input
 * language, updates which buttons are enabled and saves both language codes. Which buttons are
 * enabled depends on state read from MainForm.MainFormInstance.
 */
using System;
using System.Windows.Forms;
using Unity;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NorlaNor.Windows.App;
using NorlaNor.Windows.Properties;
using NorlaNor.Windows.UI.Forms;
using NLog;

namespace NorlaNor.Windows.UI.Panels
{
    public partial class MainRibbonTab : RibbonTab
    {
        protected IFormsManager FormsManager;
        protected IKeyboardLayoutManager KeyboardLayoutManager;
        protected readonly IMicrosoftTranslatorClient MicrosoftTranslatorClient;
        /// <summary>
        /// Shared application-wide event hub, so handlers here only announce requests and other
        /// listeners act on them.
        /// </summary>
        protected ApplicationEvents AppEvents = ApplicationEvents.GetInstance();
        /// <summary>
        /// Persisted user settings; the last-used language codes are read at startup and saved on
        /// each complete language change.
        /// </summary>
        protected Settings AppSettings = Settings.Default;
        protected Logger Log = LogManager.GetCurrentClassLogger();

        public MainRibbonTab()
        {
            // Services are resolved before InitializeComponent so they are already set if wiring
            // the combo boxes or restoring a selection runs HandleLanguageChanged, which uses
            // KeyboardLayoutManager and, through EnableDisableSpeakAndLearnButtons,
            // MicrosoftTranslatorClient.
            FormsManager = ConfiguredUnityContainer.GetContainer().Resolve<IFormsManager>();
            KeyboardLayoutManager = ConfiguredUnityContainer.GetContainer().Resolve<IKeyboardLayoutManager>();
            MicrosoftTranslatorClient = ConfiguredUnityContainer.GetContainer().Resolve<IMicrosoftTranslatorClient>();
            InitializeComponent();
            InitializeMainRibbonTab();
        }

        public Language LanguageFrom
        {
            // Null when nothing is selected or the item is not a Language.
            get { return selectLanguageFrom.SelectedItem as Language; }
        }

        public Language LanguageTo
        {
            get { return selectLanguageTo.SelectedItem as Language; }
        }

        private void InitializeMainRibbonTab()
        {
            // The From box is filled first, so while only it has a selection,
            // HandleLanguageChanged sees a null target and returns without saving.
            UiComponentsHelper.InitLanguageComboBox(selectLanguageFrom, true, new Language(AppSettings.LastUsedLanguageFrom));
            UiComponentsHelper.InitLanguageComboBox(selectLanguageTo, false, new Language(AppSettings.LastUsedLanguageTo));
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            AppEvents.OnClearInputsRequested();
        }

        private void HandleTranslateBtnClick(object sender, EventArgs e)
        {
            AppEvents.OnTranslateRequested();
        }

        private void HandleShowHistoryClick(object sender, EventArgs e)
        {
            FormsManager.ShowHistoryForm();
        }

        private void HandleLanguageChanged(object sender, EventArgs eventArgs)
        {
            Language languageFrom = selectLanguageFrom.SelectedItem as Language;
            Language languageTo = selectLanguageTo.SelectedItem as Language;
            // Skipping half-filled states keeps a null code from being written to settings.
            if (languageFrom == null || languageTo == null)
            {
                return;
            }

            KeyboardLayoutManager.SetInputLanguage(languageFrom);
            EnableDisableSpeakAndLearnButtons();
            AppSettings.LastUsedLanguageFrom = languageFrom.LanguageCode;
            AppSettings.LastUsedLanguageTo = languageTo.LanguageCode;
            AppSettings.Save();
        }

        public void HandleTextToTranslateChanged(object sender, EventArgs e)
        {
            string sourceText = MainForm.MainFormInstance.SourceText;
            btnTranslate.Enabled = !string.IsNullOrWhiteSpace(sourceText);
            EnableDisableSpeakAndLearnButtons();
        }

        private void HandleSwapLanguageClick(object sender, EventArgs e)
        {
            Language languageFrom = selectLanguageFrom.SelectedItem as Language;
            // Swapping is skipped when the source is set to auto-detect, because there is no
            // concrete source language to move into the target box.
            if (languageFrom == null || languageFrom == Language.DetectLanguage)
            {
                return;
            }

            Language languageTo = selectLanguageTo.SelectedItem as Language;
            if (languageTo == null)
            {
                return;
            }

            // Both originals are held in locals first, because the first reselection can fire
            // HandleLanguageChanged and change what the boxes report before the second call.
            UiComponentsHelper.SelectLanguageInTheList(selectLanguageFrom, languageTo);
            UiComponentsHelper.SelectLanguageInTheList(selectLanguageTo, languageFrom);
        }

        private void HandlePasteFromClipboardClick(object sender, EventArgs e)
        {
            IDataObject clipboardData = Clipboard.GetDataObject();
            if (clipboardData == null)
            {
                Log.Warn("Unable to obtain Clipboard object.");
                return;
            }

            if (clipboardData.GetDataPresent(DataFormats.Text))
            {
                // Inputs are cleared before the text is assigned; doing it afterwards would wipe
                // the pasted text.
                string text = Clipboard.GetData(DataFormats.Text).ToString();
                AppEvents.OnClearInputsRequested();
                MainForm.MainFormInstance.SourceText = text;
            }
        }

        private void EnableDisableSpeakAndLearnButtons()
        {
            // Language changes during construction reach this method before the main form is
            // ready, so it returns and leaves the buttons as set.
            if (!MainForm.MainFormInstance.IsInitialized)
            {
                return;
            }

            bool hasSourceText = !string.IsNullOrWhiteSpace(MainForm.MainFormInstance.SourceText);
            bool hasTranslationText = !string.IsNullOrWhiteSpace(MainForm.MainFormInstance.TranslationText);
            bool isSourceSpeechSupported = MicrosoftTranslatorClient.IsTextToSpeechSupportedForLanguage(MainForm.MainFormInstance.LanguageFrom);
            bool isTranslationSpeechSupported = MicrosoftTranslatorClient.IsTextToSpeechSupportedForLanguage(MainForm.MainFormInstance.LanguageTo);
            // For example, source "hola" and translation "hello" with no translation panel source
            // language leaves Learn disabled but may still allow both Listen buttons.
            bool noTranslationSourceLanguage = MainForm.MainFormInstance.TranslationPanelSourceLanguage == null;

            buttonListenToSource.Enabled = hasSourceText && isSourceSpeechSupported;
            buttonListenTranslation.Enabled = hasTranslationText && isTranslationSpeechSupported;
            buttonLearnTranslation.Enabled = hasTranslationText && hasSourceText && !noTranslationSourceLanguage;
        }

        private void HandleListenTranslation(object sender, EventArgs e)
        {
            string translationText = MainForm.MainFormInstance.TranslationText;
            Language languageTo = MainForm.MainFormInstance.LanguageTo;
            AppEvents.RequestTextToSpeech(translationText, languageTo);
        }

        private void HandleListenOriginal(object sender, EventArgs e)
        {
            string sourceText = MainForm.MainFormInstance.SourceText;
            Language languageFrom = MainForm.MainFormInstance.LanguageFrom;
            AppEvents.RequestTextToSpeech(sourceText, languageFrom);
        }

        private void HandleLearnTranslation(object sender, EventArgs e)
        {
            // Sends the translation panel's source language, not the From box selection, matching
            // the condition that enables this button.
            AppEvents.OnLearningRequested(
                MainForm.MainFormInstance.TranslationPanelSourceLanguage,
                MainForm.MainFormInstance.LanguageTo,
                MainForm.MainFormInstance.SourceText,
                MainForm.MainFormInstance.TranslationText);
        }

        private void HandleLearningList(object sender, EventArgs e)
        {
            FormsManager.ShowTranslationsToLearnFromDb();
        }

        private void HandleExitButtonPress(object sender, EventArgs e)
        {
            AppEvents.OnApplicationExitRequested();
        }

        private void HandleAccountFormShow(object sender, EventArgs e)
        {
            FormsManager.ShowAccountForm();
        }
    }
}
