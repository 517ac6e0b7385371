using System.Net;

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// The status code and the body of a web response.
    /// </summary>
    public class WebRequestResult
    {
        /// <summary>
        /// Fixed after construction. Response holds the body also when the status is an error.
        /// </summary>
        public WebRequestResult(HttpStatusCode statusCode, string response)
        {
            this.StatusCode = statusCode;
            this.Response = response;
        }

        public HttpStatusCode StatusCode { get; private set; }

        public string Response { get; private set; }
    }
}
