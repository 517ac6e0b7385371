/*
 * Main ribbon window of the translation client. The constructor resolves its services from the
 * Unity container, builds the controls, and wires the shared ApplicationEvents hub to handlers on
 * those services and controls. It then registers global hotkeys and raises the startup events.
 * Later, keystrokes, tray-icon clicks and other components all act through that hub rather than
 * calling each other directly. A user close hides the form to the tray, and the application only
 * really closes after ApplicationExitRequested sets canClose.
 */
using System;
using System.Windows.Forms;
using NorlaNor.Windows.App;
using NorlaNor.Windows.Properties;
using NorlaNor.Windows.UI;
using NorlaNor.Windows.UI.Panels;
using Unity;
using NLog;
using NorlaNor.Translation.MicrosoftTranslatorClient;

namespace NorlaNor.Windows
{
    public class MainForm : RibbonForm
    {
        #region internal fields

        /// <summary>
        /// The prefix replaces {0}; for example "Notes" becomes "Notes: NorlaNor Client".
        /// </summary>
        private  const string FormTitleTemplate = "{0}: NorlaNor Client";
        private  const string DefaultFormTitle = "NorlaNor Client";


        private readonly ApplicationEvents applicationEvents = ApplicationEvents.GetInstance();
        protected Logger Log=LogManager.GetCurrentClassLogger();

        private  ITranslationManager translationManager;
        private  ILearningManager learningManager;
        private  IHotKeysHandlerManager hotKeysHandlerManager;
        private  ISearchEngineManager searchEngineManager;
        /// <summary>
        /// Set only as the last step of the constructor, so IsInitialized reports false to anything
        /// that queries the form while construction is still running.
        /// </summary>
        private readonly bool isInitializedInternal;
        /// <summary>
        /// Stays false until the ApplicationExitRequested handler runs, so until then OnFormClosing
        /// turns a user close into hide-to-tray.
        /// </summary>
        private bool canClose;
        private  ICloudConnector cloudConnector;
        private  ITranslationHistoryListener historyListener;
        private  ILearningScheduler learningScheduler;
        private  IAppUpdateManager updateManager;
        private INotificationManager notificationManager;
        private readonly Settings applicationSettings = Settings.Default;

        /// <summary>
        /// Field initializers run before the constructor body, so this instance already exists when
        /// InitializeComponent attaches its Click handlers.
        /// </summary>
        private  QuickAccessToolbarActionHandlers quickAccessToolbarActionHandlers = new QuickAccessToolbarActionHandlers();

        #endregion

        /// <summary>
        /// Holds whichever instance was constructed last, because every constructor call overwrites
        /// it.
        /// </summary>
        public static MainForm MainFormInstance { get; private set; }

        /// <summary>
        /// The order of the steps below matters. SubscribeForEvents creates delegates from the
        /// resolved managers and from the designer controls, so it would throw if it ran before
        /// either of the first two calls.
        /// </summary>
        public MainForm()
        {
            //!!!! it is a singleton  !!!!!
            MainFormInstance = this;

            ThreadAwareUiManipulator.SyncForm = this;
            
            InitializeDependencies();
            InitializeComponent();
            SubscribeForEvents();
            hotKeysHandlerManager.RegisterGlobalHotkeys();

            // Runs after subscription, so the ribbon tab's HandleTextToTranslateChanged receives
            // the first TextToTranslateChanged event.
            SendInitialEvents();

            isInitializedInternal = true;

            // When the form is not started in the tray, it is shown through the same open-request
            // handler that the tray icon and its menu use.
            if (applicationSettings.IsHideWindowToTrayOnStart == false)
                applicationEvents.OnOpenMainWindowRequested();
            else
                Hide();
        }

        private void SendInitialEvents()
        {
            applicationEvents.OnTextToTranslateChanged();

            // Usage data is sent only when the user has opted in, and it carries just the
            // application version and the stored client GUID.
            if (applicationSettings.IsSendUsageData)
            {
                var clientGuid = applicationSettings.ClientGuid;
                var applicationVersion = (new App.Helpers.ApplicationVersionHelper()).GetAppVersion();
                cloudConnector.SendUsageData(applicationVersion, clientGuid);
            }
        }

