namespace NorlaNor.Translation.MicrosoftTranslatorClient
{
    using System;
    using System.IO;
    using System.Net;

    public static class FileDownloadHelper
    {
        /// <summary>
        /// Downloads the file at the given URL into the directory under a new name with the given extension.
        /// </summary>
        /// <returns>The local path of the downloaded file.</returns>
        public static string DownloadFile(string url, string directory, string extension)
        {
            // Does nothing when the directory already exists.
            Directory.CreateDirectory(directory);
            // A fresh GUID per call means earlier downloads are never overwritten. The extension
            // needs its own dot (e.g. ".wav") because nothing adds one.
            string localPath = Path.Combine(directory, Guid.NewGuid().ToString("N") + extension);

            using (var webClient = new WebClient())
            {
                webClient.DownloadFile(url, localPath);
            }

            return localPath;
        }
    }
}
