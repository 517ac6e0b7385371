/*
 * Periodically asks an API for a newer Windows client version, falls back to a backup source when
 * the API call throws, and offers the user a download. The constructor sets the timer's interval
 * from settings, starts or stops it by the CheckForUpdates setting, follows changes to that
 * setting, and starts a first check that waits one minute. Each check runs on a thread-pool task
 * that fetches a version, accepts only an absolute http or https download URL, and opens it after
 * the user clicks Yes.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using NorlaNor.Windows.App.Client;
using NorlaNor.Windows.Properties;
using NLog;

namespace NorlaNor.Windows.App
{
    public class WindowsAppUpdateManager : IAppUpdateManager
    {
        private readonly IApiClient apiClient;
        private readonly IBackupSourceUpdateManager _backupSourceUpdateManager;
        private readonly Settings appSettings = Settings.Default;
        private readonly Timer timer = new Timer();
        private readonly Version currentVersion = Assembly.GetEntryAssembly().GetName().Version;
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        public WindowsAppUpdateManager(IApiClient apiClient, IBackupSourceUpdateManager backupSourceUpdateManager)
        {
            if (apiClient == null)
            {
                throw new ArgumentNullException("apiClient");
            }
            if (backupSourceUpdateManager == null)
            {
                throw new ArgumentNullException("backupSourceUpdateManager");
            }

            this.apiClient = apiClient;
            _backupSourceUpdateManager = backupSourceUpdateManager;
            timer.Tick += TimerOnTick;
            // Hours become milliseconds, e.g. 24 gives 24*60*60*1000 = 86,400,000.
            timer.Interval = appSettings.CheckForUpdatesIntervalInHours * 60 * 60 * 1000;
            // Only start and stop are reapplied when the setting changes; the interval set above
            // stays as it is.
            ApplicationEvents.GetInstance().CheckForUpdatesSettingsChanged += (sender, args) => EnableDisableTimer();
            EnableDisableTimer();
            // This startup check runs whatever CheckForUpdates says; only the timer follows that
            // setting.
            CheckForUpdatesInternal(true);
        }

        private void EnableDisableTimer()
        {
            if (appSettings.CheckForUpdates)
                timer.Start();
            else
                timer.Stop();
        }

        private void TimerOnTick(object sender, EventArgs e)
        {
            CheckForUpdatesInternal(false);
        }

        private void CheckForUpdatesInternal(bool isWait)
        {
            logger.Debug("Checking for updates");
            // The task is not awaited, so the constructor and tick handler return at once while
            // the check, including its dialog, runs on a thread-pool thread.
            Task.Run(async () => { await CheckForApiJob(isWait); });
        }

        private async Task CheckForApiJob(bool isWait)
        {
            if (isWait)
            {
                logger.Debug("Delaying task.");
                //wait 1 min upon our start
                await Task.Delay(TimeSpan.FromMinutes(1));
            }

            logger.Debug("Calling api.");
            Common.ClientAppVersion result = null;
            try
            {
                // A failure of both the API and the backup source ends up here and ends this check
                // after logging.
                result = DoFindUpdates();
            }
            catch (Exception e)
            {
                logger.Error("Exception when checking for updates: {0}.", e.Message);
                return;
            }

            // A null result is treated as no newer version.
            if (result != null)
            {
                logger.Debug("Some result was found: [{0}]", result.ToString());

                Uri downloadUri;
                // TryCreate runs only after the well-formed check passes, and the scheme test
                // rejects absolute URLs such as file: or ftp:, so only a web address reaches
                // Process.Start.
                if (
                    !Uri.IsWellFormedUriString(result.DownloadUrl, UriKind.Absolute) ||
                    !Uri.TryCreate(result.DownloadUrl, UriKind.Absolute, out downloadUri) ||
                    (downloadUri.Scheme != Uri.UriSchemeHttp && downloadUri.Scheme != Uri.UriSchemeHttps))
                {
                    logger.Warn("Update result was retrieved, but url is incorrect. Url: {0}",
                        result.DownloadUrl);
                    return;
                }

                DialogResult userOption = MessageBox.Show(string.Format("New version ({0}) of the application found." +
                                                  "\r\rWould you like to download update?" +
                                                  "\r\rWhat is new in new version:\r\n{1}",
                    result.Version, result.ChangeList), "Update found",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (userOption == DialogResult.Yes)
                {
                    logger.Debug("User gave consent to update. Launching URL: " +
                                                       result.DownloadUrl);
                    // The URL is handed to Process.Start, which opens it through the shell,
                    // normally in the default browser.
                    Process.Start(result.DownloadUrl);
                }
            }
            else
            {
                logger.Debug("No updates were found.");
            }
        }

        /// <summary>
        /// Returns the API's answer as is; only when that call throws is the backup source asked,
        /// and an exception from the backup reaches the caller.
        /// </summary>
        private Common.ClientAppVersion DoFindUpdates()
        {
            Common.ClientAppVersion result = null;
            try
            {
                result = apiClient.FindUpdates(currentVersion, Common.ClientAppType.Windows);
            }
            catch (Exception e)
            {
                logger.Warn("API-based check for updates failed with exception: [{0}], trying other sources.",e.Message);
                result = _backupSourceUpdateManager.FindUpdates(currentVersion, Common.ClientAppType.Windows);
                // Logged whenever the backup returns without throwing, even when it returns null.
                logger.Warn("Backup update check succeeded.");
            }
            return result;
        }
    }
}
