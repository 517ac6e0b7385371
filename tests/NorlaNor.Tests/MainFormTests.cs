/*
 * Drives the main window end to end. The fixture starts one MainForm on its own STA thread, and
 * the tests reach it by marshalling lambdas onto that thread with OnUi and polling with WaitFor.
 * Actions are raised through the ApplicationEvents instance. Results are checked on the form, on
 * windows found in Application.OpenForms, on managers resolved from the configured container, and
 * on the list of played sound files. The test constructor clears both texts before each test,
 * because every test in the class shares the one window.
 */
namespace NorlaNor.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using NorlaNor.StandIns;
    using NorlaNor.Translation.MicrosoftTranslatorClient;
    using NorlaNor.Windows;
    using NorlaNor.Windows.App;
    using NorlaNor.Windows.Properties;
    using NorlaNor.Windows.UI.Forms;
    using NorlaNor.Windows.UI.Panels;
    using Unity;
    using WMPLib;
    using Xunit;

    /// <summary>The main window as Program starts it, on a UI thread of its own with its message loop.</summary>
    public class MainFormFixture : IDisposable
    {
        /// <summary>
        /// Owns the message loop for the whole class; every control access has to be marshalled
        /// onto it.
        /// </summary>
        private readonly Thread uiThread;

        public MainFormFixture()
        {
            // WindowsAppUpdateManager reads the version of the entry assembly, which the test host does not have.
            ConfiguredUnityContainer.GetContainer().RegisterInstance<IAppUpdateManager>(new NoUpdates());
            // The form must be created on the thread that runs its message loop. The ready event
            // holds the constructor back until Form is set, so tests never see it as null.
            var ready = new ManualResetEventSlim();
            this.uiThread = new Thread(() =>
            {
                this.Form = new MainForm();
                ready.Set();
                Application.Run(this.Form);
            });
            // Windows Forms needs a single-threaded apartment on its UI thread.
            this.uiThread.SetApartmentState(ApartmentState.STA);
            this.uiThread.Start();
            ready.Wait();
        }

        public MainForm Form { get; private set; }

        public T OnUi<T>(Func<T> read)
        {
            // Control.Invoke runs the delegate synchronously on the UI thread and returns its
            // result as object, hence the cast. Tests wrap actions in lambdas that return 0 so
            // they can use this method.
            return (T)this.Form.Invoke(read);
        }

        /// <summary>Reads on the UI thread until the value is there, for at most twenty seconds.</summary>
        public T WaitFor<T>(Func<T> read, Func<T, bool> done)
        {
            // The done check itself runs on the test thread. The last value read is returned even
            // if done never held.
            T value = this.OnUi(read);
            for (int i = 0; i < 200 && !done(value); i++)
            {
                Thread.Sleep(100);
                value = this.OnUi(read);
            }

            return value;
        }

        public void Dispose()
        {
            // Exit is requested through ApplicationEvents rather than by closing the form, because
            // closing only hides it, as the closing test shows. The request runs on the UI thread.
            if (!this.Form.IsDisposed)
            {
                this.Form.Invoke(new MethodInvoker(ApplicationEvents.GetInstance().OnApplicationExitRequested));
            }

            // Waits at most five seconds for Application.Run to return, so a loop that does not
            // end cannot block the rest of the run.
            this.uiThread.Join(5000);
        }

        /// <summary>
        /// Registered in the container in place of the update manager; it adds nothing beyond the
        /// interface.
        /// </summary>
        private class NoUpdates : IAppUpdateManager
        {
        }
    }

    /// <summary>
    /// The StandIns collection makes xUnit run these tests one at a time with the other tests in
    /// that collection. The class fixture gives every test here the same window.
    /// </summary>
    [Collection("StandIns")]
    public class MainFormTests : IClassFixture<MainFormFixture>
    {
        private readonly MainFormFixture main;
        private readonly ApplicationEvents events = ApplicationEvents.GetInstance();

        public MainFormTests(MainFormFixture main)
        {
            this.main = main;
            // Runs before every test, on the UI thread, so no test sees text left behind by
            // another.
            this.main.OnUi(() => { this.events.OnClearInputsRequested(); return 0; });
        }

        [Fact]
        public void TranslatesThePanelTextFromTheDetectedLanguageAndTitlesTheWindow()
        {
            this.main.OnUi(() => this.main.Form.SourceText = "hallo welt");
            // Raises the request on the UI thread. The translation arrives later, so the text is
            // polled for below.
            this.main.OnUi(() => { this.events.OnTranslateRequested(); return 0; });

            Assert.Equal("hello world", this.main.WaitFor(() => this.main.Form.TranslationText, t => t.Length > 0));
            // "(Auto Detected)" in the title and the panel's source language, German here, show
            // that the source language was detected from "hallo welt" rather than chosen.
            Assert.Equal("German (Auto Detected) → English: NorlaNor Client", this.main.OnUi(() => this.main.Form.Text));
            Assert.Equal(new Language("de"), this.main.OnUi(() => this.main.Form.TranslationPanelSourceLanguage));
        }

        [Fact]
        public void EmptyTextIsNotTranslatedAndClearEmptiesBothTexts()
        {
            this.main.OnUi(() => this.main.Form.SourceText = "   ");
            this.main.OnUi(() => { this.events.OnTranslateRequested(); return 0; });
            // Whitespace-only text counts as empty: after a second, still nothing has been
            // translated.
            Thread.Sleep(1000);
            Assert.Equal(string.Empty, this.main.OnUi(() => this.main.Form.TranslationText));

            this.main.OnUi(() => this.main.Form.SourceText = "good day");
            this.main.OnUi(() => { this.events.OnTranslateRequested(); return 0; });
            this.main.WaitFor(() => this.main.Form.TranslationText, t => t.Length > 0);
            this.main.OnUi(() => { this.events.OnClearInputsRequested(); return 0; });

            Assert.Equal(string.Empty, this.main.OnUi(() => this.main.Form.SourceText + this.main.Form.TranslationText));
            // Clearing also resets the detected source language to null.
            Assert.Null(this.main.OnUi(() => this.main.Form.TranslationPanelSourceLanguage));
        }

        [Fact]
        public void ListeningPlaysTheDownloadedSound()
        {
            // Played is static and keeps the files from earlier tests, so only growth past this
            // count proves a new sound was played.
            int played = WindowsMediaPlayer.Played.Count;

            this.main.OnUi(() => { this.events.RequestTextToSpeech("guten tag", new Language("de")); return 0; });

            IList<string> sounds = this.main.WaitFor(() => WindowsMediaPlayer.Played, p => p.Count > played);
            Assert.True(sounds.Count > played);
            // The speech is played from a downloaded mp3 file; only the extension of the last file
            // is checked.
            Assert.EndsWith(".mp3", sounds.Last());
        }

        [Fact]
        public void QuickTranslateShowsTheTranslationAtTheCursor()
        {
            var formsManager = ConfiguredUnityContainer.GetContainer().Resolve<IFormsManager>();

            // Called on the test thread. The form it opens is then reached only through OnUi
            // reads.
            formsManager.DisplayQuickTranslateForm(new Language("en"), new Language("no"), "good morning", new Point(200, 150));

            Form quick = this.main.WaitFor(() => Application.OpenForms.OfType<QuickTranslateForm>().FirstOrDefault(f => f.Visible), f => f != null);
            Assert.Equal("English → Norwegian", this.main.OnUi(() => quick.Text));
            Assert.Equal("god morgen", this.main.OnUi(() => quick.Controls.Find("translationTextBox", true).Single().Text));
            // The form opens exactly at the point given, here 200,150.
            Assert.Equal(new Point(200, 150), this.main.OnUi(() => quick.Location));
            // Hidden so the form does not stay on screen for the tests that follow.
            this.main.OnUi(() => { quick.Hide(); return 0; });
        }

        [Fact]
        public void LearningSessionShowsTheWordsAndMarksOneLearned()
        {
            var learningManager = ConfiguredUnityContainer.GetContainer().Resolve<ILearningManager>();
            // RemoveAll first, so "book" is the only enabled entry and the session can only show
            // it.
            learningManager.RemoveAll(false);
            learningManager.StoreEntryToLearn(new Language("en"), new Language("de"), "book", "Buch");

            this.main.OnUi(() => { this.events.OnRequestLearningNow(); return 0; });

            Form learning = this.main.WaitFor(() => Application.OpenForms.OfType<SimpleLearnWordsForm>().FirstOrDefault(), f => f != null);
            Assert.Equal("book", this.main.OnUi(() => learning.Controls.Find("lblOriginal", true).Single().Text));
            // Marking the only word as learned ends the session and leaves the list empty.
            this.main.OnUi(() => { ((Button)learning.Controls.Find("btnLearned", true).Single()).PerformClick(); return 0; });

            Assert.True(this.main.WaitFor(() => learning.IsDisposed || !learning.Visible, closed => closed));
            Assert.Empty(learningManager.GetTranslationToLearn());

            // the list is empty now: learning now says so
            this.main.OnUi(() => { this.events.OnRequestLearningNow(); return 0; });

            // The message window is found by its title "Learning". It is closed through Invoke so
            // it does not linger for later tests.
            Form message = this.main.WaitFor(() => Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Text == "Learning"), f => f != null);
            Assert.NotNull(message);
            message.Invoke(new MethodInvoker(message.Close));
        }

        [Fact]
        public void LearnTranslationOpensTheEntryFormThatSavesToTheList()
        {
            var learningManager = ConfiguredUnityContainer.GetContainer().Resolve<ILearningManager>();
            learningManager.RemoveAll(false);

            this.main.OnUi(() => { this.events.OnLearningRequested(new Language("en"), new Language("de"), "the cat", "die katze"); return 0; });

            Form entry = this.main.WaitFor(() => Application.OpenForms.OfType<LearningEntryAddForm>().FirstOrDefault(), f => f != null);
            // The entry form opens prefilled with the translation passed in the request.
            Assert.Equal("die katze", this.main.OnUi(() => entry.Controls.Find("txtTranslation", true).Single().Text));
            // PerformClick runs the OK handler synchronously on the UI thread. When OnUi returns,
            // the form is already closed and the entry saved, so the next checks need no polling.
            this.main.OnUi(() => { ((Button)entry.Controls.Find("btnOk", true).Single()).PerformClick(); return 0; });

            Assert.True(this.main.OnUi(() => entry.IsDisposed || !entry.Visible));
            Assert.Contains(learningManager.GetTranslationToLearn(), t => t.OrTxt == "the cat" && t.LngTo == "de");
        }

        [Fact]
        public void SettingsTabCheckBoxesAreSavedBeforeTheirAction()
        {
            var settingsManager = ConfiguredUnityContainer.GetContainer().Resolve<ISettingsManager>();
            bool keepHistory = Settings.Default.KeepHistory;
            try
            {
                settingsManager.SetSettingValue("KeepHistory", !keepHistory);
                // Reload rereads the stored settings, so the new value shows that SetSettingValue
                // wrote it to storage and did not merely change the object in memory.
                Settings.Default.Reload();

                Assert.Equal(!keepHistory, Settings.Default.KeepHistory);
                Assert.Throws<ApplicationException>(() => settingsManager.SetSettingValue("NoSuchSetting", true));
            }
            finally
            {
                // Puts the original value back even if an assertion failed.
                settingsManager.SetSettingValue("KeepHistory", keepHistory);
            }
        }

        [Fact]
        public void DebugLoggingOfOtherSettingsTurnsDebugAndTraceOnAndOff()
        {
            // Any named logger shows the levels that the checkbox sets. Info must stay enabled in
            // both rounds.
            NLog.Logger log = NLog.LogManager.GetLogger("DebugLoggingTest");
            // Two rounds, turning the option on and then off, each through a newly opened settings
            // form.
            foreach (bool debug in new[] { true, false })
            {
                SettingsForm settingsForm = this.OpenFromRibbon<SettingsForm>("Other settings");
                // Setting the box and clicking OK happen in one UI-thread call, so the levels are
                // checked only after the OK handler has finished.
                this.main.OnUi(() =>
                {
                    ((CheckBox)settingsForm.Controls.Find("chkDebugLogging", true).Single()).Checked = debug;
                    ((Button)settingsForm.Controls.Find("btnOk", true).Single()).PerformClick();
                    return 0;
                });

                Assert.Equal(debug, log.IsDebugEnabled);
                Assert.Equal(debug, log.IsTraceEnabled);
                Assert.True(log.IsInfoEnabled);
                // Clicking OK disposes the form, so the next round opens a new one.
                Assert.True(this.main.WaitFor(() => settingsForm.IsDisposed, disposed => disposed));
            }
        }

        [Fact]
        public void AccountLogOutShowsTheLoginAndReleasesTheLoggedInPanel()
        {
            // Signs in before the window opens, so the account form shows its logged-in panel.
            LoginStep.LogIn(Settings.Default.ApiEndpointBase, "dave");
            AccountForm account = this.OpenFromRibbon<AccountForm>("Account");
            // The panel may be added after the form appears, so it is polled for.
            Control loggedIn = this.main.WaitFor(() => account.Controls.OfType<LoggedInControl>().FirstOrDefault(), c => c != null);

            this.main.OnUi(() => { ((Button)loggedIn.Controls.Find("btnLogOut", true).Single()).PerformClick(); return 0; });

            Assert.NotNull(this.main.WaitFor(() => account.Controls.OfType<NotLoggedInControl>().FirstOrDefault(), c => c != null));
            // The replaced panel is disposed, not only taken off the form.
            Assert.True(this.main.OnUi(() => loggedIn.IsDisposed));
            this.main.OnUi(() => { account.Close(); return 0; });
        }

        [Fact]
        public void ClosingHidesTheWindowAndOpeningShowsItAgain()
        {
            // No balloon: Xvfb has no tray, and Mono's balloon window outlives the display at the end of the run.
            Settings.Default.ShowBalloonTip = false;
            // Closing the main window hides it and leaves the form alive, so the same instance can
            // be shown again.
            this.main.OnUi(() => { this.main.Form.Close(); return 0; });

            Assert.False(this.main.OnUi(() => this.main.Form.Visible));
            Assert.False(this.main.Form.IsDisposed);

            this.main.OnUi(() => { this.events.OnOpenMainWindowRequested(); return 0; });
            // Showing completes within the call, so Visible is checked at once without polling.
            Assert.True(this.main.OnUi(() => this.main.Form.Visible));
        }

        /// <summary>Clicks a ribbon button on the UI thread without waiting for it, and waits for the window it opens.</summary>
        private T OpenFromRibbon<T>(string buttonText) where T : Form
        {
            // Only the ribbon lookup runs on the UI thread; its tabs, panels and items are walked
            // from the test thread.
            var ribbon = (Ribbon)this.main.OnUi(() => this.main.Form.Controls.Find("ribbon", true).Single());
            // Single throws unless exactly one ribbon item carries the text.
            RibbonItem button = ribbon.Tabs.SelectMany(tab => tab.Panels).SelectMany(panel => panel.Items).Single(item => item.Text == buttonText);
            // If the click shows its window modally, Invoke would not return until that window
            // closed. BeginInvoke lets the test go on and find the window.
            this.main.Form.BeginInvoke(new MethodInvoker(button.PerformClick));
            // Only a visible instance counts, so a hidden one of the same type left from earlier
            // is skipped.
            return this.main.WaitFor(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible), f => f != null);
        }
    }
}
