/*
 * Reads the cookies WinINet holds for a URL and turns them into a CookieContainer that .NET web
 * requests can use.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace NorlaNor.Windows.App.Helpers
{
    public class InternetCookiesHelper
    {
        private const int InternetCookieHttponly = 0x00002000;

        [DllImport("wininet.dll", SetLastError = true)]
        public static extern bool InternetGetCookieEx(string url, string cookieName, StringBuilder cookieData,
            ref int size, Int32 dwFlags, IntPtr lpReserved);

        public static CookieContainer GetUriCookieContainer(Uri uri)
        {
            CookieContainer cookies = null;
            // Starts with a 131072-character buffer (8192 * 16). When the first call fails, the
            // API reports the size it needs through datasize, and the retry uses that size.
            int datasize = 8192 * 16;
            StringBuilder cookieData = new StringBuilder(datasize);
            if (!InternetGetCookieEx(uri.ToString(), null, cookieData, ref datasize, InternetCookieHttponly, IntPtr.Zero))
            {
                if (datasize < 0)
                {
                    return null;
                }

                cookieData = new StringBuilder(datasize);
                if (!InternetGetCookieEx(uri.ToString(), null, cookieData, ref datasize, InternetCookieHttponly, IntPtr.Zero))
                {
                    return null;
                }
            }

            // Null is returned when no cookie text comes back. Semicolons become commas because
            // SetCookies expects a comma-separated cookie list; for example, "a=1; b=2" becomes
            // "a=1, b=2".
            if (cookieData.Length > 0)
            {
                cookies = new CookieContainer();
                cookies.SetCookies(uri, cookieData.ToString().Replace(';', ','));
            }

            return cookies;
        }
    }
}
