/*
 * Keeps the local vocabulary in step with a server through the API client, either when called
 * directly or on a repeating timer. The timer interval and whether it runs come from the
 * application settings, and a global settings-changed event can switch it on or off later.
 * Synchronize lets only one run proceed at a time through the volatile busy flag. It skips the
 * exchange when client and server freshness values match, and otherwise calls OneStepSync.
 * OneStepSync sends new and learned local entries in one batch, marks them synced, then applies
 * what the server returns. Each completed run stores the sync time in the settings.
 */
using NorlaNor.Translation.MicrosoftTranslatorClient;

namespace NorlaNor.Windows.App
{
    using System;
    using System.Threading.Tasks;
    using NLog;
    using System.Linq;
    using Common;
    using NorlaNor.Windows.App.Client;

    /// <summary>
    /// Takes care about synchronization with the server.
    /// </summary>
    public class SynchronizationManager : ISynchronizationManager
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The API client.
        /// </summary>
        private readonly IApiClient apiClient;

        /// <summary>
        /// The learning manager.
        /// </summary>
        private readonly ILearningManager learningManager;

        /// <summary>
        /// The notification manager.
        /// </summary>
        private readonly INotificationManager notificationManager;

        /// <summary>
        /// The freshness manager.
        /// </summary>
        private readonly IFreshnessManager _freshnessManager;

        /// <summary>
        /// The application settings.
        /// </summary>
        private readonly NorlaNor.Windows.Properties.Settings appSettings = NorlaNor.Windows.Properties.Settings.Default;

        /// <summary>
        /// The timer.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizationManager"/> class.
        /// </summary>
        /// <param name="apiClient">Service api client.</param>
        /// <param name="learningManager">The learning manager.</param>
        /// <param name="notificationManager">The notification manager.</param>
        /// <param name="freshnessManager">The freshness manager.</param>
        public SynchronizationManager(IApiClient apiClient, ILearningManager learningManager, INotificationManager notificationManager, IFreshnessManager freshnessManager)
        {
            this.apiClient = apiClient;
            this.learningManager = learningManager;
            this.notificationManager = notificationManager;
            this._freshnessManager = freshnessManager;

            // The setting is in minutes and the timer needs milliseconds; for example, 15 minutes
            // gives 15 * 60 * 1000 = 900000.
            this.timer.Interval = this.appSettings.AutoSynchronizationIntervalMinutes * 60 * 1000;
            this.timer.Tick += this.DoSync;
            this.timer.Enabled = this.appSettings.SynchronizeAutomatically;
            // Later changes to the automatic-sync setting only start or stop the timer; the
            // interval stays as it was read here.
            ApplicationEvents.GetInstance().SynchronizeAutomaticallySettingChanged += (isAutoSynchronizationEnabled) =>
            {
                this.timer.Enabled = isAutoSynchronizationEnabled;
            };

            // When automatic sync is on, the first sync runs immediately and synchronously inside
            // the constructor instead of waiting one full interval; any failure is only logged, so
            // construction still succeeds.
            if (this.appSettings.SynchronizeAutomatically)
            {
                try
                {
                    this.Synchronize();
                }
                catch (Exception e)
                {
                    this.logger.Error("Automatic sync failed: " + e.Message);
                }
            }
        }

        /// <summary>
        /// The sync action executed with timer.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The event arguments.</param>
        private void DoSync(object sender, EventArgs eventArgs)
        {
            // A Windows Forms timer ticks on the UI thread, so the network work is moved to a
            // thread-pool task; exceptions inside that task are logged because nothing else
            // observes them.
            Task.Run(() =>
            {
                try
                {
                    this.Synchronize();
                }
                catch (Exception e)
                {
                    this.logger.Error("Autosync failed: " + e.Message);
                }
            });
        }

        /// <summary>
        /// Sync flag.
        /// </summary>
        private volatile bool busy;

