/*
 * Manages the per-user auto-start entry in the registry and writes diagnostic details to the debug
 * log. WriteAutostartupOptions either writes or removes one value under the current user's Run
 * key; its value name and the executable path come from the executing assembly and are computed
 * once per process in static fields. LogSystemInfo logs environment facts, then calls
 * DumpApplicationSettings, which reads the settings object by reflection.
 */
namespace NorlaNor.Windows.App
{
    using System;
    using System.Configuration;
    using System.Reflection;
    using NLog;
    using Common;
    using Microsoft.Win32;

    /// <summary>
    /// Bunch of methods to work with operating system.
    /// </summary>
    public class OperatingSystemServices : IOperatingSystemServices
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Auto run registry key.
        /// </summary>
        private const string AutorunRegistryKey = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// Auto startup relative path.
        /// </summary>
        private const string AutorunRelativePath = @"Software\Microsoft\Windows\CurrentVersion\Run\";

        /// <summary>
        /// The application startup key.
        /// </summary>
        private static readonly string ApplicationName = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// App startup string.
        /// </summary>
        private static readonly string ApplicationStartupKey = "Startup_" + ApplicationName;

        /// <summary>
        /// The path to application.
        /// </summary>
        private static readonly string PathToApplication = Assembly.GetExecutingAssembly().Location;

        /// <summary>
        /// Write options startup.
        /// </summary>
        /// <param name="shouldStartAutomatically">If set to to starting automatically.</param>
        public void WriteAutostartupOptions(bool shouldStartAutomatically)
        {
            Log.Debug("Writing autostartup options: " + shouldStartAutomatically);

            if (shouldStartAutomatically)
            {
                // Enabling goes through the absolute key path, and Registry.SetValue creates the
                // key if needed; the value name is "Startup_" plus the assembly name, and its data
                // is the full path of the executing assembly.
                Registry.SetValue(AutorunRegistryKey, ApplicationStartupKey, PathToApplication);
                return;
            }

            // Disabling needs the relative path opened with write access, because DeleteValue
            // requires a writable key.
            RegistryKey autorunKey = Registry.CurrentUser.OpenSubKey(AutorunRelativePath, true);
            if (autorunKey != null)
            {
                // Passing false makes deletion a no-op when the value is absent, so turning off an
                // option that was never on does not throw.
                autorunKey.DeleteValue(ApplicationStartupKey, false);
                autorunKey.Close();
                return;
            }

            // Reached only when the Run key itself could not be opened, so nothing is deleted.
            Log.Error($"Unable to delete auto-startup option, key '{AutorunRelativePath}' is null");
        }

        /// <summary>
        /// Log important system info.
        /// </summary>
        public void LogSystemInfo()
        {
            Log.Debug("Printing system info====================================");
            Log.Debug("OS version:" + Environment.OSVersion.VersionString);
            Log.Debug(".NET Version: " + Environment.Version);
            Log.Debug("Processor count: " + Environment.ProcessorCount);
            Log.Debug("Processor architecture: " + Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE"));
            this.DumpApplicationSettings();
            Log.Debug("Applicaton Version: " + Assembly.GetExecutingAssembly().GetName().Version);
            Log.Debug("End of the sysstem info======================================");
        }

        /// <summary>
        /// Dump application settings to log.
        /// </summary>
        private void DumpApplicationSettings()
        {
            var userSettings = Properties.Settings.Default;

            var type = userSettings.GetType();
            // Reflection also returns the settings base-class properties; the attribute check
            // below filters them out.
            var properties = type.GetProperties();

            foreach (var property in properties)
            {
                // Only properties marked as user-scoped or application-scoped settings are logged.
                if (
                    property.GetCustomAttribute(typeof(UserScopedSettingAttribute)) == null
                    && property.GetCustomAttribute(typeof(ApplicationScopedSettingAttribute)) == null)
                {
                    continue;
                }

                string message;
                // The match ignores case and accepts any part of the name, so a property called
                // "ProxyPassword" or "PASSWORD" is logged as <Hidden> instead of its value.
                if (property.Name.ToLower().Contains("password"))
                {
                    message = "Property: " + property.Name + ": <Hidden>";
                }
                else
                {
                    message = "Property: " + property.Name + ": " + property.GetValue(userSettings);
                }

                Log.Debug(message);
            }
        }
    }
}
