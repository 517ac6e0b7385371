namespace NorlaNor.Windows.App
{
    using NLog;
    using NLog.Config;

    /// <summary>
    /// Logging manager implementation.
    /// </summary>
    public class LoggingManager : ILoggingManager
    {
        /// <summary>
        /// Gets a value indicating whether debug level is enabled.
        /// </summary>
        public bool IsDebugLevelEnabled { get; private set; }

        /// <summary>
        /// Toggles debug mode.
        /// </summary>
        /// <param name="debugEnabled">Is debug mode enabled.</param>
        public void SetDebugMode(bool debugEnabled)
        {
            // The flag changes before the loggers are reconfigured, so it can read true while the
            // old levels still apply.
            this.IsDebugLevelEnabled = debugEnabled;

            // Debug mode writes every level from Trace through Fatal; otherwise only Info through
            // Fatal is written.
            LogLevel loggingThreshold = debugEnabled ? LogLevel.Trace : LogLevel.Info;

            foreach (LoggingRule rule in LogManager.Configuration.LoggingRules)
            {
                rule.SetLoggingLevels(loggingThreshold, LogLevel.Fatal);
            }

            // Loggers that already exist keep their old levels until this call applies the changed
            // rules.
            LogManager.ReconfigExistingLoggers();
        }
    }
}
