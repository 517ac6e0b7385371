using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NorlaNor.Windows.App.Helpers
{
    /// <summary>
    /// Registers system-wide hot keys on a window of its own and raises KeyPressed when one is pressed.
    /// </summary>
    public sealed class HotKeysHelper
    {
        /// <summary>
        /// The hot keys are registered on this window's handle, so its WndProc receives the
        /// WM_HOTKEY messages.
        /// </summary>
        private readonly HotKeyWindow window = new HotKeyWindow();
        private int currentId;

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        public HotKeysHelper()
        {
            this.window.KeyPressed += (sender, args) =>
            {
                if (this.KeyPressed != null)
                {
                    this.KeyPressed(this, args);
                }
            };
        }

        public event EventHandler<KeyPressedEventArgs> KeyPressed;

        /// <summary>
        /// Registers a hot key in the system.
        /// </summary>
        /// <param name="modifier">The modifiers that are associated with the hot key.</param>
        /// <param name="key">The key itself that is associated with the hot key.</param>
        /// <exception cref="InvalidOperationException">The hot key could not be registered.</exception>
        public void RegisterHotKey(ModifierKeys modifier, Keys key)
        {
            // Ids start at 1 and grow with each call, so every registration gets a distinct id; a
            // failed registration still uses one up.
            this.currentId++;
            // Fails when the combination is already registered, for example by another
            // application.
            if (!RegisterHotKey(this.window.Handle, this.currentId, (uint)modifier, (uint)key))
            {
                throw new InvalidOperationException("Couldn't register the hot key.");
            }
        }

        /// <summary>
        /// The window that receives the hot key messages.
        /// </summary>
        private class HotKeyWindow : NativeWindow
        {
            private const int WmHotkey = 0x0312;

            public HotKeyWindow()
            {
                // The window is created but never shown; it only receives messages.
                this.CreateHandle(new CreateParams { Caption = "NorlaNor hot keys" });
            }

            public event EventHandler<KeyPressedEventArgs> KeyPressed;

            protected override void WndProc(ref Message m)
            {
                // Default processing runs first, then WM_HOTKEY is turned into an event.
                base.WndProc(ref m);

                if (m.Msg == WmHotkey)
                {
                    // WM_HOTKEY packs the virtual key in the high word of lParam and the modifiers
                    // in the low word. For example, 0x00410003 gives key 0x41 with modifiers 3,
                    // meaning Alt|Control.
                    var key = (Keys)(((int)m.LParam >> 16) & 0xFFFF);
                    var modifier = (ModifierKeys)((int)m.LParam & 0xFFFF);

                    if (this.KeyPressed != null)
                    {
                        this.KeyPressed(this, new KeyPressedEventArgs(modifier, key));
                    }
                }
            }
        }
    }

    /// <summary>
    /// The modifiers of a hot key.
    /// </summary>
    [Flags]
    public enum ModifierKeys : uint
    {
        /// <summary>
        /// These values are cast straight to uint for RegisterHotKey, so they must match its
        /// modifier flags.
        /// </summary>
        Alt = 1,
        Control = 2,
        Shift = 4,
        Win = 8
    }

    /// <summary>
    /// Event arguments of a pressed hot key.
    /// </summary>
    public class KeyPressedEventArgs : EventArgs
    {
        public KeyPressedEventArgs(ModifierKeys modifier, Keys key)
        {
            this.Modifier = modifier;
            this.Key = key;
        }

        public ModifierKeys Modifier { get; private set; }

        public Keys Key { get; private set; }
    }
}
