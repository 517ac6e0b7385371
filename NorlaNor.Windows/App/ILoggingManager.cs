/*
 * Exposes whether debug logging is on and lets callers switch it.
 */
namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Logging manager.
    /// </summary>
    public interface ILoggingManager
    {
        bool IsDebugLevelEnabled { get; }

        void SetDebugMode(bool debugEnabled);
    }
}
