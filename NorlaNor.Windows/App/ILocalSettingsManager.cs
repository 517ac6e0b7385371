namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Store settings between sessions locally.
    /// </summary>
    public interface ILocalSettingsManager
    {
        long GetLong(string section, string key);

        void WriteLong(string section, string key, long value);
    }
}
