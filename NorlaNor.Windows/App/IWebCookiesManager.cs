using System.Net;

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Keeps the web site cookies between sessions.
    /// </summary>
    public interface IWebCookiesManager
    {
        string CookiesFileLocation { get; }

        void StoreCookiesToDisk(CookieContainer cookies);

        CookieContainer RestoreCookiesFromDisk();

        void ClearCookies();
    }
}
