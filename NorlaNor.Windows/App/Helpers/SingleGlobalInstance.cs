/*
 * Keeps a single running copy of the application by waiting on a named kernel mutex in the
 * constructor and releasing it in Dispose. The constructor throws when another process holds the
 * mutex beyond the timeout, so the object must stay undisposed for the whole run.
 */
using System;
using System.Runtime.InteropServices;

namespace NorlaNor.Windows.App.Helpers
{
    /// <summary>
    /// Holds the system-wide mutex of the application while it runs.
    /// </summary>
    public class SingleGlobalInstance : IDisposable
    {
        /// <summary>
        /// The Global\ prefix puts the name in the machine-wide namespace, so instances in other
        /// user sessions see the same mutex.
        /// </summary>
        private const string MutexName = @"Global\NorlaNorClient-4C1F7E2A-5B8D-4F0E-9A61-7D3B2C9E8F10";
        private const uint WaitAbandoned = 0x80;
        private const uint WaitTimeout = 0x102;

        private readonly IntPtr mutexHandle;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateMutex(IntPtr mutexAttributes, bool initialOwner, string name);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint WaitForSingleObject(IntPtr handle, uint milliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool ReleaseMutex(IntPtr handle);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Waits for the mutex.
        /// </summary>
        /// <param name="timeoutMs">How long to wait for it.</param>
        /// <exception cref="TimeoutException">Another instance holds the mutex.</exception>
        public SingleGlobalInstance(int timeoutMs)
        {
            // Created without ownership, this opens the mutex if it already exists; ownership
            // comes only from the wait below.
            this.mutexHandle = CreateMutex(IntPtr.Zero, false, MutexName);
            if (this.mutexHandle == IntPtr.Zero)
            {
                throw new InvalidOperationException("Unable to create the application mutex, error " + Marshal.GetLastWin32Error());
            }

            // A negative timeout wraps around, e.g. -1 becomes 0xFFFFFFFF, which Windows treats as
            // an endless wait.
            uint waitResult = WaitForSingleObject(this.mutexHandle, (uint)timeoutMs);
            if (waitResult == WaitTimeout)
            {
                // The handle is closed here because a constructor that throws leaves no object to
                // dispose.
                CloseHandle(this.mutexHandle);
                throw new TimeoutException("Timeout waiting for exclusive access on SingleInstance");
            }

            // An abandoned mutex, left by a process that ended while holding it, now belongs to
            // this thread.
            if (waitResult != 0 && waitResult != WaitAbandoned)
            {
                CloseHandle(this.mutexHandle);
                throw new InvalidOperationException("Unable to wait for the application mutex, error " + Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// Must run on the thread that created the instance, because mutex ownership belongs to the
        /// thread that waited.
        /// </summary>
        public void Dispose()
        {
            ReleaseMutex(this.mutexHandle);
            CloseHandle(this.mutexHandle);
        }
    }
}
