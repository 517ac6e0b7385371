/*
 * Ribbon tab that edits the periodic learning settings and offers a button to start learning at
 * once. The constructor reads the current values from the Settings supplied by ISettingsManager
 * and shows them before any handler is attached. Both up-down boxes work the same way: the arrow
 * buttons step and clamp the number in the text box, and a valid text change is written to the
 * settings and saved. An interval change also raises OnLearningIntervalChanged, the checkbox
 * raises OnLearningSettingsChanged, and Learn now raises OnRequestLearningNow.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Unity;
using NorlaNor.Windows.App;
using NorlaNor.Windows.Properties;

namespace NorlaNor.Windows.UI.Panels
{
    /// <summary>
    /// Periodic learning settings: on or off, the interval, the words per session; and learning now.
    /// </summary>
    public class LearningSettingsTab : RibbonTab
    {
        /// <summary>
        /// Upper bound of the interval: 24 × 60 = 1440 minutes, one day. Both limits share the
        /// lower bound 1, which TryParse applies.
        /// </summary>
        protected const ushort MinutesInDay = 24 * 60;
        protected const ushort MaxWordsPerSession = 100;

        protected ISettingsManager SettingsManager;
        protected readonly Settings ApplicationSettings;
        protected ApplicationEvents AppEvents = ApplicationEvents.GetInstance();

        private IContainer components;
        private RibbonPanel periodicLearningPanel;
        private RibbonPanel learnNowPanel;
        private RibbonCheckBox boxLearnWordsPeriodically;
        private RibbonUpDown upDownInterval;
        private RibbonUpDown upDownWordsPerSession;
        private RibbonButton learnNowButton;

        public LearningSettingsTab()
        {
            this.SettingsManager = ConfiguredUnityContainer.GetContainer().Resolve<ISettingsManager>();
            this.ApplicationSettings = this.SettingsManager.ApplicationSettings;

            this.InitializeComponent();
            this.boxLearnWordsPeriodically.Checked = this.ApplicationSettings.LearnWordsPeriodically;
            this.upDownInterval.TextBoxText = this.ApplicationSettings.ShowLearningFormIntervalMinutes.ToString(CultureInfo.InvariantCulture);
            this.upDownWordsPerSession.TextBoxText = this.ApplicationSettings.TranslationsToLearnPerSessionCount.ToString(CultureInfo.InvariantCulture);
            // Handlers are attached only after the initial values are set, so filling the controls
            // here neither saves the settings nor raises events.
            this.WireEventHandlers();
        }

        private void WireEventHandlers()
        {
            // The checkbox change goes through a CheckBoxStateChangeHandler built with the setting
            // name and the settings manager; its callback raises OnLearningSettingsChanged with
            // the box's new checked state.
            this.boxLearnWordsPeriodically.CheckBoxCheckChanged += new CheckBoxStateChangeHandler(
                this.boxLearnWordsPeriodically,
                "LearnWordsPeriodically",
                this.SettingsManager,
                box => this.AppEvents.OnLearningSettingsChanged(box.Checked)).HandleChange;
            this.upDownInterval.UpButtonClicked += (sender, args) => this.StepInterval(1);
            this.upDownInterval.DownButtonClicked += (sender, args) => this.StepInterval(-1);
            this.upDownInterval.TextBoxTextChanged += this.HandleIntervalChanged;
            this.upDownWordsPerSession.UpButtonClicked += (sender, args) => this.StepWordsPerSession(1);
            this.upDownWordsPerSession.DownButtonClicked += (sender, args) => this.StepWordsPerSession(-1);
            this.upDownWordsPerSession.TextBoxTextChanged += this.HandleWordsPerSessionChanged;
            this.learnNowButton.Click += (sender, args) => this.AppEvents.OnRequestLearningNow();
        }

        private void StepInterval(int step)
        {
            ushort value;
            // Text that does not parse to 1–1440 turns the arrow click into a no-op rather than
            // resetting the box.
            if (TryParse(this.upDownInterval.TextBoxText, MinutesInDay, out value))
            {
                // value + step is computed as int, so it cannot wrap around and is clamped
                // instead. Example: 1440 + 1 gives 1441, clamped to 1440; 1 − 1 gives 0, raised to
                // 1. This method only rewrites the text and does not save anything itself.
                this.upDownInterval.TextBoxText = Math.Min(MinutesInDay, Math.Max(1, value + step)).ToString(CultureInfo.InvariantCulture);
            }
        }

        private void StepWordsPerSession(int step)
        {
            ushort value;
            if (TryParse(this.upDownWordsPerSession.TextBoxText, MaxWordsPerSession, out value))
            {
                // The same clamping with a limit of 100: 100 + 1 stays at 100, and 1 − 1 becomes
                // 1.
                this.upDownWordsPerSession.TextBoxText = Math.Min(MaxWordsPerSession, Math.Max(1, value + step)).ToString(CultureInfo.InvariantCulture);
            }
        }

        private void HandleIntervalChanged(object sender, EventArgs e)
        {
            ushort minutes;
            // Invalid text such as "", "0", "1441" or "abc" is ignored while typing. A value equal
            // to the saved one also returns early, so neither a save nor OnLearningIntervalChanged
            // follows.
            if (!TryParse(this.upDownInterval.TextBoxText, MinutesInDay, out minutes)
                || minutes == this.ApplicationSettings.ShowLearningFormIntervalMinutes)
            {
                return;
            }

            this.ApplicationSettings.ShowLearningFormIntervalMinutes = minutes;
            this.ApplicationSettings.Save();
            this.AppEvents.OnLearningIntervalChanged(minutes);
        }

        private void HandleWordsPerSessionChanged(object sender, EventArgs e)
        {
            ushort count;
            // Unlike the interval, there is no comparison with the saved value: every valid change
            // is saved, and no event is raised.
            if (!TryParse(this.upDownWordsPerSession.TextBoxText, MaxWordsPerSession, out count))
            {
                return;
            }

            this.ApplicationSettings.TranslationsToLearnPerSessionCount = count;
            this.ApplicationSettings.Save();
        }

        /// <summary>
        /// Reads a whole number from 1 to the maximum.
        /// </summary>
        private static bool TryParse(string text, ushort maximum, out ushort value)
        {
            // NumberStyles.None accepts digits only, so " 5", "+5" and "1,000" fail, and
            // ushort.TryParse fails above 65535 before the range check. Example: "30" with maximum
            // 100 succeeds with value 30, while "0" parses but fails the lower bound.
            return ushort.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value) && value >= 1 && value <= maximum;
        }

        #region Component Designer generated code

        /// <summary>
        /// Here components is created in InitializeComponent, so it is disposed together with the
        /// tab when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.periodicLearningPanel = new RibbonPanel();
            this.learnNowPanel = new RibbonPanel();
            this.boxLearnWordsPeriodically = new RibbonCheckBox();
            this.upDownInterval = new RibbonUpDown();
            this.upDownWordsPerSession = new RibbonUpDown();
            this.learnNowButton = new RibbonButton();
            // 
            // boxLearnWordsPeriodically
            // 
            this.boxLearnWordsPeriodically.Text = "Learn words periodically";
            // 
            // upDownInterval
            // 
            this.upDownInterval.Text = "Interval (minutes)";
            this.upDownInterval.TextBoxWidth = 50;
            // 
            // upDownWordsPerSession
            // 
            this.upDownWordsPerSession.Text = "Words per session";
            this.upDownWordsPerSession.TextBoxWidth = 50;
            // 
            // learnNowButton
            // 
            this.learnNowButton.Image = Resources.applications_education48;
            this.learnNowButton.MaxSizeMode = RibbonElementSizeMode.Medium;
            this.learnNowButton.Text = "Learn now";
            this.learnNowButton.ToolTip = "Show words to learn now";
            // 
            // periodicLearningPanel
            // 
            this.periodicLearningPanel.ButtonMoreEnabled = false;
            this.periodicLearningPanel.ButtonMoreVisible = false;
            this.periodicLearningPanel.Items.Add(this.boxLearnWordsPeriodically);
            this.periodicLearningPanel.Items.Add(this.upDownInterval);
            this.periodicLearningPanel.Items.Add(this.upDownWordsPerSession);
            this.periodicLearningPanel.Text = "Periodic learning";
            // 
            // learnNowPanel
            // 
            this.learnNowPanel.ButtonMoreEnabled = false;
            this.learnNowPanel.ButtonMoreVisible = false;
            this.learnNowPanel.Items.Add(this.learnNowButton);
            this.learnNowPanel.Text = "Learn";
            // 
            // LearningSettingsTab
            // 
            this.Panels.Add(this.periodicLearningPanel);
            this.Panels.Add(this.learnNowPanel);
            this.Text = "Learning settings";
        }

        #endregion
    }
}