        /// <summary>
        /// Just prevents multiple started syncs.
        /// </summary>
        public void Synchronize()
        {
            this.logger.Debug("Begin synchronize");
            // The lock covers only the test-and-set of busy. A second caller therefore returns at
            // once with a warning instead of waiting, and the sync work itself runs outside the
            // lock.
            lock (this)
            {
                if (this.busy)
                {
                    this.logger.Warn("Currently busy");
                    return;
                }

                this.busy = true;
            }

            try
            {
                // This early return still passes through the finally block, so busy is cleared.
                if (!this.apiClient.IsAuthenticated())
                {
                    this.logger.Debug("Not authenticated");
                    return;
                }

                // time to compare
                var clientFreshness = this._freshnessManager.GetFreshness();
                var serverFreshness = this.apiClient.GetServerFreshness();
                this.logger.Debug("Server Freshness: {0}, Client freshness: {1}.", serverFreshness, clientFreshness);
                // A sync is skipped only when both freshness values are equal and positive. For
                // example, client 5 and server 5 skips, but client 0 and server 0 still syncs.
                // Client 5 and server 7 syncs and then stores 7, while client 8 and server 5 syncs
                // and leaves 8 in place.
                if (clientFreshness == serverFreshness && clientFreshness > 0)
                {
                    this.logger.Debug("Same freshness, exiting");
                    this.RecordSyncTime();
                    return;
                }

                // An exception thrown here skips the freshness update and RecordSyncTime; the
                // finally block still resets busy.
                this.OneStepSync();
                if (serverFreshness > clientFreshness)
                {
                    this._freshnessManager.UpdateFreshness(serverFreshness);
                }

                this.RecordSyncTime();
            }
            finally
            {
                // Cleared in finally so that any failure or early exit does not block every later
                // sync.
                this.busy = false;
                this.logger.Debug("End synchronize");
            }
        }

        /// <summary>
        /// Records the synchronize time and persist it to a settings file.
        /// </summary>
        private void RecordSyncTime()
        {
            // Local time is stored, and Save persists it to the user settings right away.
            this.appSettings.LastSyncTime = DateTime.Now;
            this.appSettings.Save();
        }

        /// <summary>
        /// Synchronizes local vocabulary with server.
        /// </summary>
        private void OneStepSync()
        {
            this.logger.Debug("Starting OneStep synchronization");

            // New local entries, the GUIDs of entries already known, and the IDs of entries marked
            // as learned are gathered first and then sent together in one batch.
            var localEntriesToSync = this.learningManager.ListNew();
            var existingSyncedGuids = this.learningManager.GetTranslationToLearn().Select(t => t.Guid).ToList();
            var markedAsLearnedEntityIds = this.learningManager.GetTranslationsMarkedAsLearned();

            // do actual sync
            var syncBatch = new SynchronizationBatch(localEntriesToSync, markedAsLearnedEntityIds, existingSyncedGuids);

            this.logger.Debug("Total entities: {0}; marked as synced: {1}; new: {2}.", existingSyncedGuids.Count, markedAsLearnedEntityIds.Count, localEntriesToSync.Count);
            // Local entries are marked as synced only after this call returns, so if the call
            // throws they stay unsynced and are sent again next time.
            var response = this.apiClient.OneStepSync(syncBatch);

            this.logger.Debug("Received server response, marked as synced: {0}, new from server: {1}.", response.TranslationsMarkedAsLearned, response.NewTranslations.Count);

            // SEND FIRST
            // setup local as synchronized
            if (localEntriesToSync.Count > 0)
            {
                this.logger.Debug("Setting entities as synchronized");
                // The GUIDs of the new entries are passed, so exactly the entries that were sent
                // are flagged.
                this.learningManager.MarkAsSynced(localEntriesToSync.Select(t => t.Guid).ToList());
            }

            if (markedAsLearnedEntityIds.Count > 0)
            {
                this.logger.Debug("Marking learned as synchronized");
                // The learned marks are also flagged as synced so they are not sent again.
                this.learningManager.MarkAsSynced(markedAsLearnedEntityIds);
            }
                
            // RECEIVE
            // update translations
            if (response.TranslationsMarkedAsLearned != null && response.TranslationsMarkedAsLearned.Count > 0)
            {
                this.logger.Debug("Saving marked as learned");
                // The true argument is passed along with the server's learned list; its effect
                // depends on the learning manager.
                this.learningManager.MarkAsLearned(response.TranslationsMarkedAsLearned, true);
            }

            // add new translations from server
            if (response.NewTranslations != null && response.NewTranslations.Count > 0)
            {
                this.logger.Debug("Saving new translations");
                foreach (var translationModel in response.NewTranslations)
                {
                    try
                    {
                        // Each server item is stored on its own, so one bad language code or
                        // record is reported and skipped while the rest are still saved.
                        var languageFrom = new Language(translationModel.LngFrm);
                        var languageTo = new Language(translationModel.LngTo);
                        this.learningManager.StoreEntryToLearn(languageFrom, languageTo, translationModel.OrTxt, translationModel.TrTxt, translationModel.Guid);
                    }
                    catch (Exception e)
                    {
                        var message = "SynchronizationManager.SyncPullNew: error when adding item from server. Exception: " + e.Message;
                        this.logger.Error(message);
                        // Every failed item raises a separate user notification as well as a log
                        // entry.
                        this.notificationManager.Error("Synchronization with cloud", message);
                    }
                }
            }

            this.logger.Debug("Sync completed.");
        }
    }
}
