namespace NorlaNor.Translation.MicrosoftTranslatorClient.Properties
{
    using System.Configuration;

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting()]
        [DefaultSettingValue("1000")]
        public int MaxTextLengthToTranslate
        {
            get { return (int)this["MaxTextLengthToTranslate"]; }
        }

        [ApplicationScopedSetting()]
        [DefaultSettingValue("https://datamarket.accesscontrol.windows.net/v2/OAuth2-13")]
        public string AccessTokenServiceUrl
        {
            get { return (string)this["AccessTokenServiceUrl"]; }
        }
    }
}
