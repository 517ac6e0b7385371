using System.Net;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NorlaNor.Windows.Properties;

namespace NorlaNor.Windows.App.Helpers
{
    /// <summary>
    /// Gives the proxy from the application settings; null when no proxy is to be used.
    /// </summary>
    public class ProxyProvider : IProxyProvider
    {
        protected readonly Settings AppSettings = Settings.Default;

        public IWebProxy GetProxy()
        {
            // A proxy is used only when UseProxy is on and the address is not blank; otherwise
            // null is returned.
            if (!this.AppSettings.UseProxy || string.IsNullOrWhiteSpace(this.AppSettings.ProxyAddress))
            {
                return null;
            }

            var proxy = new WebProxy(this.AppSettings.ProxyAddress, this.AppSettings.ProxyPort);
            // Credentials are attached only when a user name is set, so a blank user name leaves
            // the proxy without credentials.
            if (!string.IsNullOrWhiteSpace(this.AppSettings.ProxyUserName))
            {
                // the password setting is kept encrypted
                proxy.Credentials = new NetworkCredential(this.AppSettings.ProxyUserName, this.AppSettings.ProxyPassword.DecryptString());
            }

            return proxy;
        }
    }
}
