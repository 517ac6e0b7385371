namespace NorlaNor.Windows.App
{
    using System;
    using System.Web;
    using System.Diagnostics;

    /// <summary>
    /// Wrapper on search engine.
    /// </summary>
    public class SearchEngineManager : ISearchEngineManager
    {
        /// <summary>
        /// Bing URL marks.
        /// </summary>
        public const string BingUrl = "http://www.bing.com/search?q={0}";

        /// <summary>
        /// Searches the query in bing.
        /// </summary>
        /// <param name="query">Text to search.</param>
        public void SearchInBing(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return;
            }

            // Encoding keeps spaces, & and # inside the q parameter; "a b&c" becomes "a+b%26c".
            string url = string.Format(BingUrl, HttpUtility.UrlEncode(query));
            Uri uri = new Uri(url);
            // Starting a URL goes through the shell, which opens the default browser.
            Process.Start(uri.AbsoluteUri);
        }
    }
}
