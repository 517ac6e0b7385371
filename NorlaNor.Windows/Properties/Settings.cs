namespace NorlaNor.Windows.Properties
{
    using System.Configuration;

    public sealed partial class Settings
    {
        /// <summary>
        /// Reassigning the user-scoped values on every save keeps them from coming back empty under
        /// Mono.
        /// </summary>
        public Settings()
        {
            // Every user setting is set again before it is saved, so that each is written with its value: Mono writes
            // a value that was never set (a default) as empty, and then reads it back empty.
            this.SettingsSaving += (sender, e) =>
            {
                foreach (SettingsPropertyValue value in this.PropertyValues)
                {
                    if (value.Property.Attributes[typeof(UserScopedSettingAttribute)] != null)
                    {
                        // Writing a value back marks it as set, even when it equals its default.
                        this[value.Name] = value.PropertyValue;
                    }
                }
            };
        }
    }
}
