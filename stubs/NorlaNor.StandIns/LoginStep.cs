// A step of the stand-ins, not of the client: logs in to the NorlaNor cloud stand-in over HTTP and stores the
// session cookie it gets through the client's WebCookiesManager, as the client's login form would.
namespace NorlaNor.StandIns
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using NorlaNor.Windows.App;

    public static class LoginStep
    {
        public static CookieContainer LogIn(string baseAddress, string userName)
        {
            var cookies = new CookieContainer();
            var request = (HttpWebRequest)WebRequest.Create(baseAddress + "Account/MiniLogin?ReturnUrl=%2FApi%2FIsLoggedIn");
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = cookies;
            byte[] form = Encoding.UTF8.GetBytes("UserName=" + Uri.EscapeDataString(userName));
            using (Stream body = request.GetRequestStream())
            {
                body.Write(form, 0, form.Length);
            }

            using (var response = (HttpWebResponse)request.GetResponse())
            {
                Console.WriteLine("Logged in as {0}: {1} {2}", userName, (int)response.StatusCode, response.ResponseUri);
            }

            new WebCookiesManager(new LocalFilesManager()).StoreCookiesToDisk(cookies);
            return cookies;
        }
    }
}