        /// <summary>
        /// The database manager is not kept in a field; it is resolved only to call Init. Init and
        /// historyListener.Listen run here, before any event is subscribed or raised.
        /// </summary>
        private void InitializeDependencies()
        {
            var cont = ConfiguredUnityContainer.GetContainer();
            notificationManager = cont.Resolve<INotificationManager>();
            translationManager = cont.Resolve<ITranslationManager>();
            var dbMgr = cont.Resolve<ILocalDatabaseManager>();
            dbMgr.Init();
            hotKeysHandlerManager = cont.Resolve<IHotKeysHandlerManager>();
            searchEngineManager = cont.Resolve<ISearchEngineManager>();
            learningManager = cont.Resolve<ILearningManager>();
            cloudConnector = cont.Resolve<ICloudConnector>();
            historyListener = cont.Resolve<ITranslationHistoryListener>();
            historyListener.Listen();
            learningScheduler = cont.Resolve<ILearningScheduler>();
            updateManager = cont.Resolve<IAppUpdateManager>();
        }

        /// <summary>
        /// Each += adds another handler, so calling this a second time would make every event fire
        /// its handlers twice.
        /// </summary>
        public void SubscribeForEvents()
        {
            applicationEvents.ClearInputs += translationInputPanel.ClearEventHandler;
            applicationEvents.TextToTranslateChanged += ribbonMainTabNew.HandleTextToTranslateChanged;
            applicationEvents.TranslateRequested += translationManager.TranslationRequestedHandler;

            applicationEvents.TextToSpeechRequested += translationManager.HandleListenTranslation;
            applicationEvents.QuickTranslateRequested += translationManager.HandleQuickTranslateRequest;

            // Setting WindowState to Normal restores a minimized form, and BringToFront and
            // Activate then give it focus after Show.
            applicationEvents.OpenMainFormRequested += (sender, args) =>
                                                       {
                                                           Show();
                                                           WindowState = FormWindowState.Normal;
                                                           BringToFront();
                                                           Activate();
                                                       };

            applicationEvents.SaveToLearningListRequested += learningManager.OnSaveToLearningListRequested;
            applicationEvents.SearchTextRequested += searchEngineManager.SearchInBing;

            // canClose must be set before Close, otherwise OnFormClosing would cancel the close.
            // Hiding the notify icon removes the tray icon before exit.
            applicationEvents.ApplicationExitRequested += (sender, args) =>
                                                          {
                                                              canClose = true;
                                                              notifyIcon.Visible = false;
                                                              Close();
                                                          };

            // The success notice appears only if HandleSynchronizeRequest returns without
            // throwing. Any exception is caught here and its message is shown as an error
            // notification.
            applicationEvents.SynchronizeRequested += (sender, args) =>
                                                      {
                                                          try
                                                          {
                                                              cloudConnector.HandleSynchronizeRequest();
                                                              notificationManager.Info("Synchronization", "Synchronization completed successfully.");

                                                          }
                                                          catch (Exception e)
                                                          {
                                                              notificationManager.Error(
                                                                  "Synchronization failed",
                                                                  "Unable to synchronize translations with cloud." +
                                                                  "\r\nError: " + e.Message);
                                                          }
                                                          
                                                      };
            applicationEvents.RequestLearningNow += (sender, args) => learningScheduler.ShowNow();
        }

        /// <summary>
        /// Reads the language from the input panel, while LanguageFrom below reads it from the
        /// ribbon tab, so the two can differ.
        /// </summary>
        public Language TranslationPanelSourceLanguage
        {
            get { return translationInputPanel.LanguageFrom; }
            set { translationInputPanel.LanguageFrom = value; }
        }

        public string TranslationText
        {
            get { return translationInputPanel.Translation; }
            set { translationInputPanel.Translation = value; }
        }

        public string SourceText
        {
            get { return translationInputPanel.SourceText; }
            set { translationInputPanel.SourceText = value; }
        }
    
        public bool IsInitialized
        {
            get { return isInitializedInternal; }
        }

        public Language LanguageFrom
        {
            get { return ribbonMainTabNew.LanguageFrom; }
        }

        public Language LanguageTo
        {
            get { return ribbonMainTabNew.LanguageTo; }
        }

        /// <summary>
        /// A null, empty or whitespace prefix logs a warning and falls back to the default title;
        /// for example "  " gives "NorlaNor Client".
        /// </summary>
        public void UpdateFormTitle(string titlePrefix)
        {
            string title;
            if (string.IsNullOrWhiteSpace(titlePrefix))
            {
                Log.Warn("Unable to set tile - passed title prefix is empty");
                title = DefaultFormTitle;
            }
            else
            {
                title = string.Format(FormTitleTemplate, titlePrefix);    
            }

            
            ThreadAwareUiManipulator.UpdateFormTitle(this, title);
        }

        public  void UpdateAjaxLoaderVisibility(bool visible)
        {
            ThreadAwareUiManipulator.UpdateVisibility(translationInputPanel.translationLoaderBox, visible);
        }

