namespace NorlaNor.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading;
    using Newtonsoft.Json;
    using NorlaNor.Common;
    using NorlaNor.StandIns;
    using NorlaNor.Translation.MicrosoftTranslatorClient;
    using NorlaNor.Windows.App;
    using NorlaNor.Windows.App.Client;
    using Unity;
    using Xunit;

    /// <summary>The account, synchronization, update check and usage data through the client's own classes, against the NorlaNor cloud stand-in.</summary>
    [Collection("StandIns")]
    public class CloudTests
    {
        private readonly StandInsFixture standIns;
        private readonly IApiClient apiClient = ConfiguredUnityContainer.GetContainer().Resolve<IApiClient>();

        public CloudTests(StandInsFixture standIns)
        {
            this.standIns = standIns;
            ConfiguredUnityContainer.GetContainer().Resolve<IWebCookiesManager>().ClearCookies();
        }

        [Fact]
        public void LoggedInUserIsKnownUntilLogOff()
        {
            Assert.False(this.apiClient.IsAuthenticated());
            Assert.Throws<ApplicationException>(() => this.apiClient.Me());

            // The assertions after this rely on the client reading the cookie that LoginStep
            // stored.
            LoginStep.LogIn(this.standIns.Server.BaseAddress, "bob");

            Assert.True(this.apiClient.IsAuthenticated());
            Assert.Equal("bob", this.apiClient.Me().UserName);
            this.apiClient.LogOut();
            Assert.False(this.apiClient.IsAuthenticated());
        }

        [Fact]
        public void SynchronizationMovesNewAndLearnedEntriesBothWays()
        {
            var container = ConfiguredUnityContainer.GetContainer();
            var learningManager = container.Resolve<ILearningManager>();
            var synchronizationManager = container.Resolve<ISynchronizationManager>();
            var freshnessManager = container.Resolve<IFreshnessManager>();
            string user = "carol" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Two logins give two sessions for one user: the first container stands for the other
            // device, and the second login is the last to store its cookie for the client.
            CookieContainer otherDevice = LoginStep.LogIn(this.standIns.Server.BaseAddress, user);
            LoginStep.LogIn(this.standIns.Server.BaseAddress, user);
            learningManager.RemoveAll(false);
            learningManager.StoreEntryToLearn(new Language("en"), new Language("de"), "tree", "Baum");
            string tree = learningManager.ListNew().Single(t => t.OrTxt == "tree").Guid;
            var fromServer = new TranslationModel("water", "vann", "en", "no", DateTime.UtcNow, "server-" + user);
            // The other device uploads water first, so the server holds an entry the client lacks
            // before the client synchronizes.
            this.OtherDeviceSync(otherDevice, new List<TranslationModel> { fromServer }, new List<string>(), new List<string>());

            synchronizationManager.Synchronize();

            Assert.Contains(learningManager.GetTranslationToLearn(), t => t.Guid == fromServer.Guid && t.TrTxt == "vann");
            Assert.Empty(learningManager.ListNew());
            // The other device reports water as learned and as its only entry. Water is stored, so
            // it becomes learned. Tree is not among what this device has, so the answer's
            // NewTranslations holds tree.
            SynchronizationBatch server = this.OtherDeviceSync(otherDevice, new List<TranslationModel>(), new List<string> { fromServer.Guid }, new List<string> { fromServer.Guid });
            Assert.Contains(server.NewTranslations, t => t.Guid == tree);

            learningManager.MarkAsLearned(new List<string> { tree }, false);
            synchronizationManager.Synchronize();

            Assert.DoesNotContain(learningManager.GetTranslationToLearn(), t => t.Guid == fromServer.Guid);
            // Both guids are now learned, so NewTranslations is empty. Of the other device's
            // AllTranslations, only tree is listed, so the learned list comes back as exactly
            // [tree].
            server = this.OtherDeviceSync(otherDevice, new List<TranslationModel>(), new List<string>(), new List<string> { tree });
            Assert.Equal(new[] { tree }, server.TranslationsMarkedAsLearned);

            // once nothing is new on either side, the client keeps the server's freshness stamp
            synchronizationManager.Synchronize();
            Assert.Equal(this.apiClient.GetServerFreshness(), freshnessManager.GetFreshness());
        }

        [Fact]
        public void SynchronizationAskedForWhileOneRunsIsSkipped()
        {
            var container = ConfiguredUnityContainer.GetContainer();
            // The client stack is built by hand around HeldRequests, so only this test's requests
            // pass through the hold.
            var requests = new HeldRequests(container.Resolve<IWebRequestManager>());
            var apiClient = new ApiClient(container.Resolve<ILocalFilesManager>(), container.Resolve<IFormsManager>(), requests, container.Resolve<IWebCookiesManager>());
            var synchronizationManager = new SynchronizationManager(apiClient, container.Resolve<ILearningManager>(), container.Resolve<INotificationManager>(), container.Resolve<IFreshnessManager>());
            // From here on, each GetWebResponse increments Count and blocks until Release is set.
            requests.Release.Reset();
            var first = new Thread(synchronizationManager.Synchronize);
            first.Start();
            // Waits up to 100 × 100 ms = 10 s for the first sync to reach its first request and
            // block there.
            for (int i = 0; i < 100 && requests.Count == 0; i++)
            {
                Thread.Sleep(100);
            }

            try
            {
                var second = new Thread(synchronizationManager.Synchronize);
                second.Start();

                // The second Synchronize must return within 5 s without a request of its own;
                // Count stays at 1, the first thread's blocked call.
                Assert.True(second.Join(5000));
                Assert.Equal(1, requests.Count);
            }
            finally
            {
                // Set in finally, so the first thread gets out of its wait even when an assertion
                // fails.
                requests.Release.Set();
                first.Join(5000);
            }
        }

        [Fact]
        public void UpdateIsFoundThroughTheApiAndTheBackupSource()
        {
            var backupSource = ConfiguredUnityContainer.GetContainer().Resolve<IBackupSourceUpdateManager>();

            ClientAppVersion fromApi = this.apiClient.FindUpdates(new Version(1, 0, 0, 0), ClientAppType.Windows);
            ClientAppVersion fromBackup = backupSource.FindUpdates(new Version(1, 0, 0, 0), ClientAppType.Windows);

            Assert.Equal("2.1.0.0", fromApi.Version);
            Assert.Equal(this.standIns.Server.BaseAddress + "download/NorlaNor-Windows-2.1.0.0.msi", fromApi.DownloadUrl);
            Assert.Equal(fromApi.ToString(), fromBackup.ToString());
            Assert.Equal(ClientAppType.Android, backupSource.FindUpdates(new Version(1, 0), ClientAppType.Android).ClientAppType);
            Assert.Null(this.apiClient.FindUpdates(new Version(2, 1, 0, 0), ClientAppType.Windows));
            Assert.Null(backupSource.FindUpdates(new Version(9, 0), ClientAppType.Windows));
        }

        [Fact]
        public void BackupSourceWithoutItsMarkerIsRefused()
        {
            var backupSource = new BackupSourceUpdateManager(new FixedAnswer("http://127.0.0.1:5095/backup/versions.xml\r\n"));

            var error = Assert.Throws<AggregateException>(() => backupSource.FindUpdates(new Version(1, 0), ClientAppType.Windows));
            Assert.Contains("marker", error.Message);
        }

        [Fact]
        public void UsageDataReachesTheCloud()
        {
            string clientGuid = Guid.NewGuid().ToString();

            ConfiguredUnityContainer.GetContainer().Resolve<ICloudConnector>().SendUsageData("1.2.3.4", clientGuid);

            ClientInfo received = null;
            // Polls ReceivedClientInfos up to 100 times, 100 ms apart, so the ping has up to 10 s
            // to arrive.
            for (int i = 0; i < 100 && received == null; i++)
            {
                Thread.Sleep(100);
                received = this.standIns.Server.Cloud.ReceivedClientInfos.FirstOrDefault(c => c.ClientGuid == clientGuid);
            }

            Assert.NotNull(received);
            Assert.Equal("1.2.3.4", received.ApplicationVersion);
        }

        /// <summary>Another device of the same user synchronizing with the cloud.</summary>
        private SynchronizationBatch OtherDeviceSync(CookieContainer cookies, List<TranslationModel> added, List<string> learned, List<string> all)
        {
            var request = (HttpWebRequest)WebRequest.Create(this.standIns.Server.BaseAddress + "Api/OneStepSync");
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.CookieContainer = cookies;
            byte[] body = Encoding.UTF8.GetBytes("data=" + Uri.EscapeDataString(JsonConvert.SerializeObject(new SynchronizationBatch(added, learned, all))));
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }

            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return JsonConvert.DeserializeObject<ApiCallResult<SynchronizationBatch>>(reader.ReadToEnd()).ReturnData;
            }
        }

        /// <summary>Web requests that wait while Release is reset, counting those made meanwhile.</summary>
        private class HeldRequests : IWebRequestManager
        {
            private readonly IWebRequestManager requests;

            public HeldRequests(IWebRequestManager requests)
            {
                this.requests = requests;
            }

            /// <summary>
            /// Starts set, so requests pass straight through until a test calls Reset.
            /// </summary>
            public ManualResetEventSlim Release { get; } = new ManualResetEventSlim(true);

            public int Count { get; private set; }

            public WebRequestResult GetWebResponse(Uri uri, string postData)
            {
                // Only requests made while Release is reset are counted and held.
                if (!this.Release.IsSet)
                {
                    this.Count++;
                    this.Release.Wait();
                }

                return this.requests.GetWebResponse(uri, postData);
            }

            public string DownloadFile(Uri uri)
            {
                return this.requests.DownloadFile(uri);
            }
        }

        private class FixedAnswer : IWebRequestManager
        {
            private readonly string answer;

            public FixedAnswer(string answer)
            {
                this.answer = answer;
            }

            public WebRequestResult GetWebResponse(Uri uri, string postData)
            {
                // Every URI and post body gets the same 200 answer, and DownloadFile returns the
                // same text.
                return new WebRequestResult(HttpStatusCode.OK, this.answer);
            }

            public string DownloadFile(Uri uri)
            {
                return this.answer;
            }
        }
    }
}
