using System;

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Sends web requests with the stored cookies and the configured proxy.
    /// </summary>
    public interface IWebRequestManager
    {
        WebRequestResult GetWebResponse(Uri uri, string postData);

        string DownloadFile(Uri uri);
    }
}
