namespace NorlaNor.Windows.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CallUpgrade {
            get {
                return ((bool)(this["CallUpgrade"]));
            }
            set {
                this["CallUpgrade"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ClientGuid {
            get {
                return ((string)(this["ClientGuid"]));
            }
            set {
                this["ClientGuid"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastUsedLanguageFrom {
            get {
                return ((string)(this["LastUsedLanguageFrom"]));
            }
            set {
                this["LastUsedLanguageFrom"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en")]
        public string LastUsedLanguageTo {
            get {
                return ((string)(this["LastUsedLanguageTo"]));
            }
            set {
                this["LastUsedLanguageTo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string QuickTranslateLanguageFrom {
            get {
                return ((string)(this["QuickTranslateLanguageFrom"]));
            }
            set {
                this["QuickTranslateLanguageFrom"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en")]
        public string QuickTranslateLanguageTo {
            get {
                return ((string)(this["QuickTranslateLanguageTo"]));
            }
            set {
                this["QuickTranslateLanguageTo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsStartAppAutomatically {
            get {
                return ((bool)(this["IsStartAppAutomatically"]));
            }
            set {
                this["IsStartAppAutomatically"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool KeepHistory {
            get {
                return ((bool)(this["KeepHistory"]));
            }
            set {
                this["KeepHistory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutomaticKeyboardLayoutSwitchEnabled {
            get {
                return ((bool)(this["AutomaticKeyboardLayoutSwitchEnabled"]));
            }
            set {
                this["AutomaticKeyboardLayoutSwitchEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsAutohideQuickTranslateForm {
            get {
                return ((bool)(this["IsAutohideQuickTranslateForm"]));
            }
            set {
                this["IsAutohideQuickTranslateForm"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsHideWindowToTrayOnStart {
            get {
                return ((bool)(this["IsHideWindowToTrayOnStart"]));
            }
            set {
                this["IsHideWindowToTrayOnStart"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsSendUsageData {
            get {
                return ((bool)(this["IsSendUsageData"]));
            }
            set {
                this["IsSendUsageData"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowBalloonTip {
            get {
                return ((bool)(this["ShowBalloonTip"]));
            }
            set {
                this["ShowBalloonTip"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool LearnWordsPeriodically {
            get {
                return ((bool)(this["LearnWordsPeriodically"]));
            }
            set {
                this["LearnWordsPeriodically"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public ushort ShowLearningFormIntervalMinutes {
            get {
                return ((ushort)(this["ShowLearningFormIntervalMinutes"]));
            }
            set {
                this["ShowLearningFormIntervalMinutes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public ushort TranslationsToLearnPerSessionCount {
            get {
                return ((ushort)(this["TranslationsToLearnPerSessionCount"]));
            }
            set {
                this["TranslationsToLearnPerSessionCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SynchronizeAutomatically {
            get {
                return ((bool)(this["SynchronizeAutomatically"]));
            }
            set {
                this["SynchronizeAutomatically"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int AutoSynchronizationIntervalMinutes {
            get {
                return ((int)(this["AutoSynchronizationIntervalMinutes"]));
            }
            set {
                this["AutoSynchronizationIntervalMinutes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("01/01/0001 00:00:00")]
        public global::System.DateTime LastSyncTime {
            get {
                return ((global::System.DateTime)(this["LastSyncTime"]));
            }
            set {
                this["LastSyncTime"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CheckForUpdates {
            get {
                return ((bool)(this["CheckForUpdates"]));
            }
            set {
                this["CheckForUpdates"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("24")]
        public int CheckForUpdatesIntervalInHours {
            get {
                return ((int)(this["CheckForUpdatesIntervalInHours"]));
            }
            set {
                this["CheckForUpdatesIntervalInHours"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseProxy {
            get {
                return ((bool)(this["UseProxy"]));
            }
            set {
                this["UseProxy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProxyAddress {
            get {
                return ((string)(this["ProxyAddress"]));
            }
            set {
                this["ProxyAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8080")]
        public int ProxyPort {
            get {
                return ((int)(this["ProxyPort"]));
            }
            set {
                this["ProxyPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProxyUserName {
            get {
                return ((string)(this["ProxyUserName"]));
            }
            set {
                this["ProxyUserName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProxyPassword {
            get {
                return ((string)(this["ProxyPassword"]));
            }
            set {
                this["ProxyPassword"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://dictionary-service.example/")]
        public string ApiEndpointBase {
            get {
                return ((string)(this["ApiEndpointBase"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://onedrive.live.com/download?resid=RESOURCE_ID&authkey=AUTH_KEY")]
        public string BackupUrlsFileLocation {
            get {
                return ((string)(this["BackupUrlsFileLocation"]));
            }
        }
    }
}
