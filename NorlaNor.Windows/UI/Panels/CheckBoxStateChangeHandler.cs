/*
 * Binds one ribbon check box to one named setting. The constructor captures the box, the setting
 * name, the settings manager and an optional callback. HandleChange is attached to the box's
 * change event; it stores the box's current Checked value under that name, then runs the callback.
 */
using System;
using System.Windows.Forms;
using NorlaNor.Windows.App;

namespace NorlaNor.Windows.UI.Panels
{
    internal class CheckBoxStateChangeHandler
    {
        private readonly RibbonCheckBox checkBox;

        private readonly string settingPropertyName;

        private readonly ISettingsManager settingsManager;

        private readonly Action<RibbonCheckBox> additionalAction;

        /// <summary>
        /// Rejects a null, empty or whitespace-only setting name, a null box or a null manager;
        /// only the callback may be null.
        /// </summary>
        public CheckBoxStateChangeHandler(RibbonCheckBox checkBox, string settingPropertyName, ISettingsManager settingsManager, Action<RibbonCheckBox> additionalAction = null)
        {
            if (string.IsNullOrWhiteSpace(settingPropertyName))
            {
                throw new ArgumentNullException(nameof(settingPropertyName));
            }

            if (checkBox == null)
            {
                throw new ArgumentNullException(nameof(checkBox));
            }

            if (settingsManager == null)
            {
                throw new ArgumentNullException(nameof(settingsManager));
            }

            this.checkBox = checkBox;
            this.settingPropertyName = settingPropertyName;
            this.settingsManager = settingsManager;
            this.additionalAction = additionalAction;
        }

        /// <summary>
        /// Reads Checked from the box given to the constructor rather than from the sender, so it
        /// always saves that box's state.
        /// </summary>
        public void HandleChange(object sender, EventArgs eventArgs)
        {
            this.settingsManager.SetSettingValue(this.settingPropertyName, this.checkBox.Checked);

            // note: additional action must be invoked after saving the settings
            // we can use that action to verify that setting is saved
            this.additionalAction?.Invoke(this.checkBox);
        }
    }
}
