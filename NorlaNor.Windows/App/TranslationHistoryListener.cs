namespace NorlaNor.Windows.App
{
    using System;
    using NLog;
    using NorlaNor.Translation.MicrosoftTranslatorClient;
    using System.Threading.Tasks;

    /// <summary>
    /// Listener, which stores list of translations to history.
    /// </summary>
    public class TranslationHistoryListener : ITranslationHistoryListener
    {
        /// <summary>
        /// History manager.
        /// </summary>
        private readonly ITranslationHistoryManager historyManager;

        /// <summary>
        /// Notification manager.
        /// </summary>
        private readonly INotificationManager notificationManager;

        /// <summary>
        /// Translator client.
        /// </summary>
        private readonly IMicrosoftTranslatorClient translatorClient;

        /// <summary>
        /// The logger.
        /// </summary>
        private readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationHistoryListener"/> class.
        /// </summary>
        /// <param name="historyManager">History manager.</param>
        /// <param name="notificationManager">Notification manager.</param>
        /// <param name="translatorClient">Translator client.</param>
        public TranslationHistoryListener(ITranslationHistoryManager historyManager, INotificationManager notificationManager, IMicrosoftTranslatorClient translatorClient)
        {
            this.historyManager = historyManager;
            this.notificationManager = notificationManager;
            this.translatorClient = translatorClient;
        }

        /// <summary>
        /// Listens for translations and saves them if keep history option is enabled.
        /// </summary>
        public void Listen()
        {
            // Each call adds another handler, so calling Listen twice saves every translation
            // twice.
            this.translatorClient.TranslateCompletedEvent += (sender, args) =>
            {
                // Saving runs on the thread pool so the thread raising the event is not held up.
                // Nothing awaits the task, so failures are reported here instead of thrown.
                Task.Run(() =>
                {
                    try
                    {
                        this.historyManager.SaveTranslationToHistory(args);
                    }
                    catch (Exception e)
                    {
                        var message = "Unable to save history: " + e.Message;
                        this.log.Error(message);
                        this.notificationManager.Error("Translation history", message);
                    }
                });
            };

            this.log.Debug("History listener is listening.");
        }
    }
}
