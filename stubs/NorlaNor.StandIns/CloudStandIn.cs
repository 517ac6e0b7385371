// Stand-in for the NorlaNor cloud that the client's ApiClient calls: a login page that signs in any user name
// (a plain sign-in stand-in, no passwords), the Api endpoints with the JSON that Newtonsoft gives the NorlaNor.Common
// models, a learning list and freshness stamp kept per user for synchronization, and the backup update source.
namespace NorlaNor.StandIns
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Xml.Linq;
    using Newtonsoft.Json;
    using NorlaNor.Common;

    public class CloudStandIn : IStandInService
    {
        public const string SessionCookie = ".ASPXAUTH";

        private readonly string versionsPath;
        private readonly ConcurrentDictionary<string, string> sessions = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, UserStore> stores = new ConcurrentDictionary<string, UserStore>();
        private readonly ConcurrentQueue<ClientInfo> clientInfos = new ConcurrentQueue<ClientInfo>();

        public CloudStandIn(string versionsPath)
        {
            this.versionsPath = versionsPath;
        }

        /// <summary>What the clients sent to Api/ClientInfoPing, oldest first.</summary>
        public IEnumerable<ClientInfo> ReceivedClientInfos
        {
            get { return this.clientInfos.ToArray(); }
        }

        public bool TryHandle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            string user = this.SignedInUser(context.Request);
            switch (path)
            {
                case "":
                    StandInServer.Respond(context, 200, "text/html", "<html><body><h1>NorlaNor</h1><p>The NorlaNor cloud stand-in.</p></body></html>");
                    break;
                case "/account/minilogin":
                    this.Login(context);
                    break;
                case "/account/register":
                    StandInServer.Respond(context, 200, "text/html", "<html><body><h1>Sign up</h1><p>Any user name signs in here; no account is needed.</p></body></html>");
                    break;
                case "/api/isloggedinjson":
                    Json(context, Ok(new LoginStatus(user != null)));
                    break;
                case "/api/isloggedin":
                    StandInServer.Respond(context, 200, "text/html", user != null ? "<html><body>Logged in as " + user + ".</body></html>" : "<html><body>Not logged in.</body></html>");
                    break;
                case "/api/logoff":
                    string session;
                    if (this.TryGetSession(context.Request, out session))
                    {
                        this.sessions.TryRemove(session, out user);
                    }

                    Json(context, Ok(new NullReturnData()));
                    break;
                case "/api/clientinfoping":
                    var clientInfo = JsonConvert.DeserializeObject<ClientInfo>(Form(context.Request)["data"]);
                    this.clientInfos.Enqueue(clientInfo);
                    Console.WriteLine("Usage data received: client {0}, version {1}, {2}", clientInfo.ClientGuid, clientInfo.ApplicationVersion, clientInfo.OsVersion);
                    Json(context, Ok(new NullReturnData()));
                    break;
                case "/api/findupdates":
                    var form = Form(context.Request);
                    Json(context, Ok(this.FindUpdate((ClientAppType)Enum.Parse(typeof(ClientAppType), form["clientAppType"]), new Version(form["clientVersion"]), context)));
                    break;
                case "/api/me":
                case "/api/serverfreshness":
                case "/api/onestepsync":
                    if (user == null)
                    {
                        Json(context, new ApiCallResult<NullReturnData>(ApiCallStatus.Error, "Not authenticated", true));
                    }
                    else
                    {
                        this.AnswerUser(context, path, user);
                    }

                    break;
                case "/backup/update_urls":
                    StandInServer.Respond(context, 200, "text/plain", "#update_urls\r\n" + BaseAddress(context) + "backup/versions.xml\r\n");
                    break;
                case "/backup/versions.xml":
                    StandInServer.Respond(context, 200, "text/xml", this.Versions(context).ToString());
                    break;
                default:
                    return false;
            }

            return true;
        }

        private void AnswerUser(HttpListenerContext context, string path, string user)
        {
            UserStore store = this.stores.GetOrAdd(user, name => new UserStore());
            lock (store)
            {
                if (path == "/api/me")
                {
                    Json(context, Ok(new UserModel(store.Id, user, user + "@norlanor.example")));
                }
                else if (path == "/api/serverfreshness")
                {
                    Json(context, Ok(new Numeric(store.Freshness)));
                }
                else
                {
                    var batch = JsonConvert.DeserializeObject<SynchronizationBatch>(Form(context.Request)["data"]);
                    Json(context, Ok(store.Synchronize(batch)));
                }
            }
        }

        #region Login

        private void Login(HttpListenerContext context)
        {
            string returnUrl = context.Request.QueryString["ReturnUrl"] ?? "/";
            if (context.Request.HttpMethod != "POST")
            {
                StandInServer.Respond(context, 200, "text/html", string.Format(
                    "<html><body><h1>Log in to NorlaNor</h1><form method=\"post\" action=\"{0}\">"
                    + "<label>User name <input name=\"UserName\" /></label> <input type=\"submit\" value=\"Log in\" /></form></body></html>",
                    WebUtility.HtmlEncode(context.Request.Url.PathAndQuery)));
                return;
            }

            string userName;
            if (!Form(context.Request).TryGetValue("UserName", out userName) || userName.Trim().Length == 0)
            {
                StandInServer.Respond(context, 400, "text/html", "<html><body>A user name is required.</body></html>");
                return;
            }

            string session = Guid.NewGuid().ToString("N");
            this.sessions[session] = userName.Trim();
            context.Response.AppendHeader("Set-Cookie", SessionCookie + "=" + session + "; path=/; HttpOnly");
            context.Response.Redirect(returnUrl.StartsWith("/") ? BaseAddress(context) + returnUrl.Substring(1) : BaseAddress(context));
            context.Response.Close();
        }

        private bool TryGetSession(HttpListenerRequest request, out string session)
        {
            Cookie cookie = request.Cookies[SessionCookie];
            session = cookie == null ? null : cookie.Value;
            return session != null && this.sessions.ContainsKey(session);
        }

        private string SignedInUser(HttpListenerRequest request)
        {
            string session;
            string user;
            return this.TryGetSession(request, out session) && this.sessions.TryGetValue(session, out user) ? user : null;
        }

        #endregion

        #region Updates

        private XElement Versions(HttpListenerContext context)
        {
            return XElement.Parse(File.ReadAllText(this.versionsPath).Replace("{base}", BaseAddress(context)));
        }

        /// <summary>The newest version for the client type above the client's, or null.</summary>
        private ClientAppVersion FindUpdate(ClientAppType clientAppType, Version clientVersion, HttpListenerContext context)
        {
            return this.Versions(context).Elements("ClientTypes").Select(e => e.Element("ClientType"))
                .Where(e => (string)e.Attribute("type") == clientAppType.ToString() && new Version((string)e.Element("Version")) > clientVersion)
                .OrderByDescending(e => new Version((string)e.Element("Version")))
                .Select(e => new ClientAppVersion((string)e.Element("Version"), (string)e.Element("DownloadUrl"), (string)e.Element("ChangeList"),
                    DateTime.Parse((string)e.Element("WhenPublished")), clientAppType))
                .FirstOrDefault();
        }

        #endregion

        private static ApiCallResult<T> Ok<T>(T returnData) where T : IApiReturnData
        {
            return new ApiCallResult<T>(ApiCallStatus.Ok, null, false, returnData);
        }

        private static void Json<T>(HttpListenerContext context, ApiCallResult<T> result) where T : IApiReturnData
        {
            StandInServer.Respond(context, 200, "application/json", JsonConvert.SerializeObject(result));
        }

        private static Dictionary<string, string> Form(HttpListenerRequest request)
        {
            return StandInServer.ReadBody(request).Split('&').Where(pair => pair.Length > 0)
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1].Replace('+', ' ')) : string.Empty);
        }

        private static string BaseAddress(HttpListenerContext context)
        {
            return "http://" + context.Request.Url.Authority + "/";
        }

        /// <summary>A user's learning list on the server: entries by guid, learned or not, and the freshness stamp.</summary>
        private class UserStore
        {
            public readonly string Id = Guid.NewGuid().ToString();
            private readonly Dictionary<string, TranslationModel> translations = new Dictionary<string, TranslationModel>();
            private readonly HashSet<string> learned = new HashSet<string>();

            public long Freshness { get; private set; }

            /// <summary>
            /// Takes the client's new and learned entries; answers with the entries the client does not have and the
            /// learned ones among those it has. The freshness stamp moves when anything changed.
            /// </summary>
            public SynchronizationBatch Synchronize(SynchronizationBatch client)
            {
                bool changed = false;
                foreach (TranslationModel translation in client.NewTranslations ?? new List<TranslationModel>())
                {
                    if (!this.translations.ContainsKey(translation.Guid))
                    {
                        this.translations[translation.Guid] = translation;
                        changed = true;
                    }
                }

                foreach (string guid in client.TranslationsMarkedAsLearned ?? new List<string>())
                {
                    if (this.translations.ContainsKey(guid) && this.learned.Add(guid))
                    {
                        changed = true;
                    }
                }

                var clientHas = new HashSet<string>((client.AllTranslations ?? new List<string>())
                    .Concat((client.NewTranslations ?? new List<TranslationModel>()).Select(t => t.Guid))
                    .Concat(client.TranslationsMarkedAsLearned ?? new List<string>()));
                if (changed)
                {
                    this.Freshness = Math.Max(this.Freshness + 1, FreshnessGenerator.Generate());
                }

                return new SynchronizationBatch(
                    this.translations.Values.Where(t => !this.learned.Contains(t.Guid) && !clientHas.Contains(t.Guid)).ToList(),
                    (client.AllTranslations ?? new List<string>()).Where(this.learned.Contains).ToList(),
                    this.translations.Keys.Where(guid => !this.learned.Contains(guid)).ToList());
            }
        }
    }
}
