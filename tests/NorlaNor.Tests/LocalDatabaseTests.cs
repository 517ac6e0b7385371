/*
 * Exercises the learning list and the translation history against the local database. Each test
 * instance tags its texts with a short random suffix, so entries left by other tests or earlier
 * runs never match its lookups. The constructor initializes the database, resolves the managers
 * from the configured container, and starts the history listener once per process through a static
 * flag. Entries are read back through Find, which searches the enabled list ignoring case. History
 * checks poll through WaitFor, because translations finish asynchronously. The StandIns collection
 * makes xUnit run these tests one at a time with the other tests that share that collection.
 */
namespace NorlaNor.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using NorlaNor.Common;
    using NorlaNor.Translation.MicrosoftTranslatorClient;
    using NorlaNor.Windows.App;
    using NorlaNor.Windows.Properties;
    using Unity;
    using Xunit;

    /// <summary>The history and the learning list, through the managers the program resolves, on a copy of Files\localdata.sdf.</summary>
    [Collection("StandIns")]
    public class LocalDatabaseTests
    {
        private static readonly Language English = new Language("en");
        private static readonly Language German = new Language("de");
        /// <summary>
        /// Static because xUnit creates a new instance of this class for every test; the flag keeps
        /// Listen to one call for the whole run.
        /// </summary>
        private static bool isListening;

        private readonly ILearningManager learningManager;
        private readonly ITranslationHistoryManager historyManager;
        /// <summary>
        /// First eight hex digits of a new GUID, since format N has no dashes; it is appended to
        /// every text this instance stores.
        /// </summary>
        private readonly string unique = Guid.NewGuid().ToString("N").Substring(0, 8);

        public LocalDatabaseTests()
        {
            var container = ConfiguredUnityContainer.GetContainer();
            // Init runs for every test instance, before either manager is resolved or used.
            container.Resolve<ILocalDatabaseManager>().Init();
            this.learningManager = container.Resolve<ILearningManager>();
            this.historyManager = container.Resolve<ITranslationHistoryManager>();
            if (!isListening)
            {
                container.Resolve<ITranslationHistoryListener>().Listen();
                isListening = true;
            }
        }

        [Fact]
        public void TranslationIsSavedToHistoryOnlyWhenKeepHistoryIsOn()
        {
            // The test never writes history itself; entries can only come from the listener
            // started in the constructor reacting to this client.
            var translatorClient = ConfiguredUnityContainer.GetContainer().Resolve<IMicrosoftTranslatorClient>();
            // Starting from an empty history makes the expected count exactly two.
            this.historyManager.ClearTranslationHistory();
            try
            {
                Settings.Default.KeepHistory = false;
                translatorClient.TranslateAsync("good night " + this.unique, English, German);
                // The sleep gives the asynchronous "good night" translation time to finish while
                // KeepHistory is still false. If the setting were turned back on too early, that
                // translation could be stored and the count would reach three.
                Thread.Sleep(1000);
                Settings.Default.KeepHistory = true;
                translatorClient.TranslateAsync("good day " + this.unique, English, German);
                translatorClient.TranslateAsync("good evening " + this.unique, English, German);

                // Polls until two entries appear. The exact count then shows that the translation
                // made with KeepHistory off was not kept.
                var history = WaitFor(() => this.historyManager.GetTranslationHistory(), h => h.Count >= 2);
                Assert.Equal(2, history.Count);
                // History comes back newest first.
                Assert.True(history[0].DateAdded >= history[1].DateAdded);
                // Languages are stored by display name, not by code, and the expected translation
                // is in lower case.
                Assert.Contains(history, h => h.Translation == "gut abend " + this.unique && h.LanguageFrom == "English" && h.LanguageTo == "German");

                this.historyManager.ClearTranslationHistory();
                Assert.Empty(this.historyManager.GetTranslationHistory());
            }
            finally
            {
                // Settings.Default is shared by every test in the process, so the setting is put
                // back on even when an assertion fails.
                Settings.Default.KeepHistory = true;
            }
        }

        [Fact]
        public void StoringADuplicateReEnablesItInsteadOfAddingIt()
        {
            string text = "house " + this.unique;
            this.learningManager.StoreEntryToLearn(English, German, text, "Haus");
            string guid = this.Find(text).Guid;
            // With false, Remove only disables the entry. Find no longer sees it, because
            // GetTranslationToLearn lists enabled entries only.
            this.learningManager.Remove(new List<string> { guid }, false);
            Assert.Null(this.Find(text));

            // Differs only in letter case, surrounding spaces and the case of the translation. It
            // is taken as the same entry, so the disabled row is re-enabled and keeps its original
            // guid.
            this.learningManager.StoreEntryToLearn(English, German, " HOUSE " + this.unique.ToUpper() + " ", "haus");

            TranslationModel entry = this.Find(text);
            Assert.Equal(guid, entry.Guid);
            // Exactly one enabled entry carries that guid, so no second row was added.
            Assert.Single(this.learningManager.GetTranslationToLearn(), t => t.Guid == guid);
        }

        [Fact]
        public void LearnedAndNewEntriesAreListedForSynchronizationUntilMarkedSynced()
        {
            this.learningManager.StoreEntryToLearn(English, German, "dog " + this.unique, "Hund");
            this.learningManager.StoreEntryToLearn(English, German, "cat " + this.unique, "Katze");
            // The fifth argument gives the entry a guid from elsewhere. Such an entry is never
            // listed as new, as the assertions below check.
            this.learningManager.StoreEntryToLearn(German, English, "Buch " + this.unique, "book", "server-" + this.unique);
            string dog = this.Find("dog " + this.unique).Guid;
            string cat = this.Find("cat " + this.unique).Guid;

            // A learned entry leaves the to-learn list. Until it is synced, it is reported by
            // GetTranslationsMarkedAsLearned rather than by ListNew.
            this.learningManager.MarkAsLearned(new List<string> { cat }, false);

            List<string> newGuids = this.learningManager.ListNew().Select(t => t.Guid).ToList();
            Assert.Contains(dog, newGuids);
            Assert.DoesNotContain(cat, newGuids);
            Assert.DoesNotContain("server-" + this.unique, newGuids);
            Assert.Contains(cat, this.learningManager.GetTranslationsMarkedAsLearned());
            Assert.Null(this.Find("cat " + this.unique));

            // After syncing, neither the new dog entry nor the learned cat entry is reported
            // again.
            this.learningManager.MarkAsSynced(new List<string> { dog, cat });
            Assert.DoesNotContain(dog, this.learningManager.ListNew().Select(t => t.Guid));
            Assert.DoesNotContain(cat, this.learningManager.GetTranslationsMarkedAsLearned());
        }

        [Fact]
        public void RemoveAllDisablesEveryEntryAndDeletesTheSyncedDisabledOnes()
        {
            this.learningManager.StoreEntryToLearn(English, German, "water " + this.unique, "Wasser");
            this.learningManager.StoreEntryToLearn(English, German, "world " + this.unique, "Welt");
            string water = this.Find("water " + this.unique).Guid;
            string world = this.Find("world " + this.unique).Guid;
            this.learningManager.MarkAsLearned(new List<string> { world }, false);
            // The world entry is now both learned and synced, while the water entry stays new and
            // unsynced.
            this.learningManager.MarkAsSynced(new List<string> { world });

            // Afterwards, the synced and disabled world entry is gone for good. The never-synced
            // water entry turns up among those marked learned and awaiting synchronization.
            this.learningManager.RemoveAll(false);

            Assert.Empty(this.learningManager.GetTranslationToLearn());
            List<string> learned = this.learningManager.GetTranslationsMarkedAsLearned();
            Assert.Contains(water, learned);
            Assert.DoesNotContain(world, learned);
        }

        [Fact]
        public void RandomSessionTakesEnabledWordsUpToTheSettingAndDataOutlivesTheObjects()
        {
            // Clears the list first, so the seven words below are the only enabled entries.
            this.learningManager.RemoveAll(false);
            for (int i = 0; i < 7; i++)
            {
                this.learningManager.StoreEntryToLearn(English, German, "word" + i + " " + this.unique, "Wort" + i);
            }

            List<TranslationModel> session = this.learningManager.GetRandomTranslationsToLearn();

            // Holds only while the setting is at most seven, the number of entries stored. For
            // example, a setting of five gives a session of five.
            Assert.Equal(Settings.Default.TranslationsToLearnPerSessionCount, session.Count);
            // No entry is drawn twice within a session.
            Assert.Equal(session.Count, session.Select(t => t.Guid).Distinct().Count());

            // A database manager and learning manager built directly, outside the container, still
            // count all seven entries. This shows the data went to the database file rather than
            // staying in the resolved objects.
            var databaseManager = new LocalDatabaseManager(new LocalFilesManager());
            databaseManager.Init();
            var freshLearningManager = new LearningManager(databaseManager, null, null, new FreshnessManager(new LocalSettingsManager(new LocalFilesManager())));
            Assert.Equal(7, freshLearningManager.GetTranslationToLearn().Count);
        }

        private TranslationModel Find(string text)
        {
            // Returns null when nothing matches. The unique suffix keeps it to one match at most.
            return this.learningManager.GetTranslationToLearn().FirstOrDefault(t => t.OrTxt.Equals(text, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Reads once, then re-reads every 100 ms up to 100 times, about ten seconds, until done
        /// holds. It returns the last value either way, so a timeout surfaces as a failed
        /// assertion.
        /// </summary>
        private static T WaitFor<T>(Func<T> read, Func<T, bool> done)
        {
            T value = read();
            for (int i = 0; i < 100 && !done(value); i++)
            {
                Thread.Sleep(100);
                value = read();
            }

            return value;
        }
    }
}
