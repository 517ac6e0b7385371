namespace NorlaNor.Tests
{
    using System;
    using NorlaNor.StandIns;
    using Xunit;
    using TranslatorSettings = NorlaNor.Translation.MicrosoftTranslatorClient.Properties.Settings;

    /// <summary>Starts the stand-in servers on the port that the tests' app.config names.</summary>
    public class StandInsFixture : IDisposable
    {
        public const int Port = 5095;

        private readonly StandInServer server = new StandInServer(Port, AppDomain.CurrentDomain.BaseDirectory);

        public StandInsFixture()
        {
            // Mono reads application settings from the runner's own config, not the tests' app.config.
            TranslatorSettings.Default["AccessTokenServiceUrl"] = this.server.BaseAddress + "v2/OAuth2-13";
            this.server.Start();
        }

        public void Dispose()
        {
            this.server.Dispose();
        }
    }

    [CollectionDefinition("StandIns")]
    public class StandInsCollection : ICollectionFixture<StandInsFixture>
    {
    }
}
