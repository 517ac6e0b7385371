/*
 * Resolves and prepares files in a NorlaNorClient folder under the user's roaming application
 * data. The constructor creates the folder if it is missing, so the other methods can assume it
 * exists.
 */
using System;
using System.IO;
using LogManager = NLog.LogManager;

namespace NorlaNor.Windows.App
{
    public class LocalFilesManager : ILocalFilesManager
    {
        /// <summary>
        /// Static, so the path is computed once and shared by all instances.
        /// </summary>
        private static readonly string AppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "NorlaNorClient");
        protected NLog.Logger Log = LogManager.GetCurrentClassLogger();

        public LocalFilesManager()
        {
            this.Init();
        }
        
        public bool IsLocalFileExists(string fileName)
        {
            // Only this method rejects null or blank names; the others pass them straight to
            // Path.Combine.
            if (String.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException("fileName");
            }
            string fullFilePath = Path.Combine(AppDataFolder, fileName);
            return File.Exists(fullFilePath);
        }

        public string GetFullFileLocation(string fileName)
        {
            return Path.Combine(AppDataFolder, fileName);
        }

        public void CreateEmptyFile(string fileName)
        {
            string fullFilePath = Path.Combine(AppDataFolder, fileName);
            // File.Create truncates an existing file, and closing the stream at once releases the
            // handle.
            var fileStream = File.Create(fullFilePath);
            fileStream.Close();
        }

        public void CopyToLocal(string originalFileLocation, string destinationFileName)
        {
            // File.Copy is called without overwrite, so it throws IOException if the destination
            // exists. A relative source path is resolved against the current working directory.
            File.Copy(originalFileLocation, Path.Combine(AppDataFolder, destinationFileName));
        }

        private void Init()
        {
            if (!Directory.Exists(AppDataFolder))
            {
                this.Log.Debug("App directory '{0}' does not exists",AppDataFolder);
                Directory.CreateDirectory(AppDataFolder);
                this.Log.Debug("App Directory was created");
            }
            else
            {
                this.Log.Debug("App directory {0} already exists", AppDataFolder);
            }
        }
        
    }
}
