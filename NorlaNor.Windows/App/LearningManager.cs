/*
 * Keeps the local list of translations to learn and tracks each row with two flags: IsEnabled
 * marks a row still being learned, and IsSynced marks whether its current state counts as
 * synchronized. Local changes (isSync or isSynced false) first call WriteOperation, which hands a
 * new freshness value to the freshness manager; changes coming from synchronization skip that
 * step. Every method that reads or writes rows opens its own data store from the database manager
 * and disposes it before returning. Reads therefore copy rows into TranslationModel objects inside
 * the using block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorlaNor.Windows.Properties;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NLog;
using NorlaNor.Common;
using NorlaNor.Windows.App.Data;

namespace NorlaNor.Windows.App
{
    using Translation = NorlaNor.Windows.App.Data.Translation;

    public class LearningManager : ILearningManager
    {
        protected readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();
        protected readonly ILocalDatabaseManager DatabaseManager;
        protected readonly IFormsManager FormsManager;
        protected readonly INotificationManager NotificationManager;
        /// <summary>
        /// Receives the values produced by WriteOperation.
        /// </summary>
        readonly IFreshnessManager _freshnessManager;
        /// <summary>
        /// Read by GetRandomTranslationsToLearn for the batch size.
        /// </summary>
        protected readonly NorlaNor.Windows.Properties.Settings ApplicationSettings = NorlaNor.Windows.Properties.Settings.Default;

        public LearningManager(ILocalDatabaseManager databaseManager, IFormsManager formsManager, INotificationManager notificationManager, IFreshnessManager freshnessManager)
        {
            this.DatabaseManager = databaseManager;
            this.FormsManager = formsManager;
            this.NotificationManager = notificationManager;
            _freshnessManager = freshnessManager;
        }

        /// <summary>
        /// Adds a translation or revives a matching one. A match compares both language codes
        /// ignoring case and both texts after trimming, also ignoring case. So adding "Hus " for an
        /// existing "hus" with the same languages and translation reuses that row instead of
        /// inserting a new one.
        /// </summary>
        private void AddEntryToLearn(NorlaNor.Translation.MicrosoftTranslatorClient.Language langFrom, NorlaNor.Translation.MicrosoftTranslatorClient.Language langTo, string text, string translation, bool isSynced, string guid)
        {
            if (!isSynced)
                this.WriteOperation();

            using (var localDataStore = DatabaseManager.GetDataStore())
            {
                // re-enable existing or create a new one
                var duplicatedTranslations = localDataStore.Translations.Where(t =>
                        t.LanguageFrom.ToUpper() == langFrom.LanguageCode.ToUpper() &&
                        t.LanguageTo.ToUpper() == langTo.LanguageCode.ToUpper() &&
                        t.TextFrom.Trim().ToUpper() == text.Trim().ToUpper() &&
                        t.TextTo.Trim().ToUpper() == translation.Trim().ToUpper());
                // When matches exist no row is inserted and the given guid is not used; matched
                // rows keep their own GUIDs.
                if (duplicatedTranslations.Any())
                {
                    logger.Info("Duplicated translations found");
                    foreach (var duplicatedTranslation in duplicatedTranslations)
                    {
                        // A match is touched only if it is disabled, or if its stored TextTo
                        // differs from the given translation other than by case (for example by
                        // surrounding spaces). An enabled exact match is left as is, although
                        // SaveChanges still runs.
                        if (!duplicatedTranslation.IsEnabled || !duplicatedTranslation.TextTo.Equals(translation, StringComparison.OrdinalIgnoreCase))
                        {
                            duplicatedTranslation.IsEnabled = true;
                            // Revived rows take the caller's sync state, so a local re-add is
                            // flagged unsynced and shows up in ListNew.
                            duplicatedTranslation.IsSynced = isSynced;
                            duplicatedTranslation.DateUpdatedUTC = DateTime.UtcNow;
                        }
                    }
                    localDataStore.SaveChanges();
                    return;
                }

                // New rows store trimmed texts; DateAdded uses local time while DateUpdatedUTC
                // uses UTC.
                Translation toLearn = new Translation
                {
                    CategoryID = 1,
                    DateAdded = DateTime.Now,
                    IsEnabled = true,
                    LanguageFrom = langFrom.LanguageCode,
                    LanguageTo = langTo.LanguageCode,
                    TextFrom = text.Trim(),
                    TextTo = translation.Trim(),
                    ShowCount = 0,
                    IsSynced = isSynced,
                    DateUpdatedUTC = DateTime.UtcNow,
                    RecordGUID = guid
                };

                localDataStore.Translations.Add(toLearn);
                localDataStore.SaveChanges();
            }
        }

        /// <summary>
        /// Local addition: a fresh GUID is generated and the row starts unsynced, which also
        /// updates freshness.
        /// </summary>
        public void StoreEntryToLearn(Language langFrom, Language langTo, string text, string translation)
        {
            this.AddEntryToLearn(langFrom, langTo, text, translation, false, Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Addition from synchronization: keeps the caller's GUID and marks the row synced without
        /// touching freshness.
        /// </summary>
        public void StoreEntryToLearn(Language langFrom, Language langTo, string text, string translation, string guid)
        {
            this.AddEntryToLearn(langFrom, langTo, text, translation, true, guid);
        }

        /// <summary>
        /// Only asks the forms manager to show the entry form; nothing is written here.
        /// </summary>
        public void OnSaveToLearningListRequested(Language from, Language to, string original, string translation)
        {
            this.FormsManager.DisplayLearningEntryForm(from, to, original, translation);
        }


        /// <summary>
        /// Returns every enabled row sorted by source text. The query is enumerated while the store
        /// is open, and each row is copied into a model before disposal.
        /// </summary>
        public List<TranslationModel> GetTranslationToLearn()
        {
            using (var datastore = this.DatabaseManager.GetDataStore())
            {
                var activeTranslations = datastore.Translations
                                                  .Where(t => t.IsEnabled == true)
                                                  .OrderBy(t => t.TextFrom);

                var models = new List<TranslationModel>();
                foreach (var translation in activeTranslations)
                {
                    models.Add(ToModel(translation));
                }

                return models;
            }
        }

        /// <summary>
        /// Copies the fields needed outside the data store, including DateUpdatedUTC and
        /// RecordGUID, so callers do not depend on the disposed store.
        /// </summary>
        private static TranslationModel ToModel(Translation translation)
        {
            return new TranslationModel(
                translation.TextFrom, 
                translation.TextTo, 
                translation.LanguageFrom, 
                translation.LanguageTo, 
                translation.DateUpdatedUTC, 
                translation.RecordGUID);
        }


        /// <summary>
        /// Returns GUIDs of rows that are disabled and not synced. Remove, RemoveAll and
        /// MarkAsLearned all leave rows in this state.
        /// </summary>
        public List<string> GetTranslationsMarkedAsLearned()
        {
            List<string> entries = new List<string>();

            using (var datastore = this.DatabaseManager.GetDataStore())
            {
                var wordsToDelete = datastore.Translations
                                             .Where(t => t.IsEnabled == false 
                                                && t.IsSynced == false);

                foreach (Translation translation in wordsToDelete)
                {
                    entries.Add(translation.RecordGUID);
                }

                return entries;
            }
        }
        /// <summary>
        /// Synchronized locks the instance for the whole call. Remove, RemoveAll and MarkAsSynced
        /// on the same manager therefore never overlap, while the other methods take no lock.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void Remove(List<string> translations, bool isSync)
        {
            if (translations == null)
                throw new ArgumentNullException("translations");

            // An empty list returns before freshness is touched or a store is opened.
            if (translations.Count == 0)
                return;
            
            if (!isSync)
                this.WriteOperation();

            using (var datastore = this.DatabaseManager.GetDataStore())
            {
                foreach (var translation in translations)
                {
                    // Each GUID is handled on its own: a failed lookup is logged and reported, the
                    // loop goes on, and the remaining changes are saved together at the end.
                    try
                    {
                        var localCopy = datastore.Translations
                                                 .FirstOrDefault(t => t.RecordGUID == translation);

                        if (localCopy != null)
                        {
                            // The row is kept but disabled and flagged unsynced, the same state
                            // MarkAsLearned produces. GUIDs with no row are skipped silently.
                            localCopy.IsEnabled = false;
                            localCopy.IsSynced = false;
                            localCopy.DateUpdatedUTC = DateTime.UtcNow;
                        }
                    }
                    catch (Exception e)
                    {
                        var message = string.Format("Exception during removal of the Translation with Guid {0}: {1}.", translation, e.Message);
                        this.logger.Error(message);
                        this.NotificationManager.Error("Removing translation", message);
                    }
                }
                datastore.SaveChanges();
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void RemoveAll(bool isSync)
        {
            if (!isSync)
                this.WriteOperation();

            using (var datastore = this.DatabaseManager.GetDataStore())
            {
                // First pass: rows already disabled and synced are deleted outright.
                var toDelete = datastore.Translations.Where(t => t.IsSynced && !t.IsEnabled);
                foreach(var item in toDelete)
                {
                    datastore.Translations.Remove(item);
                }
                
                // Second pass: rows are set disabled and unsynced. Both passes are committed
                // together by the single SaveChanges below.
                foreach (var translation in datastore.Translations)
                {
                    translation.IsEnabled = false;
                    translation.IsSynced = false;
                    translation.DateUpdatedUTC = DateTime.UtcNow;
                }
                datastore.SaveChanges();
            }
        }

        /// <summary>
        /// Returns enabled rows not yet synced, which are entries added or revived locally.
        /// </summary>
        public List<TranslationModel> ListNew()
        {
            List<TranslationModel> entries = new List<TranslationModel>();

            using (var datastore = this.DatabaseManager.GetDataStore())
            {
                var newWords = datastore.Translations
                                             .Where(t => t.IsEnabled == true 
                                                && t.IsSynced == false);

                foreach (Translation translation in newWords)
                {
                    entries.Add(ToModel(translation));
                }

                return entries;
            }
        }
        /// <summary>
        /// Sets IsSynced on each row with a listed GUID and leaves IsEnabled and freshness
        /// untouched; unknown GUIDs are skipped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void MarkAsSynced(List<string> translations)
        {
            if (translations == null)
                throw new ArgumentNullException("translations");

            if (translations.Count == 0)
                return;

            using (var datastore = this.DatabaseManager.GetDataStore())
            {
                var errors = new List<Exception>();

                foreach (var translationGuid in translations)
                {
                    try
                    {
                        var localCopy = datastore.Translations
                                                 .FirstOrDefault(t => t.RecordGUID == translationGuid);

                        if (localCopy != null)
                        {
                            localCopy.IsSynced = true;
                            localCopy.DateUpdatedUTC = DateTime.UtcNow;
                            // Each found row is saved right away inside the try, so a failure is
                            // caught per GUID and rows saved earlier stay saved.
                            datastore.SaveChanges();
                        }
                    }
                    catch (Exception e)
                    {
                        var message = string.Format("Exception during mark as synced of the Translation with Guid {0}: {1}.", translationGuid, e.Message);
                        this.logger.Error(message);
                        errors.Add(e);
                    }
                }

                // Errors are gathered into one notification carrying their count, while the
                // details go only to the log.
                if (errors.Any())
                {
                    this.NotificationManager.Error("Mark as synchronized", "There were some errors when marking translations as synchronized.\r\nMore information in the logs.\r\nError count: " + errors.Count);
                }
            }
        }

        /// <summary>
        /// Sets the same state as Remove, but without a lock or per-item error handling. Both a
        /// null and an empty list raise ArgumentNullException.
        /// </summary>
        public void MarkAsLearned(List<string> translationsToMarkAsLearned, bool isSync)
        {
            if (translationsToMarkAsLearned == null || !translationsToMarkAsLearned.Any())
                throw new ArgumentNullException("translationsToMarkAsLearned");

            if (!isSync)
                this.WriteOperation();

            using (var datastore = this.DatabaseManager.GetDataStore())
            {
                foreach (var translationGuid in translationsToMarkAsLearned)
                {
                    Translation translation = datastore.Translations.FirstOrDefault(t => t.RecordGUID == translationGuid);
                    if (translation != null)
                    {
                        translation.IsEnabled = false;
                        translation.IsSynced = false;
                        translation.DateUpdatedUTC = DateTime.UtcNow;
                    }
                }

                datastore.SaveChanges();
            }
        }

        /// <summary>
        /// Ordering by a new Guid per row shuffles the enabled rows, and Take keeps the first N.
        /// With a setting of 3 and 10 enabled rows, 3 random rows come back; with 2 enabled rows,
        /// both come back; a setting of 0 gives an empty list.
        /// </summary>
        public List<TranslationModel> GetRandomTranslationsToLearn()
        {
            ushort count = ApplicationSettings.TranslationsToLearnPerSessionCount;

            using (var datastore = this.DatabaseManager.GetDataStore())
            {
                // shuffle array and pick first N items
                var randomizedItems = datastore.Translations
                    .Where(t => t.IsEnabled)
                    .OrderBy(t => Guid.NewGuid())
                    .Take(count);

                // Capacity is preset to the requested count, the most the query can return.
                var models = new List<TranslationModel>(count);
                foreach (var translation in randomizedItems)
                {
                    models.Add(ToModel(translation));
                }

                return models;
            }
        }

        /// <summary>
        /// The local-change paths call this before opening the data store, so freshness is updated
        /// even if the later write fails.
        /// </summary>
        protected void WriteOperation()
        {
            long freshness = FreshnessGenerator.Generate();
            _freshnessManager.UpdateFreshness(freshness);
        }
    }
}