        /// <summary>
        /// keyData includes the modifier keys, so only exactly Ctrl+Enter or Ctrl+N match;
        /// Ctrl+Shift+Enter does not. Returning true marks the key as handled so child controls
        /// never receive it, and all other keys go to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.Enter))
            {
                applicationEvents.OnTranslateRequested();
                return true;
            }
            if (keyData == (Keys.Control | Keys.N))
            {
                applicationEvents.OnClearInputsRequested();
                return true;
            }
            
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Clicking the balloon turns off future tips, and Save keeps that choice across restarts.
        /// </summary>
        private void notifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            applicationSettings.ShowBalloonTip = false;
            applicationSettings.Save();
        }

        /// <summary>
        /// Only a user-initiated close is intercepted, and only while canClose is false. It is
        /// cancelled, the form is hidden and the tray icon is kept visible. Other close reasons are
        /// let through.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs formClosingEventArgs)
        {
            if (formClosingEventArgs.CloseReason == CloseReason.UserClosing && canClose==false)
            {
                Log.Debug("{0}:Not allowing application to close. CloseReason: {1}", "OnFormClosing", formClosingEventArgs.CloseReason.ToString());
                formClosingEventArgs.Cancel = true;
                Hide();
                notifyIcon.Visible = true;

                // The argument is the balloon timeout in milliseconds.
                if (applicationSettings.ShowBalloonTip)
                    notifyIcon.ShowBalloonTip(500);
            }
            else
            {
                Log.Debug("{0}:Allowing application to close. CloseReason: {1}", "OnFormClosing", formClosingEventArgs.CloseReason.ToString());
            }
        }

