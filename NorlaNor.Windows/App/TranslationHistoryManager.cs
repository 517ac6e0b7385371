namespace NorlaNor.Windows.App
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NorlaNor.Translation.MicrosoftTranslatorClient;
    using NorlaNor.Windows.App.Data;
    using NorlaNor.Windows.Properties;

    /// <summary>
    /// Manager, which works with actual translations.
    /// </summary>
    public class TranslationHistoryManager : ITranslationHistoryManager
    {
        /// <summary>
        /// Database manager.
        /// </summary>
        protected readonly ILocalDatabaseManager DatabaseManager;

        /// <summary>
        /// Application settings.
        /// </summary>
        protected readonly Settings ApplicationSettings = Settings.Default;

        /// <summary>
        /// Create new instance of TranslationHistoryManager.
        /// </summary>
        /// <param name="databaseManager">Database manager.</param>
        public TranslationHistoryManager(ILocalDatabaseManager databaseManager)
        {
            this.DatabaseManager = databaseManager;
        }

        /// <summary>
        /// Store translation in  history if history should be kept.
        /// </summary>
        /// <param name="translateEventArgs">Translation which should be saved to history.</param>
        public void SaveTranslationToHistory(TranslateEventArgs translateEventArgs)
        {
            // With history disabled nothing is stored, and existing entries are left as they are.
            if (!this.ApplicationSettings.KeepHistory)
            {
                return;
            }

            // Each call opens its own data store and disposes it before returning.
            using (var dataStore = this.DatabaseManager.GetDataStore())
            {
                // DateAdded is stored in UTC, and GetTranslationHistory orders by this value.
                // Languages are kept as their string form.
                var history = new TranslateHistory
                {
                    DateAdded = DateTime.UtcNow,
                    LanguageFrom = translateEventArgs.From.ToString(),
                    LanguageTo = translateEventArgs.To.ToString(),
                    OriginalText = translateEventArgs.OriginalText,
                    Translation = translateEventArgs.TranslatedText
                };

                dataStore.TranslateHistories.Add(history);
                dataStore.SaveChanges();
            }
        }

        /// <summary>
        /// Get stored translations.
        /// </summary>
        /// <returns>List of the stored informaton.</returns>
        public List<TranslateHistory> GetTranslationHistory()
        {
            using (var dataStore = this.DatabaseManager.GetDataStore())
            {
                // ToList runs the query before the store is disposed. The result is ordered newest
                // first.
                var result = dataStore.TranslateHistories.OrderByDescending(t => t.DateAdded).ToList();
                return result;
            }
        }

        /// <summary>
        /// Deletes old history.
        /// </summary>
        public void ClearTranslationHistory()
        {
            using (var dataStore = this.DatabaseManager.GetDataStore())
            {
                var items = dataStore.TranslateHistories;
                foreach (var item in items)
                {
                    dataStore.TranslateHistories.Remove(item);
                }

                // All removals are committed together in one save.
                dataStore.SaveChanges();
            }
        }
    }
}
