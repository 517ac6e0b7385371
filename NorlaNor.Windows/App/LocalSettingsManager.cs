namespace NorlaNor.Windows.App
{
    using System;
    using NLog;
    using Nini.Config;

    /// <summary>
    /// Store settings between sessions locally.
    /// </summary>
    public class LocalSettingsManager : ILocalSettingsManager
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The settings file name.
        /// </summary>
        protected const string SettingsFileName = @"UserConfig.ini";

        /// <summary>
        /// Original location of the config in the app folder.
        /// </summary>
        protected const string OriginalLocation = @"Files\" + SettingsFileName;

        /// <summary>
        /// Config source.
        /// </summary>
        protected static IniConfigSource ConfigSource;

        /// <summary>
        /// Initializes static members of the <see cref="LocalSettingsManager"/> class.
        /// </summary>
        static LocalSettingsManager()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalSettingsManager"/> class.
        /// </summary>
        /// <param name="localFilesManager">Local files manager.</param>
        public LocalSettingsManager(ILocalFilesManager localFilesManager)
        {
            if (localFilesManager == null)
            {
                throw new ArgumentNullException(nameof(localFilesManager));
            }

            // The shipped copy under Files is only the template. Copying it to the local location
            // on first run lets later writes persist without touching the app folder.
            if (!localFilesManager.IsLocalFileExists(SettingsFileName))
            {
                this.logger.Debug("Local config file not found, copying");
                localFilesManager.CopyToLocal(OriginalLocation, SettingsFileName);
            }

            // ConfigSource is static, so every new instance replaces the source used by all
            // instances; the most recently constructed manager wins.
            ConfigSource = new IniConfigSource(localFilesManager.GetFullFileLocation(SettingsFileName));
        }

        /// <summary>
        /// Gets long value from stored settings.
        /// </summary>
        /// <param name="section">Section name.</param>
        /// <param name="key">Key.</param>
        /// <returns>Long value.</returns>
        public long GetLong(string section, string key)
        {
            // A missing key yields the "0" default instead of null.
            var value = ConfigSource.Configs[section].Get(key, "0");
            // A key that is present but blank also reads as 0.
            if (string.IsNullOrWhiteSpace(value))
            {
                value = "0";
            }

            long result;
            // Unparsable text reads as 0 too, so callers cannot tell a stored 0 from a missing or
            // invalid value.
            if (!long.TryParse(value, out result))
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Writes long value to settings file.
        /// </summary>
        /// <param name="section">Section name.</param>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public void WriteLong(string section, string key, long value)
        {
            ConfigSource.Configs[section].Set(key, value);
            // The whole file is saved on every write, so each call touches the disk.
            ConfigSource.Save();
        }
    }
}