        /// <summary>
        /// Shown fires when the form is first displayed, so a tray-on-start setting hides the form
        /// again here even if it was made visible.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
           Refresh();
           if (applicationSettings.IsHideWindowToTrayOnStart)
               Hide();
        }

        /// <summary>
        /// Raises the same open request as a double click on the tray icon, so both paths share one
        /// show-and-activate handler.
        /// </summary>
        private void ShowMainWindowMenuItemOnClick(object sender, EventArgs eventArgs)
        {
            applicationEvents.OnOpenMainWindowRequested();
        }

        #region System generated methods

        /// <summary>
        /// imageList, notifyIcon and trayIconMenuStrip are created with this container, so Dispose
        /// releases them through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Ribbon ribbon;
        private NorlaNor.Windows.UI.Panels.MainRibbonTab ribbonMainTabNew;
        private System.Windows.Forms.ImageList imageList;
        private NorlaNor.Windows.UI.Panels.SettingsRibbonTab ribbonSettingsTab;
        private NorlaNor.Windows.UI.Panels.LearningSettingsTab learningSettingsTab;
        private System.Windows.Forms.RibbonOrbOptionButton ribbonOrbOptionButton1;
        private System.Windows.Forms.RibbonButton exitButton;
        private System.Windows.Forms.RibbonButton donateButton;
        private System.Windows.Forms.RibbonButton contactsButton;
        private System.Windows.Forms.RibbonButton aboutAppButton;
        private System.Windows.Forms.RibbonButton websiteButton;
        private System.Windows.Forms.RibbonButton ribbonButton3;
        private System.Windows.Forms.RibbonButton ribbonButton4;
        private System.Windows.Forms.RibbonPanel ribbonPanel3;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.RibbonSeparator ribbonSeparator1;
        private NorlaNor.Windows.UI.Panels.TranslationInputPanel translationInputPanel;
        private System.Windows.Forms.RibbonUpDown ribbonUpDown1;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip trayIconMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem showMainWindowMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitAppMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel loginStatusLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Exit toolbar button and the tray Exit menu item share one handler on
        /// quickAccessToolbarActionHandlers. Layout is suspended while the controls are configured.
        /// FormClosing and Shown are hooked after layout resumes. AutoScaleMode is set to Font and
        /// then, at the end, to None, so None is the value that remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ribbon = new System.Windows.Forms.Ribbon();
            this.ribbonSeparator1 = new System.Windows.Forms.RibbonSeparator();
            this.ribbonOrbOptionButton1 = new System.Windows.Forms.RibbonOrbOptionButton();
            this.exitButton = new System.Windows.Forms.RibbonButton();
            this.donateButton = new System.Windows.Forms.RibbonButton();
            this.contactsButton = new System.Windows.Forms.RibbonButton();
            this.aboutAppButton = new System.Windows.Forms.RibbonButton();
            this.websiteButton = new System.Windows.Forms.RibbonButton();
            this.ribbonMainTabNew = new NorlaNor.Windows.UI.Panels.MainRibbonTab();
            this.ribbonSettingsTab = new NorlaNor.Windows.UI.Panels.SettingsRibbonTab();
            this.learningSettingsTab = new NorlaNor.Windows.UI.Panels.LearningSettingsTab();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.ribbonPanel3 = new System.Windows.Forms.RibbonPanel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.loginStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.translationInputPanel = new NorlaNor.Windows.UI.Panels.TranslationInputPanel();
            this.ribbonButton3 = new System.Windows.Forms.RibbonButton();
            this.ribbonButton4 = new System.Windows.Forms.RibbonButton();
            this.ribbonUpDown1 = new System.Windows.Forms.RibbonUpDown();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayIconMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showMainWindowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitAppMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip.SuspendLayout();
            this.trayIconMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.Minimized = false;
            this.ribbon.Name = "ribbon";
            this.ribbon.OrbStyle = System.Windows.Forms.RibbonOrbStyle.Office_2013;
            this.ribbon.OrbVisible = false;
            this.ribbon.QuickAcessToolbar.Items.Add(this.exitButton);
            this.ribbon.QuickAcessToolbar.Items.Add(this.contactsButton);
            this.ribbon.QuickAcessToolbar.Items.Add(this.aboutAppButton);
            this.ribbon.QuickAcessToolbar.Items.Add(this.websiteButton);
            this.ribbon.QuickAcessToolbar.Items.Add(this.donateButton);
            this.ribbon.RibbonTabFont = new System.Drawing.Font("Trebuchet MS", 9F);
            this.ribbon.Size = new System.Drawing.Size(663, 153);
            this.ribbon.TabIndex = 0;
            this.ribbon.Tabs.Add(this.ribbonMainTabNew);
            this.ribbon.Tabs.Add(this.ribbonSettingsTab);
            this.ribbon.Tabs.Add(this.learningSettingsTab);
            this.ribbon.TabsMargin = new System.Windows.Forms.Padding(12, 26, 20, 0);
            this.ribbon.Text = "ribbon";
            this.ribbon.ThemeColor = System.Windows.Forms.RibbonTheme.Blue;
            // 
            // ribbonOrbOptionButton1
            // 
            this.ribbonOrbOptionButton1.Image = ((System.Drawing.Image)(resources.GetObject("ribbonOrbOptionButton1.Image")));
            this.ribbonOrbOptionButton1.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonOrbOptionButton1.SmallImage")));
            this.ribbonOrbOptionButton1.Text = "ribbonOrbOptionButton1";
            // 
            // exitButton
            //
            this.exitButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.exitButton.SmallImage = global::NorlaNor.Windows.Properties.Resources.sign_out16;
            this.exitButton.Click += quickAccessToolbarActionHandlers.ExitAppMenuItemOnClick;
            this.exitButton.Text = "Exit";
            this.exitButton.ToolTip = "Exit application";
            // 
            // contactsButton
            // 
            this.contactsButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.contactsButton.SmallImage = global::NorlaNor.Windows.Properties.Resources.e_mail16;
            this.contactsButton.Click += quickAccessToolbarActionHandlers.EmailAuthorHandler;
            this.contactsButton.Text = "Contact author";
            this.contactsButton.ToolTip = "Email author";
            // 
            // aboutAppButton
            // 
            this.aboutAppButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.aboutAppButton.SmallImage = global::NorlaNor.Windows.Properties.Resources.get_info16;
            this.aboutAppButton.Click += quickAccessToolbarActionHandlers.AboutAppHandler;
            this.aboutAppButton.ToolTip = "About NorlaNor client for Windows";
            // 
            // websiteButton
            // 
            this.websiteButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.websiteButton.SmallImage = global::NorlaNor.Windows.Properties.Resources.link16;
            this.websiteButton.Click += quickAccessToolbarActionHandlers.GoToWebSite;
            this.websiteButton.ToolTip = "Go to NorlaNor website";
            // 
            // donateButton
            // 
            this.donateButton.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.donateButton.SmallImage = global::NorlaNor.Windows.Properties.Resources.paypal_16;
            this.donateButton.Click += quickAccessToolbarActionHandlers.DonateItemClick;
            this.donateButton.Text = "Donate";
            this.donateButton.ToolTip = "Make a donation to support this application";
            // 
            // ribbonMainTabNew
            // 
            this.ribbonMainTabNew.Text = "Main";
            // 
            // ribbonSettingsTab
            // 
            this.ribbonSettingsTab.Text = "Settings";
            // 
            // learningSettingsTab
            // 
            this.learningSettingsTab.Text = "Learning settings";
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ribbonPanel3
            // 
            this.ribbonPanel3.Text = null;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loginStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 566);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip.Size = new System.Drawing.Size(663, 22);
            this.statusStrip.TabIndex = 1;
            this.statusStrip.Text = "statusStrip";
            this.statusStrip.Visible = false;
            // 
            // loginStatusLabel
            // 
            this.loginStatusLabel.Image = global::NorlaNor.Windows.Properties.Resources.exclamation;
            this.loginStatusLabel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.loginStatusLabel.Name = "loginStatusLabel";
            this.loginStatusLabel.Size = new System.Drawing.Size(29, 17);
            this.loginStatusLabel.Text = "0";
            // 
            // translationInputPanel
            // 
            this.translationInputPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.translationInputPanel.Location = new System.Drawing.Point(0, 151);
            this.translationInputPanel.Margin = new System.Windows.Forms.Padding(4);
            this.translationInputPanel.Name = "translationInputPanel";
            this.translationInputPanel.Size = new System.Drawing.Size(663, 415);
            this.translationInputPanel.SourceText = "";
            this.translationInputPanel.TabIndex = 2;
            this.translationInputPanel.Translation = "";
            // 
            // ribbonButton3
            // 
            this.ribbonButton3.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton3.Image")));
            this.ribbonButton3.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton3.SmallImage")));
            // 
            // ribbonButton4
            // 
            this.ribbonButton4.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton4.Image")));
            this.ribbonButton4.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton4.SmallImage")));
            // 
            // ribbonUpDown1
            // 
            this.ribbonUpDown1.TextBoxText = "";
            this.ribbonUpDown1.TextBoxWidth = 50;
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon.BalloonTipText = "The application is still running. \r\nDouble click icon to see it again.\r\nOr you c" +
                "an use Ctrl+Alt+O global hotkey.\r\n\r\nClick here to not see this message anymore.";
            this.notifyIcon.BalloonTipTitle = DefaultFormTitle;
            this.notifyIcon.ContextMenuStrip = this.trayIconMenuStrip;
            this.notifyIcon.Icon = global::NorlaNor.Windows.Properties.Resources.clipping_text;
            this.notifyIcon.Text = DefaultFormTitle;
            this.notifyIcon.Visible = true;
            this.notifyIcon.BalloonTipClicked += new System.EventHandler(this.notifyIcon_BalloonTipClicked);
            this.notifyIcon.DoubleClick += new System.EventHandler(this.NotifyIconOnDoubleClick);
            // 
            // trayIconMenuStrip
            // 
            this.trayIconMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showMainWindowMenuItem,
            this.exitAppMenuItem});
            this.trayIconMenuStrip.Name = "trayIconMenuStrip";
            this.trayIconMenuStrip.Size = new System.Drawing.Size(97, 26);
            // 
            // showMainWindowMenuItem
            // 
            this.showMainWindowMenuItem.Name = "showMainWindowMenuItem";
            this.showMainWindowMenuItem.Size = new System.Drawing.Size(152, 22);
            this.showMainWindowMenuItem.Text = "Open main window";
            this.showMainWindowMenuItem.Click += new System.EventHandler(ShowMainWindowMenuItemOnClick);
            this.showMainWindowMenuItem.Font = new System.Drawing.Font(this.showMainWindowMenuItem.Font, this.showMainWindowMenuItem.Font.Style | System.Drawing.FontStyle.Bold);

            // 
            // exitAppMenuItem
            // 
            this.exitAppMenuItem.Name = "exitAppMenuItem";
            this.exitAppMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exitAppMenuItem.Text = "Exit";
            this.exitAppMenuItem.ToolTipText = "Exit application";
            this.exitAppMenuItem.AutoToolTip = true;
            this.exitAppMenuItem.Click += quickAccessToolbarActionHandlers.ExitAppMenuItemOnClick;
            // 
            // MainForm
            // 
            this.ribbon.OrbVisible = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 588);
            this.Controls.Add(this.translationInputPanel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.ribbon);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = global::NorlaNor.Windows.Properties.Resources.clipping_text;
            this.Name = "MainForm";
            this.Text = "NorlaNor client";
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.trayIconMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosing += OnFormClosing;
            this.Shown += MainForm_Shown;
            this.AutoScaleMode = AutoScaleMode.None;
        }

        #endregion

        /// <summary>
        /// Double-clicking the tray icon raises the open-main-window event instead of showing the
        /// form directly.
        /// </summary>
        private void NotifyIconOnDoubleClick(object sender, EventArgs eventArgs)
        {
            applicationEvents.OnOpenMainWindowRequested();
        }
    }
}
