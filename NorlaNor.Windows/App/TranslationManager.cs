/*
 * Connects the main form and the quick-translate shortcut to the translator client. Requests read
 * text and languages from MainForm.MainFormInstance, or from the clipboard and settings for quick
 * translate, and start an asynchronous translation. The client's completed and failed events,
 * wired in the constructor, write the result back to that same form and hide its loading
 * indicator. Speech requests go to the client, and the completed event plays the returned sound
 * file through one shared media player.
 */
namespace NorlaNor.Windows.App
{
    using System;
    using System.Windows.Forms;
    using NLog;
    using Properties;
    using System.Drawing;
    using WMPLib;
    using NorlaNor.Translation.MicrosoftTranslatorClient;
    using System.Threading.Tasks;
    using System.Threading;

    /// <summary>
    /// The event handlers use the static MainForm.MainFormInstance directly, so the main form must
    /// exist before any translation event fires.
    /// </summary>
    public class TranslationManager : ITranslationManager
    {
        /// <summary>
        /// Fills in the form title; for example, English to German gives "English → German".
        /// </summary>
        private const string FormTitleMask = "{0} → {1}";
        /// <summary>
        /// Checked against the trimmed text length, so 1000 characters are accepted and 1001 are
        /// rejected.
        /// </summary>
        private const int MaxTextLengthToTranslate = 1000;
        protected readonly ILocalDatabaseManager DatabaseManager;
        protected readonly INotificationManager NotificationManager;
        protected readonly IFormsManager FormsManager;
        protected readonly ITranslationHistoryManager TranslationHistoryManager;
        protected readonly Settings ApplicationSettings = Settings.Default;
        /// <summary>
        /// One player is reused for every sound, so a new Speak result replaces the file that is
        /// playing.
        /// </summary>
        protected readonly WindowsMediaPlayer mediaPlayer = new WindowsMediaPlayer();
        protected Logger Log = LogManager.GetCurrentClassLogger();
        private readonly IMicrosoftTranslatorClient microsoftTranslatorClient;

        public TranslationManager(ILocalDatabaseManager databaseManager, INotificationManager notificationManager, IFormsManager formsManager,
            ITranslationHistoryManager historyManager, IMicrosoftTranslatorClient microsoftTranslatorClient)
        {
            this.DatabaseManager = databaseManager;
            this.NotificationManager = notificationManager;
            this.FormsManager = formsManager;
            this.microsoftTranslatorClient = microsoftTranslatorClient;

            // Subscribing in the constructor ties this manager's handlers to the client for the
            // client's whole lifetime.
            microsoftTranslatorClient.TranslateCompletedEvent += this.TranslatorClientOnTranslateCompletedEvent;
            microsoftTranslatorClient.SpeakCompletedEvent += this.TranslatorClientOnSpeakCompletedEvent;
            microsoftTranslatorClient.TranslateFailedEvent += (sender, args) =>
            {
                // A failure writes the error into the translation panel text and hides the loader,
                // so the form does not stay in a loading state.
                MainForm.MainFormInstance.TranslationText = "Translation failed., error: " + args.Message;
                MainForm.MainFormInstance.UpdateAjaxLoaderVisibility(false);
            };
        }

        private void TranslatorClientOnSpeakCompletedEvent(object sender, SpeakEventArgs speakEventArgs)
        {
            // Setting the URL and starting playback happen on a task rather than on the thread
            // that raised the event.
            Task.Factory.StartNew(() =>
            {
                this.mediaPlayer.URL = speakEventArgs.SoundFileLocalPath;
                mediaPlayer.controls.play();
            });
        }

        private void TranslatorClientOnTranslateCompletedEvent(object sender, TranslateEventArgs translateEventArgs)
        {
            this.UpdateFormTitle(translateEventArgs);
            MainForm.MainFormInstance.TranslationPanelSourceLanguage = translateEventArgs.From;
            MainForm.MainFormInstance.TranslationText = translateEventArgs.TranslatedText;
            MainForm.MainFormInstance.UpdateAjaxLoaderVisibility(false);
        }

