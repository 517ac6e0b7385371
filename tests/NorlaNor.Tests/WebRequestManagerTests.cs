/*
 * Tests the web request manager taken from the app's container against a local HttpListener:
 * stored cookies go out with a GET, form data goes out as a POST, and an error status comes back
 * with its body. Each test starts the manager's call on a pool task, then answers exactly one
 * request on the test thread and records it in seenRequest for comparison. Cookies are cleared
 * before and after each test, so none carry over into the next.
 */
namespace NorlaNor.Tests
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using NorlaNor.Windows.App;
    using Unity;
    using Xunit;

    /// <summary>
    /// Joining this collection makes the shared fixture finish its setup before this class resolves
    /// anything from the container.
    /// </summary>
    [Collection("StandIns")]
    public class WebRequestManagerTests : IDisposable
    {
        private const string Prefix = "http://127.0.0.1:5096/";

        private readonly HttpListener listener = new HttpListener();
        private readonly IWebRequestManager webRequestManager = ConfiguredUnityContainer.GetContainer().Resolve<IWebRequestManager>();
        private readonly IWebCookiesManager webCookiesManager = ConfiguredUnityContainer.GetContainer().Resolve<IWebCookiesManager>();
        private string seenRequest;

        public WebRequestManagerTests()
        {
            this.listener.Prefixes.Add(Prefix);
            this.listener.Start();
            this.webCookiesManager.ClearCookies();
        }

        public void Dispose()
        {
            this.webCookiesManager.ClearCookies();
            this.listener.Close();
        }

        [Fact]
        public void GetSendsTheStoredCookies()
        {
            var cookies = new CookieContainer();
            cookies.Add(new Uri(Prefix), new Cookie("session", "abc123"));
            this.webCookiesManager.StoreCookiesToDisk(cookies);

            WebRequestResult result = this.Call("ok/page", string.Empty);

            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            Assert.Equal("answer", result.Response);
            // The trailing space is the slot for the empty request body in the "{0} {1} {2} {3}"
            // format.
            Assert.Equal("GET /ok/page session=abc123 ", this.seenRequest);
        }

        [Fact]
        public void PostSendsTheFormData()
        {
            WebRequestResult result = this.Call("ok/form", "data=%7B%22a%22%3A1%7D&x=2");

            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            // The double space is the slot for the Cookie header, which is null here because no
            // cookies were stored.
            Assert.Equal("POST /ok/form  data=%7B%22a%22%3A1%7D&x=2", this.seenRequest);
        }

        [Fact]
        public void ErrorStatusComesBackWithItsBody()
        {
            WebRequestResult result = this.Call("forbidden", string.Empty);

            Assert.Equal(HttpStatusCode.Forbidden, result.StatusCode);
            Assert.Equal("answer", result.Response);
            // GetWebResponse returns the 403 as a result, but DownloadFile is expected to throw
            // WebException for the same answer.
            Task<string> download = Task.Run(() => this.webRequestManager.DownloadFile(new Uri(Prefix + "forbidden")));
            this.Answer(download);
            Assert.Throws<WebException>(() => download.GetAwaiter().GetResult());
        }

        private WebRequestResult Call(string path, string postData)
        {
            // The call runs on another task because it blocks until Answer, on this thread,
            // replies to its request.
            Task<WebRequestResult> call = Task.Run(() => this.webRequestManager.GetWebResponse(new Uri(Prefix + path), postData));
            this.Answer(call);
            return call.GetAwaiter().GetResult();
        }

        /// <summary>Answers one request: 403 for /forbidden, else 200; both with the body "answer".</summary>
        private void Answer(Task call)
        {
            Task<HttpListenerContext> request = this.listener.GetContextAsync();
            // If the call ends first, its own exception is rethrown; if it ended without one, the
            // request it should have made is reported missing.
            if (Task.WaitAny(request, call) != 0)
            {
                call.GetAwaiter().GetResult();
                throw new InvalidOperationException("The call ended without a request.");
            }

            HttpListenerContext context = request.Result;
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            this.seenRequest = string.Format("{0} {1} {2} {3}", context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Headers["Cookie"], body);
            context.Response.StatusCode = context.Request.Url.AbsolutePath == "/forbidden" ? 403 : 200;
            byte[] answer = Encoding.UTF8.GetBytes("answer");
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }
    }
}
