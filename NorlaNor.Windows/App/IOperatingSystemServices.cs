namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Bunch of methods to work with operating system.
    /// </summary>
    public interface IOperatingSystemServices
    {
        void WriteAutostartupOptions(bool shouldStartAutomatically);

        void LogSystemInfo();
    }
}
