namespace NorlaNor.Windows.App
{
    using System;
    using NLog;
    using Properties;

    /// <summary>
    /// Application settings manager.
    /// </summary>
    internal class SettingsManager : ISettingsManager
    {
        /// <summary>
        /// The logger.
        /// </summary>
        protected readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The operating system services.
        /// </summary>
        protected readonly IOperatingSystemServices OperatingSystemServices;

        /// <summary>
        /// The application settings.
        /// </summary>
        protected readonly Settings AppSettings = Settings.Default;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsManager"/> class.
        /// </summary>
        /// <param name="operatingSystemServices">Operating system services.</param>
        public SettingsManager(IOperatingSystemServices operatingSystemServices)
        {
            // Must be assigned before the next two calls, which both go through it.
            this.OperatingSystemServices = operatingSystemServices;
            this.OperatingSystemServices.LogSystemInfo();
            // Each new instance reapplies the stored autostart choice to the operating system, so
            // the saved setting wins over any outside change.
            this.SetAutostartupOptions(this.AppSettings.IsStartAppAutomatically);
        }

        /// <summary>
        /// Set or remove startup options.
        /// </summary>
        /// <param name="newState">New state.</param>
        public void SetAutostartupOptions(bool newState)
        {
            this.OperatingSystemServices.WriteAutostartupOptions(newState);
        }

        /// <summary>
        /// Gets the application settings.
        /// </summary>
        /// <value>The application settings.</value>
        public Settings ApplicationSettings
        {
            get
            {
                return this.AppSettings;
            }
        }

        /// <summary>
        /// Set value to a property.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        /// <param name="value">Value.</param>
        /// <exception cref="System.ApplicationException">Such setting was not found: " + propertyName.</exception>
        public void SetSettingValue(string propertyName, object value)
        {
            // The property is looked up by its exact public name. An unknown name throws before
            // any value is changed.
            this.Logger.Debug("Setting value [{0}] to property [{1}]", value, propertyName);
            var type = this.ApplicationSettings.GetType();
            var propertyInfo = type.GetProperty(propertyName);
            if (propertyInfo == null)
            {
                throw new ApplicationException("Such setting was not found: " + propertyName);
            }

            // Reflection throws here when the value's type does not fit the property, and then
            // nothing is saved.
            propertyInfo.SetValue(this.ApplicationSettings, value);
            // Every successful set writes the settings file right away.
            this.ApplicationSettings.Save();
        }
    }
}
