namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Works with the files in the user's application data folder.
    /// </summary>
    public interface ILocalFilesManager
    {
        bool IsLocalFileExists(string fileName);

        string GetFullFileLocation(string fileName);

        void CopyToLocal(string originalFileLocation, string destinationFileName);
    }
}
