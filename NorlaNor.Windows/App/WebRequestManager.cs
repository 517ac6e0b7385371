/*
 * Sends GET or form POST requests with the cookies saved on disk and the proxy from the provider,
 * and returns the status and body even for HTTP error statuses. DownloadFile reuses GetWebResponse
 * with empty post data, so it always sends GET, and it turns any status other than OK into an
 * exception.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NLog;

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Sends web requests with the stored cookies through the configured proxy.
    /// </summary>
    public class WebRequestManager : IWebRequestManager
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        protected readonly IWebCookiesManager WebCookiesManager;

        protected readonly IProxyProvider ProxyProvider;

        public WebRequestManager(IWebCookiesManager webCookiesManager, IProxyProvider proxyProvider)
        {
            this.WebCookiesManager = webCookiesManager;
            this.ProxyProvider = proxyProvider;
        }

        /// <summary>
        /// Sends GET request when there is no post data, otherwise posts the data as a form.
        /// </summary>
        /// <param name="uri">Request address.</param>
        /// <param name="postData">Url-encoded form data or empty string.</param>
        /// <returns>Status code and body of the response, also for an error status.</returns>
        public WebRequestResult GetWebResponse(Uri uri, string postData)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            // Cookies come from disk only when the cookie file exists; otherwise the request
            // starts with an empty container.
            request.CookieContainer = File.Exists(this.WebCookiesManager.CookiesFileLocation)
                ? this.WebCookiesManager.RestoreCookiesFromDisk()
                : new CookieContainer();
            // A null proxy from the provider leaves the request with no proxy, so it connects
            // directly.
            request.Proxy = this.ProxyProvider.GetProxy();

            // A null or empty postData selects GET; any other value, even whitespace, is posted.
            if (string.IsNullOrEmpty(postData))
            {
                request.Method = "GET";
            }
            else
            {
                byte[] data = Encoding.UTF8.GetBytes(postData);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // This is the UTF-8 byte count, which exceeds the character count for non-ASCII
                // text, and it must be set before the stream is opened.
                request.ContentLength = data.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(data, 0, data.Length);
                }
            }

            this.logger.Debug("{0} {1}", request.Method, uri);
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return ReadResult(response);
                }
            }
            catch (WebException e)
            {
                // A response exists when the server answered with an error status such as 404; it
                // is then read and returned like a success.
                var response = e.Response as HttpWebResponse;
                if (response == null)
                {
                    // No response means no answer arrived, as with a failed name lookup or a
                    // timeout, so the exception goes to the caller.
                    throw;
                }

                using (response)
                {
                    return ReadResult(response);
                }
            }
        }

        /// <summary>
        /// Downloads the text at the given address.
        /// </summary>
        public string DownloadFile(Uri uri)
        {
            WebRequestResult result = this.GetWebResponse(uri, string.Empty);
            if (result.StatusCode != HttpStatusCode.OK)
            {
                throw new WebException(string.Format("Download of {0} failed with status {1}.", uri, result.StatusCode));
            }

            return result.Response;
        }

        private static WebRequestResult ReadResult(HttpWebResponse response)
        {
            // The body is read as UTF-8 whatever charset the response declares.
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return new WebRequestResult(response.StatusCode, reader.ReadToEnd());
            }
        }
    }
}
