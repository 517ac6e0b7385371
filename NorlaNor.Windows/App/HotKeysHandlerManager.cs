/*
 * Watches global keyboard input for two gestures, both raised through the ApplicationEvents
 * singleton: pressing Ctrl+C twice within one second requests a quick translation, and the
 * registered Ctrl+Alt+O hot key requests the main window. The keyboard hook, the hot-key helper
 * and the timing stopwatch are static, so every instance shares one hook and one press timing.
 * RegisterGlobalHotkeys must run before any of these events reach this class.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorlaNor.Windows.App.Helpers;
using NLog;

namespace NorlaNor.Windows.App
{
    public class HotKeysHandlerManager : IHotKeysHandlerManager
    {
        /// <summary>
        /// Measures the time since the first Ctrl+C of a pair; it is stopped when no pair is
        /// pending.
        /// </summary>
        private static readonly Stopwatch ElapsedTimeWatch = new Stopwatch();

        private static readonly GlobalKeyboardHook GlobalKeyboardHook = new GlobalKeyboardHook();
        private static readonly TimeSpan QuickTranslateTriggerThreshold = TimeSpan.FromSeconds(1);

        private static readonly HotKeysHelper HotKeyHelper = new HotKeysHelper();
        protected readonly INotificationManager NotificationManager;

        protected Logger Log = LogManager.GetCurrentClassLogger();

        public HotKeysHandlerManager(INotificationManager notificationManager)
        {
            NotificationManager = notificationManager;
        }

        public void RegisterGlobalHotkeys()
        {
            // Only C is hooked, so the handler sees C presses and checks for Ctrl itself.
            GlobalKeyboardHook.HookedKeys.Add(Keys.C);
            GlobalKeyboardHook.KeyDown += GlobalKeyboardHookOnKeyDown;

            HotKeyHelper.KeyPressed += HotKeyHelperOnKeyPressed;
            // If registering Ctrl+Alt+O fails, the failure is logged and shown to the user, while
            // the Ctrl+C hook set up above stays active.
            try
            {
                HotKeyHelper.RegisterHotKey(ModifierKeys.Alt | ModifierKeys.Control, Keys.O);
            }
            catch (InvalidOperationException ex)
            {
                var message = "RegisterGlobalHotkeys: unable to register global hot key. " + ex.Message;
                Log.Error(message);
                NotificationManager.Error("Registering hot keys", message);
            }
        }

        private void HotKeyHelperOnKeyPressed(object sender, KeyPressedEventArgs keyPressedEventArgs)
        {
            if (keyPressedEventArgs.Key == Keys.O)
            {
                ApplicationEvents.GetInstance().OnOpenMainWindowRequested();
            }
        }

        private void GlobalKeyboardHookOnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            // Exceptions are logged and not rethrown, so a failure here does not propagate back
            // into the keyboard hook.
            try
            {
                if (!IsControlPressed())
                {
                    return;
                }

                TryHandleQuickTranslate();
            }
            catch (Exception ex)
            {
                Log.Error("Exception when handling Ctrl+C: {0}.", ex.Message);
            }
        }

        private static bool IsControlPressed()
        {
            var statusR = IsKeyPushedDown(Keys.RControlKey);
            var statusL = IsKeyPushedDown(Keys.LControlKey);
            return statusL || statusR;
        }

        /// <summary>
        /// Bit 0x8000 (32768) of GetAsyncKeyState's result is set while the key is down at the
        /// moment of the call; the other bits are ignored.
        /// </summary>
        private static bool IsKeyPushedDown(Keys vKey)
        {
            return (0 != (GetAsyncKeyState(vKey) & 32768));
        }

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(Keys vKey);

        private void TryHandleQuickTranslate()
        {
            if (!ShouldTriggerQuickTranslate())
            {
                return;
            }

            ApplicationEvents.GetInstance().OnQuickTranslateRequested();
        }

        /// <summary>
        /// The first Ctrl+C starts the watch and returns false. A second press within one second
        /// stops and resets the watch and returns true, leaving it idle for a new pair. A later
        /// press restarts the timing and becomes the new first press. For example, presses at 0 s
        /// and 0.4 s trigger; presses at 0 s and 1.5 s do not, but a third press at 2.0 s does,
        /// since it comes 0.5 s after the restart.
        /// </summary>
        private bool ShouldTriggerQuickTranslate()
        {
            if (!ElapsedTimeWatch.IsRunning)
            {
                ElapsedTimeWatch.Start();
                return false;
            }

            ElapsedTimeWatch.Stop();
            // Exactly one second still counts, because CompareTo then returns 0 and the test is <=
            // 0.
            if (ElapsedTimeWatch.Elapsed.CompareTo(QuickTranslateTriggerThreshold) <= 0)
            {
                ElapsedTimeWatch.Reset();
                return true;
            }

            ElapsedTimeWatch.Reset();
            ElapsedTimeWatch.Start();

            return false;
        }
    }

    /// <summary>
    /// Holds the text, cursor position and language pair for a quick translation. Both languages
    /// are required, while the text is not checked.
    /// </summary>
    internal class QuickTranslateArgs
    {
        public readonly string ClipboardText;

        public readonly Point CursorPosition;

        public readonly NorlaNor.Translation.MicrosoftTranslatorClient.Language LanguageFrom;

        public readonly NorlaNor.Translation.MicrosoftTranslatorClient.Language LanguageTo;

        public QuickTranslateArgs(string clipboardText, Point cursorPosition, NorlaNor.Translation.MicrosoftTranslatorClient.Language languageFrom,
            NorlaNor.Translation.MicrosoftTranslatorClient.Language languageTo)
        {
            if (languageFrom == null)
            {
                throw new ArgumentNullException("languageFrom");
            }

            if (languageTo == null)
            {
                throw new ArgumentNullException("languageTo");
            }

            ClipboardText = clipboardText;
            CursorPosition = cursorPosition;
            LanguageFrom = languageFrom;
            LanguageTo = languageTo;
        }
    }
}