        private void UpdateFormTitle(TranslateEventArgs translateEventArgs)
        {
            var fromTitle = translateEventArgs.From.LanguageName;
            // Autodetected source languages use the Language object's string form plus a suffix in
            // place of LanguageName.
            if (translateEventArgs.IsLanguageAutodetected)
            {
                fromTitle = translateEventArgs.From + " (Auto Detected)";
            }

            var title = string.Format(FormTitleMask, fromTitle, translateEventArgs.To.LanguageName);
            MainForm.MainFormInstance.UpdateFormTitle(title);
        }

        /// <summary>
        /// Translation request.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        public void TranslationRequestedHandler(object sender, EventArgs e)
        {
            // The source text is trimmed once here, so the empty check and the length check both
            // see the trimmed value.
            string textToTranslate = MainForm.MainFormInstance.SourceText.Trim();
            if (string.IsNullOrWhiteSpace(textToTranslate))
            {
                return;
            }

            if (textToTranslate.Trim().Length > MaxTextLengthToTranslate)
            {
                this.Log.Warn("Text is too long. Length: " + textToTranslate.Trim().Length);
                MessageBox.Show("Text is too long to translate. Please make text shorted and try again.", "Can't translate", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // The loader is shown before the call starts; the completed or failed handler hides it
            // again.
            MainForm.MainFormInstance.UpdateAjaxLoaderVisibility(true);
            this.microsoftTranslatorClient.TranslateAsync(textToTranslate, MainForm.MainFormInstance.LanguageFrom, MainForm.MainFormInstance.LanguageTo, true);
        }

        public void HandleListenTranslation(string text, Language language)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            // Unsupported languages produce a warning notification and no request to the client.
            if (!this.microsoftTranslatorClient.IsTextToSpeechSupportedForLanguage(language))
            {
                this.NotificationManager.Warning("Text-To-Speech", string.Format("Text-To-Speech is not supported for {0} Language", language));
                return;
            }

            // Playback does not happen here; it starts in the SpeakCompleted handler once the MP3
            // file exists.
            this.microsoftTranslatorClient.Speak(text, language, SpeakOptions.MinSize, SpeakOutputFormat.Mp3);
        }

        /// <summary>
        /// Quick translate request handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        public void HandleQuickTranslateRequest(object sender, EventArgs e)
        {
            // The cursor and the clipboard are read on the calling thread, before any work is
            // queued, so the form opens where the mouse was at the moment of the request.
            Point mousePosition = Cursor.Position;
            string clipboardText = Clipboard.GetText(TextDataFormat.UnicodeText);
            // Only the length is checked here; empty or whitespace text is turned away later in
            // HandleQuickTranslate on the pool thread.
            if (clipboardText.Trim().Length > MaxTextLengthToTranslate)
            {
                this.Log.Warn("Text is too long. Length: " + clipboardText.Trim().Length);
                MessageBox.Show("Text is too long to translate." 
                    + "\r\nPlease make text shorted and try again.\r\nMaximum length of the text is " + MaxTextLengthToTranslate, "Can't translate", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // The quick-translate language pair comes from settings, not from the main form's
            // selections.
            var languageFrom = new Language(this.ApplicationSettings.QuickTranslateLanguageFrom);
            var languageTo = new Language(this.ApplicationSettings.QuickTranslateLanguageTo);
            var args = new QuickTranslateArgs(clipboardText, mousePosition, languageFrom, languageTo);
            // The thread pool passes args as an object, so HandleQuickTranslate must cast it back.
            ThreadPool.QueueUserWorkItem(this.HandleQuickTranslate, args);
        }

        /// <summary>
        /// Translates text from clipboard to language pair from settings.
        /// Shows result in Quick Translate window.
        /// </summary>
        private void HandleQuickTranslate(object param)
        {
            var args = param as QuickTranslateArgs;
            if (args == null)
            {
                // Raised on a thread-pool thread if anything other than QuickTranslateArgs is
                // queued.
                throw new ArgumentException("param is not QuickTranslateArgs");
            }

            if (string.IsNullOrWhiteSpace(args.ClipboardText))
            {
                this.Log.Debug("No text found in clipboard.");
                return;
            }

            this.FormsManager.DisplayQuickTranslateForm(args.LanguageFrom, args.LanguageTo, args.ClipboardText, args.CursorPosition);
        }
    }
}
