using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NorlaNor.Windows.App.Helpers
{
    /// <summary>
    /// A low-level keyboard hook: raises KeyDown for the hooked keys whichever application has the focus.
    /// </summary>
    public class GlobalKeyboardHook
    {
        /// <summary>
        /// Hook id for a low-level keyboard hook, and the key-down messages it reports;
        /// WM_SYSKEYDOWN covers keys pressed with Alt.
        /// </summary>
        private const int WhKeyboardLl = 13;
        private const int WmKeydown = 0x100;
        private const int WmSyskeydown = 0x104;

        /// <summary>
        /// The keys to watch.
        /// </summary>
        public readonly List<Keys> HookedKeys = new List<Keys>();

        private readonly KeyboardHookProc hookProc;
        private readonly IntPtr hookHandle;

        public event KeyEventHandler KeyDown;

        private delegate int KeyboardHookProc(int code, int wParam, ref KeyboardHookStruct lParam);

        [StructLayout(LayoutKind.Sequential)]
        private struct KeyboardHookStruct
        {
            public int VkCode;
            public int ScanCode;
            public int Flags;
            public int Time;
            public IntPtr ExtraInfo;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, KeyboardHookProc callback, IntPtr hInstance, uint threadId);

        [DllImport("user32.dll")]
        private static extern int CallNextHookEx(IntPtr hookHandle, int code, int wParam, ref KeyboardHookStruct lParam);

        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string fileName);

        public GlobalKeyboardHook()
        {
            // the delegate is kept in a field, so that it is not collected while the hook is set
            this.hookProc = this.HookProc;
            // Thread id 0 hooks input for the whole desktop. Windows calls a low-level hook on the
            // installing thread, so that thread must run a message loop.
            this.hookHandle = SetWindowsHookEx(WhKeyboardLl, this.hookProc, LoadLibrary("User32"), 0);
        }

        private int HookProc(int code, int wParam, ref KeyboardHookStruct lParam)
        {
            // A negative code must be passed to the next hook without processing.
            if (code >= 0)
            {
                var key = (Keys)lParam.VkCode;
                // Only keys in HookedKeys are considered; List.Contains is a linear scan.
                if (this.HookedKeys.Contains(key))
                {
                    var eventArgs = new KeyEventArgs(key);
                    // Key-up messages also arrive here but raise no event, so Handled stays false
                    // and they are passed on.
                    if ((wParam == WmKeydown || wParam == WmSyskeydown) && this.KeyDown != null)
                    {
                        this.KeyDown(this, eventArgs);
                    }

                    if (eventArgs.Handled)
                    {
                        // Returning nonzero swallows the key, so no other application receives it.
                        return 1;
                    }
                }
            }

            return CallNextHookEx(this.hookHandle, code, wParam, ref lParam);
        }
    }
}
