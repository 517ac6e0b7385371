/*
 * Builds the Settings ribbon tab and keeps its controls in step with the stored application
 * settings. The constructor lays out the controls, resolves the settings manager from the Unity
 * container, and copies the current values into the check boxes and language combo boxes. Only
 * then does it attach handlers, so loading values cannot trigger a write back. Most check boxes
 * save through a CheckBoxStateChangeHandler keyed by a setting name, while the start-with-Windows
 * box and the two language lists have their own handlers. The Other settings button opens a
 * separate modal settings form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Unity;
using NorlaNor.Windows.App;
using NorlaNor.Windows.Properties;
using NorlaNor.Windows.UI.Forms;
using NLog;
using Language = NorlaNor.Translation.MicrosoftTranslatorClient.Language;

namespace NorlaNor.Windows.UI.Panels
{
    public class SettingsRibbonTab : RibbonTab
    {
        protected const int minutesInDay = 24 * 60;

        /// <summary>
        /// Resolved from the container in the constructor; ApplicationSettings is read from it
        /// once, and both serve every handler on the tab.
        /// </summary>
        protected ISettingsManager SettingsManager;
        protected readonly Settings ApplicationSettings;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private RibbonCheckBox boxStartApplicationAutomatically;
        private RibbonCheckBox boxTrackTranslationHistory;
        private RibbonCheckBox boxAutomaticallySwitchInputLanguage;
        private RibbonCheckBox boxAutohideQuickTranslateForm;
        private RibbonCheckBox boxHideWindowToTrayOnStart;
        private RibbonCheckBox boxSendUsageStatistics;
        private RibbonPanel containerPanel;
        private RibbonPanel otherSettingsPanel;
        private RibbonHost ribbonHost;
        private ComboBox selectLanguageFrom;
        private ComboBox selectLanguageTo;
        private Panel panelWithLanguageComboboxes;
        private RibbonPanel quickTranslateLanguagePanel;
        private RibbonButton otherSettingsButton;

        protected Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The order matters: controls must exist before settings are copied into them, and the
        /// combo boxes must be filled before the SelectedIndexChanged handlers are attached,
        /// because filling them sets SelectedIndex.
        /// </summary>
        public SettingsRibbonTab()
        {
            this.InitializeComponent();
            this.SettingsManager = ConfiguredUnityContainer.GetContainer().Resolve<ISettingsManager>();

            this.ApplicationSettings = this.SettingsManager.ApplicationSettings;
            
            this.InitControlState();
            this.InitLanguageSelectControls();
            this.WireEventHandlers();
        }

        private void InitControlState()
        {
            this.boxStartApplicationAutomatically.Checked = this.ApplicationSettings.IsStartAppAutomatically;
            this.boxTrackTranslationHistory.Checked = this.ApplicationSettings.KeepHistory;
            this.boxAutomaticallySwitchInputLanguage.Checked = this.ApplicationSettings.AutomaticKeyboardLayoutSwitchEnabled;
            this.boxAutohideQuickTranslateForm.Checked = this.ApplicationSettings.IsAutohideQuickTranslateForm;
            this.boxHideWindowToTrayOnStart.Checked = this.ApplicationSettings.IsHideWindowToTrayOnStart;
            this.boxSendUsageStatistics.Checked = this.ApplicationSettings.IsSendUsageData;
        }

        /// <summary>
        /// Each setting name string is the name of the Settings property that InitControlState
        /// reads for the same box, so the saved and displayed values refer to the same setting.
        /// </summary>
        private void WireEventHandlers()
        {
            this.boxStartApplicationAutomatically.CheckBoxCheckChanged += this.BoxStartApplicationAutomaticallyOnCheckBoxCheckChanged;
            this.boxTrackTranslationHistory.CheckBoxCheckChanged += new CheckBoxStateChangeHandler(this.boxTrackTranslationHistory, "KeepHistory", this.SettingsManager).HandleChange;
            this.boxAutomaticallySwitchInputLanguage.CheckBoxCheckChanged += new CheckBoxStateChangeHandler(this.boxAutomaticallySwitchInputLanguage, "AutomaticKeyboardLayoutSwitchEnabled", this.SettingsManager).HandleChange;
            this.boxAutohideQuickTranslateForm.CheckBoxCheckChanged += new CheckBoxStateChangeHandler(this.boxAutohideQuickTranslateForm, "IsAutohideQuickTranslateForm", this.SettingsManager).HandleChange;
            this.boxHideWindowToTrayOnStart.CheckBoxCheckChanged += new CheckBoxStateChangeHandler(this.boxHideWindowToTrayOnStart, "IsHideWindowToTrayOnStart", this.SettingsManager).HandleChange;
            this.selectLanguageFrom.SelectedIndexChanged += this.HandleLanguageFromChanged;
            this.selectLanguageTo.SelectedIndexChanged += this.HandleLanguageToChanged;

            this.boxSendUsageStatistics.CheckBoxCheckChanged += new CheckBoxStateChangeHandler(this.boxSendUsageStatistics, "IsSendUsageData", this.SettingsManager).HandleChange;
        }

        /// <summary>
        /// The source list gets the detect-language entry and the target list does not; each one
        /// preselects the stored language code and falls back to its first entry when that code is
        /// not found.
        /// </summary>
        public void InitLanguageSelectControls()
        {
            UiComponentsHelper.InitLanguageComboBox(this.selectLanguageFrom, true, new Language(this.ApplicationSettings.QuickTranslateLanguageFrom));
            UiComponentsHelper.InitLanguageComboBox(this.selectLanguageTo, false, new Language(this.ApplicationSettings.QuickTranslateLanguageTo));
        }

        /// <summary>
        /// Needs its own handler because, after storing the flag, it also passes the same value to
        /// SetAutostartupOptions.
        /// </summary>
        private void BoxStartApplicationAutomaticallyOnCheckBoxCheckChanged(object sender, EventArgs eventArgs)
        {
            this.SettingsManager.SetSettingValue("IsStartAppAutomatically", boxStartApplicationAutomatically.Checked);
            this.SettingsManager.SetAutostartupOptions(boxStartApplicationAutomatically.Checked);
        }

        private void HandleLanguageFromChanged(object sender, EventArgs e)
        {
            var from = this.selectLanguageFrom.SelectedItem as Language;
            if (from == null)
            {
                this.Log.Warn("HandleLanguageFromChanged: from is null");
                return;
            }

            // The codes are compared without regard to case and saved only on a real change, so a
            // stored "EN" against a selected "en" causes no Save.
            if (!this.ApplicationSettings.QuickTranslateLanguageFrom.Equals(from.LanguageCode, StringComparison.OrdinalIgnoreCase))
            {
                this.ApplicationSettings.QuickTranslateLanguageFrom = from.LanguageCode;
                this.ApplicationSettings.Save();
            }
        }

        /// <summary>
        /// Mirrors the source-language handler for the target list: a selection that is not a
        /// Language is logged and ignored, and otherwise a changed code is stored and saved.
        /// </summary>
        private void HandleLanguageToChanged(object sender, EventArgs e)
        {
            var to = selectLanguageTo.SelectedItem as Language;
            if (to == null)
            {
                this.Log.Warn("HandleLanguageToChanged: to is null");
                return;
            }

            if (!this.ApplicationSettings.QuickTranslateLanguageTo.Equals(to.LanguageCode, StringComparison.OrdinalIgnoreCase))
            {
                this.ApplicationSettings.QuickTranslateLanguageTo = to.LanguageCode;
                this.ApplicationSettings.Save();
            }
        }

        /// <summary>
        /// ShowDialog blocks until the form closes, and a form shown modally is not disposed on
        /// close, so it is disposed here.
        /// </summary>
        private void ShowOtherSettingsForm(object sender, EventArgs e)
        {
            var settingsForm = new SettingsForm();
            settingsForm.ShowDialog();
            settingsForm.Dispose();
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates three ribbon panels, added to the tab in this order: the six setting check
        /// boxes, a RibbonHost wrapping a plain Panel with the two language combo boxes, and the
        /// Other settings button. Both combo boxes use DropDownList, so only listed items can be
        /// chosen.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.containerPanel = new RibbonPanel();
            this.boxStartApplicationAutomatically = new RibbonCheckBox();
            this.boxTrackTranslationHistory = new RibbonCheckBox();
            this.boxAutomaticallySwitchInputLanguage = new RibbonCheckBox();
            this.boxAutohideQuickTranslateForm = new RibbonCheckBox();
            this.boxHideWindowToTrayOnStart = new RibbonCheckBox();
            this.boxSendUsageStatistics = new RibbonCheckBox();
            this.ribbonHost = new RibbonHost();
            this.selectLanguageFrom = new ComboBox();
            this.selectLanguageTo = new ComboBox();
            this.panelWithLanguageComboboxes = new Panel();
            this.quickTranslateLanguagePanel = new RibbonPanel
            {
                Text = "Quick translate languages",
                ButtonMoreVisible = false,
                ButtonMoreEnabled = false
            };
            this.otherSettingsButton = new RibbonButton();
            this.otherSettingsPanel = new RibbonPanel();
            // 
            // otherSettingsButton
            // 
            this.otherSettingsButton.Image = Resources.gnome_preferences_system48;
            this.otherSettingsButton.MaxSizeMode = global::System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.otherSettingsButton.Click += new EventHandler(this.ShowOtherSettingsForm);
            this.otherSettingsButton.Text = "Other settings";
            this.otherSettingsButton.ToolTip = "Show settings not displayed here";
            this.otherSettingsButton.Enabled = true;
            // 
            // panelWithLanguageComboboxes
            // 
            this.panelWithLanguageComboboxes.Controls.Add(this.selectLanguageFrom);
            this.panelWithLanguageComboboxes.Controls.Add(this.selectLanguageTo);
            this.ribbonHost.HostedControl = this.panelWithLanguageComboboxes;
            this.quickTranslateLanguagePanel.Items.Add(this.ribbonHost);
            this.panelWithLanguageComboboxes.Size = new global::System.Drawing.Size(160, 66);
            this.panelWithLanguageComboboxes.BackColor = global::System.Drawing.SystemColors.Window;
            // 
            // selectLanguageTo
            // 
            this.selectLanguageTo.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectLanguageTo.FormattingEnabled = true;
            this.selectLanguageTo.Location = new global::System.Drawing.Point(10, 35);
            this.selectLanguageTo.Name = "selectLanguageTo";
            this.selectLanguageTo.Size = new global::System.Drawing.Size(140, 21);
            this.selectLanguageTo.TabIndex = 2;
            // 
            // selectLanguageFrom
            // 
            this.selectLanguageFrom.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.selectLanguageFrom.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectLanguageFrom.FormattingEnabled = true;
            this.selectLanguageFrom.Location = new global::System.Drawing.Point(10, 5);
            this.selectLanguageFrom.Name = "selectLanguageFrom";
            this.selectLanguageFrom.Size = new global::System.Drawing.Size(140, 21);
            this.selectLanguageFrom.TabIndex = 1;
            // 
            // boxStartApplicationAutomatically
            // 
            this.boxStartApplicationAutomatically.Text = "Start when Windows starts";
            // 
            // boxTrackTranslationHistory
            // 
            this.boxTrackTranslationHistory.Text = "Keep translation history";
            // 
            // boxAutomaticallySwitchInputLanguage
            // 
            this.boxAutomaticallySwitchInputLanguage.Text = "Switch input language automatically";
            // 
            // boxAutohideQuickTranslateForm
            // 
            this.boxAutohideQuickTranslateForm.Text = "Hide Quick Translate form automatically";
            // 
            // boxHideWindowToTrayOnStart
            // 
            this.boxHideWindowToTrayOnStart.Text = "Hide app to tray on start";
            // 
            // boxSendUsageStatistics
            // 
            this.boxSendUsageStatistics.Text = "Send anonymous usage statistics";
            // 
            // otherSettingsPanel
            // 
            this.otherSettingsPanel.Items.Add(this.otherSettingsButton);
            // 
            // containerPanel
            // 
            this.containerPanel.Items.Add(this.boxStartApplicationAutomatically);
            this.containerPanel.Items.Add(this.boxTrackTranslationHistory);
            this.containerPanel.Items.Add(this.boxAutomaticallySwitchInputLanguage);
            this.containerPanel.Items.Add(this.boxAutohideQuickTranslateForm);
            this.containerPanel.Items.Add(this.boxHideWindowToTrayOnStart);
            this.containerPanel.Items.Add(this.boxSendUsageStatistics);
            this.Panels.Add(this.containerPanel);
            this.Panels.Add(this.quickTranslateLanguagePanel);
            this.Panels.Add(this.otherSettingsPanel);
            this.containerPanel.ButtonMoreEnabled = false;
            this.containerPanel.ButtonMoreVisible = false;
            this.Text = "Settings";
            this.containerPanel.Text = "";
        }

        #endregion
    }
}
