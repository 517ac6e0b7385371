namespace NorlaNor.Tests
{
    using System;
    using NorlaNor.StandIns;
    using NorlaNor.Translation.MicrosoftTranslatorClient;
    using NorlaNor.Windows.App;
    using Unity;
    using Xunit;
    using ClientSettings = NorlaNor.Windows.Properties.Settings;
    using TranslatorSettings = NorlaNor.Translation.MicrosoftTranslatorClient.Properties.Settings;

    /// <summary>
    /// Starts the stand-in servers on the port that the tests' app.config names, and makes the translator clients
    /// and the first database query before anything else runs: once System.Web is loaded (EF6 and the client load
    /// it), Mono reads nothing more from the tests' app.config, neither WCF endpoints nor ADO.NET providers.
    /// </summary>
    public class StandInsFixture : IDisposable
    {
        public const int Port = 5095;
        public const string UnreachableTokenServiceUrl = "http://127.0.0.1:1/v2/OAuth2-13";

        private readonly StandInServer server = new StandInServer(Port, AppDomain.CurrentDomain.BaseDirectory);

        public StandInsFixture()
        {
            this.server.Start();
            // Each client is built right after its token address is set, so these
            // setting-and-construct pairs must stay in this order.
            TranslatorSettings.Default["AccessTokenServiceUrl"] = UnreachableTokenServiceUrl;
            this.UnreachableClient = new MicrosoftTranslatorClient(null);

            // Mono reads application settings from the runner's own config, not the tests' app.config.
            TranslatorSettings.Default["AccessTokenServiceUrl"] = this.server.BaseAddress + "v2/OAuth2-13";
            this.Client = new MicrosoftTranslatorClient(null);

            // The client's own translator client, and its NorlaNor cloud and backup update addresses, on the stand-ins.
            ClientSettings.Default["ApiEndpointBase"] = this.server.BaseAddress;
            ClientSettings.Default["BackupUrlsFileLocation"] = this.server.BaseAddress + "backup/update_urls";
            var container = ConfiguredUnityContainer.GetContainer();
            container.Resolve<IMicrosoftTranslatorClient>();
            // The database is set up before the history read below, which is the first query.
            container.Resolve<ILocalDatabaseManager>().Init();
            container.Resolve<ITranslationHistoryManager>().GetTranslationHistory();
        }

        public MicrosoftTranslatorClient Client { get; private set; }

        public StandInServer Server
        {
            get { return this.server; }
        }

        /// <summary>A client that has not signed in: it signs in at its next call.</summary>
        public MicrosoftTranslatorClient UnreachableClient { get; private set; }

        public void Dispose()
        {
            this.server.Dispose();
        }
    }

    /// <summary>
    /// Test classes in this collection share one fixture instance and do not run in parallel with
    /// one another.
    /// </summary>
    [CollectionDefinition("StandIns")]
    public class StandInsCollection : ICollectionFixture<StandInsFixture>
    {
    }
}
