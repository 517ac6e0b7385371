/*
 * Exposes the shared settings object, plus setters for autostart and for any setting by property
 * name.
 */
using NorlaNor.Windows.Properties;

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Application settings manager.
    /// </summary>
    public interface ISettingsManager
    {
        Settings ApplicationSettings { get; }

        void SetAutostartupOptions(bool newState);

        void SetSettingValue(string propertyName, object value);
    }
}
