/*
 * Wraps the server's HTTP API. Each call builds a URI under ApiEndpoint, sends it through the
 * injected web request manager with either empty post data or form-encoded fields, and turns the
 * JSON reply into a typed result via AssertVerifyResultOk. That helper throws unless both the HTTP
 * status and the API's own status are OK. Connect checks the login state and opens the login form
 * only when not logged in. LogOut clears cookies before calling the log-off endpoint. The user,
 * update, freshness and sync calls share the same request-and-verify path, while the usage ping
 * ignores its reply.
 */
#region

using System;
using System.Net;
using NorlaNor.Common;
using NorlaNor.Windows.UI.Forms;
using Newtonsoft.Json;
using System.Web;

#endregion

namespace NorlaNor.Windows.App.Client
{
    public class ApiClient : IApiClient
    {
        protected static readonly string ApiEndpointBase = Properties.Settings.Default.ApiEndpointBase;

        protected static readonly string ApiEndpoint = ApiEndpointBase + "Api/";

        /// <summary>
        /// The return URL is already percent-encoded ("%2F" is "/"), so after login the page
        /// returns to /Api/IsLoggedIn.
        /// </summary>
        protected static readonly string LoginFormLocation = "Account/MiniLogin?ReturnUrl=%2FApi%2FIsLoggedIn";

        protected static readonly string LogoutEndpoint = "LogOff";

        protected readonly ILocalFilesManager LocalFilesManager;

        protected readonly IFormsManager FormsManager;

        protected readonly IWebRequestManager WebRequestManager;

        protected readonly IWebCookiesManager WebCookiesManager;

        public ApiClient(ILocalFilesManager localFilesManager, IFormsManager formsManager, IWebRequestManager webRequestManager, IWebCookiesManager webCookiesManager)
        {
            LocalFilesManager = localFilesManager;
            this.WebRequestManager = webRequestManager;
            this.WebCookiesManager = webCookiesManager;
            this.FormsManager = formsManager;
        }

        public Uri WebSiteUrl
        {
            get
            {
                return new Uri(ApiEndpointBase);
            }
        }

        public Uri SignUpUrl
        {
            get
            {
                return new Uri(ApiEndpointBase + "Account/Register");
            }
        }

        public string ClientVersion
        {
            get
            {
                return "1";
            }
        }

        public bool IsAuthenticated()
        {
            var uri = new Uri(ApiEndpoint + "IsLoggedInJson");
            WebRequestResult webResult = WebRequestManager.GetWebResponse(uri, "");
            // A server or status failure throws ApplicationException rather than returning false,
            // so callers of Connect see errors as exceptions.
            ApiCallResult<LoginStatus> result = AssertVerifyResultOk<LoginStatus>(webResult);
            return result.ReturnData.IsLoggedIn;
        }

        public void Connect()
        {
            if (IsAuthenticated()) return;

            // The form is shown only when IsAuthenticated reported false; Connect returns after
            // Login without checking the state again.
            IAuthenticationForm loginForm = FormsManager.GetAuthenticationForm();
            var formlocation = new Uri(ApiEndpointBase + LoginFormLocation);
            loginForm.Login(formlocation, WebCookiesManager);
        }


        public void LogOut()
        {
            // Local cookies are cleared first, so the local session is gone even if the server
            // call below throws.
            WebCookiesManager.ClearCookies();
            var uri = new Uri(ApiEndpoint + LogoutEndpoint);
            WebRequestResult webResult = WebRequestManager.GetWebResponse(uri, "");
            // NullReturnData carries no payload, so only the status is checked.
            AssertVerifyResultOk<NullReturnData>(webResult);
        }

        public UserModel Me()
        {
            var uri = new Uri(ApiEndpoint + "Me");
            WebRequestResult webResult = WebRequestManager.GetWebResponse(uri, "");
            ApiCallResult<UserModel> result = AssertVerifyResultOk<UserModel>(webResult);
            return result.ReturnData;
        }

        public void SendUsageInfo(ClientInfo clientInfo)
        {
            if (clientInfo == null) throw new ArgumentNullException("clientInfo");
            var clientInfoJson = JsonConvert.SerializeObject(clientInfo);

            // The JSON is URL-encoded into a single form field named data, so characters such as
            // '&' and '=' inside the JSON do not split the post body.
            string postData = "data=" + HttpUtility.UrlEncode(clientInfoJson);
            var endpoint = new Uri(ApiEndpoint + "ClientInfoPing");
            // The reply is not inspected, so a rejected ping is reported only if GetWebResponse
            // itself throws.
            WebRequestManager.GetWebResponse(endpoint, postData);
        }

        public ClientAppVersion FindUpdates(Version currentVersion, ClientAppType clientAppType)
        {
            if (currentVersion == null) throw new ArgumentNullException("currentVersion");
            var postData = "clientAppType=" + clientAppType;
            postData += "&clientVersion=" + currentVersion;
            var endpoint = new Uri(ApiEndpoint + "FindUpdates");
            WebRequestResult webResult = WebRequestManager.GetWebResponse(endpoint, postData);
            ApiCallResult<ClientAppVersion> result = AssertVerifyResultOk<ClientAppVersion>(webResult);
            return result.ReturnData;
        }

        public long GetServerFreshness()
        {
            var endpoint = new Uri(ApiEndpoint + "ServerFreshness");
            WebRequestResult webResult = WebRequestManager.GetWebResponse(endpoint, "");
            ApiCallResult<Numeric> result = AssertVerifyResultOk<Numeric>(webResult);
            return result.ReturnData.Value;
        }

        public SynchronizationBatch OneStepSync(SynchronizationBatch clientToServerBatch)
        {
            if (clientToServerBatch == null) throw new ArgumentNullException("clientToServerBatch");


            var serverBatchJson = JsonConvert.SerializeObject(clientToServerBatch);
            // Uses the same single-field encoding as the usage ping; the server's reply batch is
            // returned to the caller.
            string postData = "data=" + HttpUtility.UrlEncode(serverBatchJson);
            var endpoint = new Uri(ApiEndpoint + "OneStepSync");
            WebRequestResult webResult = WebRequestManager.GetWebResponse(endpoint, postData);
            ApiCallResult<SynchronizationBatch> result = AssertVerifyResultOk<SynchronizationBatch>(webResult);
            return result.ReturnData;
        }


        private static ApiCallResult<T> AssertVerifyResultOk<T>(WebRequestResult webResult)
            where T : IApiReturnData
        {
            // Deserialization runs before the status check, so a body that is not valid JSON
            // throws from the JSON library instead of the ApplicationException below.
            var result = JsonConvert.DeserializeObject<ApiCallResult<T>>(webResult.Response);
            // Both conditions must hold: an HTTP 200 carrying an API status other than Ok still
            // throws.
            if (webResult.StatusCode != HttpStatusCode.OK || result.Status != ApiCallStatus.Ok)
            {
                throw new ApplicationException(
                    String.Format("Can't push translations to server. Status={0}; Message from server: {1}",
                        webResult.StatusCode, result));
            }
            return result;
        }
    }
}
