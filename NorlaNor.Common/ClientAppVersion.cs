/*
 * Describes one published client build: its version string, download location, change list,
 * publication time and target platform. The constructor checks its arguments before assigning any
 * of them, and the setters are private. As a result, every instance built through it has non-blank
 * text fields and a concrete platform, and those values cannot be changed from outside the class.
 */
using System;

namespace NorlaNor.Common
{
    public class ClientAppVersion : IApiReturnData
    {
        public string Version { get; private set; }
        public string DownloadUrl { get; private set; }
        public string ChangeList { get; private set; }
        public DateTime WhenPublished { get; private set; }
        public ClientAppType ClientAppType { get; private set; }

        public ClientAppVersion(
            string version, 
            string downloadUrl, 
            string changeList, 
            DateTime whenPublished,
            ClientAppType clientAppType)
        {
            // Blank and whitespace-only strings are rejected as well as null, and each case throws
            // ArgumentNullException; whenPublished is taken as given with no check.
            if (String.IsNullOrWhiteSpace(version))
                throw new ArgumentNullException("version");
            if (String.IsNullOrWhiteSpace(downloadUrl))
                throw new ArgumentNullException("downloadUrl");
            if (String.IsNullOrWhiteSpace(changeList))
                throw new ArgumentNullException("changeList");
            if (clientAppType == ClientAppType.None)
                throw new ArgumentException("Invalid client app type: " + clientAppType);

            Version = version;
            DownloadUrl = downloadUrl;
            ChangeList = changeList;
            WhenPublished = whenPublished;
            ClientAppType = clientAppType;
        }

        public override string ToString()
        {
            return String.Format("Version: {0}, DownloadUrl: {1}, ChangeList: {2}, WhenPublished: {3}, ClientAppType: {4}", 
                Version, DownloadUrl, ChangeList, WhenPublished, ClientAppType);
        }
    }
}
