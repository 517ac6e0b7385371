/*
 * Tests the translator client against local servers that answer the translation, detection, speech
 * and token requests, all taken from the StandIns collection fixture. The synchronous Translate
 * returns its result directly. The asynchronous calls are observed through the client's events,
 * each waited on with a twenty-second timeout. Bad input is expected to throw before any request
 * is made. A failing or refused token service is expected to end in null results and failed events
 * rather than exceptions. The last test pins down how Language compares, hashes and names itself.
 */
namespace NorlaNor.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using NorlaNor.StandIns;
    using NorlaNor.Translation.MicrosoftTranslatorClient;
    using Xunit;
    using TranslatorSettings = NorlaNor.Translation.MicrosoftTranslatorClient.Properties.Settings;

    [Collection("StandIns")]
    public class MicrosoftTranslatorClientTests
    {
        /// <summary>
        /// If no event arrives in time, Wait returns false and the assertion fails instead of
        /// hanging.
        /// </summary>
        private static readonly TimeSpan EventTimeout = TimeSpan.FromSeconds(20);

        private readonly StandInsFixture standIns;
        private readonly MicrosoftTranslatorClient client;

        /// <summary>
        /// xUnit injects the collection's fixture, and the client is taken from it rather than
        /// created here.
        /// </summary>
        public MicrosoftTranslatorClientTests(StandInsFixture standIns)
        {
            this.standIns = standIns;
            this.client = standIns.Client;
        }

        [Fact]
        public void TranslateFromChosenLanguage()
        {
            // Blocks until the call finishes and hands back the same kind of args the events
            // carry, already in the RequestFinished state.
            TranslateEventArgs result = this.client.Translate("Good morning, world!", new Language("en"), new Language("de"));

            Assert.Equal(EventStates.RequestFinished, result.EventState);
            Assert.Equal("Gut morgen, welt!", result.TranslatedText);
            Assert.False(result.IsLanguageAutodetected);
        }

        [Fact]
        public void TranslateWithDetectLanguageReportsTheDetectedSource()
        {
            // Language.DetectLanguage as the source makes the client detect the language first.
            // The result reports the detected language, French here, and flags it as autodetected.
            TranslateEventArgs result = this.client.Translate("merci mon ami", Language.DetectLanguage, new Language("no"));

            Assert.Equal("takk mon venn", result.TranslatedText);
            Assert.Equal(new Language("fr"), result.From);
            Assert.True(result.IsLanguageAutodetected);
        }

        [Fact]
        public void TranslateAsyncRaisesStartedThenCompleted()
        {
            var events = new List<TranslateEventArgs>();
            var completed = new ManualResetEventSlim();
            this.client.TranslateStartedEvent += (sender, args) => events.Add(args);
            // The completed handler adds its args before it signals, so the list holds both events
            // by the time Wait returns.
            this.client.TranslateCompletedEvent += (sender, args) => { events.Add(args); completed.Set(); };

            this.client.TranslateAsync("hund", new Language("de"), new Language("en"));

            Assert.True(completed.Wait(EventTimeout));
            // Exactly two events, with started before finished.
            Assert.Equal(new[] { EventStates.RequestStarted, EventStates.RequestFinished }, events.ConvertAll(e => e.EventState).ToArray());
            Assert.Equal("dog", events[1].TranslatedText);
        }

        [Fact]
        public void DetectLanguageRaisesCompletedWithTheLanguage()
        {
            Language detected = null;
            var completed = new ManualResetEventSlim();
            // The handler writes detected, and the test reads it only after the event has
            // signalled.
            this.client.DetectLanguageCompletedEvent += (sender, args) => { detected = args.DetectedLanguage; completed.Set(); };

            this.client.DetectLanguage("hola amigo, buenas noche");

            Assert.True(completed.Wait(EventTimeout));
            Assert.Equal("es", detected.LanguageCode);
            Assert.Equal("Spanish", detected.LanguageName);
        }

        [Fact]
        public void SpeakDownloadsTheSoundIntoTheTempFolder()
        {
            SpeakEventArgs spoken = null;
            var completed = new ManualResetEventSlim();
            this.client.SpeakCompletedEvent += (sender, args) => { spoken = args; completed.Set(); };

            // The Wave format is expected to be saved under the temp folder with a .wav name.
            this.client.Speak("hei verden", new Language("no"), SpeakOptions.MinSize, SpeakOutputFormat.Wave);

            Assert.True(completed.Wait(EventTimeout));
            Assert.StartsWith(Path.Combine(Path.GetTempPath(), "MicrosoftTranslatorClient"), spoken.SoundFileLocalPath);
            Assert.EndsWith(".wav", spoken.SoundFileLocalPath);
            byte[] sound = File.ReadAllBytes(spoken.SoundFileLocalPath);
            // A wave file begins with the four ASCII bytes RIFF.
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(sound, 0, 4));
        }

        [Fact]
        public void ChecksTextAndLanguageBeforeCallingTheService()
        {
            var english = new Language("en");
            // One character over the configured limit, so the length check fails before the
            // service is called.
            string tooLong = new string('a', TranslatorSettings.Default.MaxTextLengthToTranslate + 1);

            // Whitespace-only or empty text and a null language all throw ArgumentNullException,
            // even though the text itself is not null.
            Assert.Throws<ArgumentNullException>(() => this.client.Translate(" ", english, english));
            Assert.Throws<ArgumentNullException>(() => this.client.TranslateAsync("", english, english));
            Assert.Throws<ArgumentNullException>(() => this.client.DetectLanguage(null));
            Assert.Throws<ArgumentNullException>(() => this.client.Translate("hello", english, null));
            Assert.Throws<ArgumentException>(() => this.client.Translate(tooLong, english, english));
            Assert.Throws<ArgumentException>(() => this.client.DetectLanguage(tooLong));
            Assert.False(this.client.IsTextToSpeechSupportedForLanguage(new Language("ar")));
            // Arabic is not supported for speech, so Speak refuses it with ApplicationException.
            Assert.Throws<ApplicationException>(() => this.client.Speak("marhaba", new Language("ar"), SpeakOptions.MinSize, SpeakOutputFormat.Wave));
        }

        [Fact]
        public void UnreachableServiceRaisesFailedEvents()
        {
            // The URL is changed through the settings indexer and restored in finally, because the
            // settings object is shared with the other tests.
            string tokenServiceUrl = TranslatorSettings.Default.AccessTokenServiceUrl;
            TranslatorSettings.Default["AccessTokenServiceUrl"] = StandInsFixture.UnreachableTokenServiceUrl;
            try
            {
                // Taken after the URL was changed.
                var unreachableClient = this.standIns.UnreachableClient;
                var failures = new List<string>();
                unreachableClient.TranslateFailedEvent += (sender, args) => failures.Add(args.Message);
                unreachableClient.DetectLanguageFailedEvent += (sender, args) => failures.Add(args.Message);

                Assert.Null(unreachableClient.Translate("hello", new Language("en"), new Language("de")));
                Assert.Null(unreachableClient.Translate("hello", Language.DetectLanguage, new Language("de")));
                // Each call adds exactly one failure here, so there are two in all, with the plain
                // translation's failure first.
                Assert.Equal(2, failures.Count);
                Assert.StartsWith("Translate failed", failures[0]);

                // signed in with a token that the translator refuses: the detection fails, and the translation says so
                using (var otherTokenService = new StandInServer(StandInsFixture.Port + 1, AppDomain.CurrentDomain.BaseDirectory))
                {
                    otherTokenService.Start();
                    // The token path is appended to the base address of the second server.
                    TranslatorSettings.Default["AccessTokenServiceUrl"] = otherTokenService.BaseAddress + "v2/OAuth2-13";
                    failures.Clear();

                    Assert.Null(unreachableClient.Translate("hallo welt", Language.DetectLanguage, new Language("en")));
                    // With detection requested, the failed detection is reported first. The
                    // translation's failure follows, and its message names the cause.
                    Assert.StartsWith("Detect language operation failed", failures[0]);
                    Assert.StartsWith("Translate failed: Can't detect the language of the text.", failures[1]);
                }
            }
            finally
            {
                // Puts the URL back for the other tests in the collection.
                TranslatorSettings.Default["AccessTokenServiceUrl"] = tokenServiceUrl;
            }
        }

        [Fact]
        public void LanguagesAreEqualByCode()
        {
            // A key stored under one casing must be found under another, so hashing follows the
            // same case-insensitive code rule as equality.
            var languages = new Dictionary<Language, string> { { new Language("zh-chs"), "x" } };

            Assert.True(new Language("DE") == new Language("de"));
            // Comparing with null gives false rather than throwing.
            Assert.False(new Language("de") == null);
            Assert.True(languages.ContainsKey(new Language("ZH-CHS")));
            Assert.Equal("Chinese Simplified", new Language("zh-chs").ToString());
            // An empty code is the same language as DetectLanguage, which is left out of the
            // supported list.
            Assert.Equal(Language.DetectLanguage, new Language(string.Empty));
            Assert.DoesNotContain(Language.DetectLanguage, Language.AllSupportedLanguages);
            Assert.Contains(new Language("no"), Language.AllSupportedLanguages);
        }
    }
}
