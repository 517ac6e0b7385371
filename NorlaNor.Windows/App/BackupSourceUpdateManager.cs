/*
 * Finds a newer client release by first downloading a list of version-feed URLs from a configured
 * location, then reading those feeds as XML. FindUpdates makes up to three passes; each pass
 * downloads and parses the list and hands the URLs to FindInternal, which tries the feeds in order
 * and returns the answer of the first one that downloads and deserializes. Each failure is logged
 * and collected. Once every pass fails, an AggregateException carrying each message is thrown. A
 * null result means a feed was read but offered nothing newer for this client type.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using NorlaNor.Common;
using NLog;

#endregion

namespace NorlaNor.Windows.App
{
    public class BackupSourceUpdateManager : IBackupSourceUpdateManager
    {
        private static readonly string BackupUrlsFileLocation =
            Properties.Settings.Default.BackupUrlsFileLocation;

        /// <summary>
        /// Counts whole passes. A failure anywhere in a pass, including the AggregateException from
        /// FindInternal, makes the next pass download the list again.
        /// </summary>
        private const int RetryTimes = 3;

        /// <summary>
        /// The list must contain this text somewhere. Lines holding it are skipped as headers, and
        /// every other non-empty line must be an absolute URI.
        /// </summary>
        private const string UrlsFileMarker = "#update_urls";

        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly IWebRequestManager _webRequestManager;

        public BackupSourceUpdateManager(IWebRequestManager webRequestManager)
        {
            if (webRequestManager == null)
            {
                throw new ArgumentNullException("webRequestManager");
            }
            _webRequestManager = webRequestManager;
        }

        public ClientAppVersion FindUpdates(Version currentAppVersion, ClientAppType clientAppType)
        {
            var exceptions = new List<Exception>();

            for (int currentTry = 0; currentTry < RetryTimes; currentTry++)
            {
                try
                {
                    string text = _webRequestManager.DownloadFile(new Uri(BackupUrlsFileLocation));
                    if (!text.Contains(UrlsFileMarker))
                    {
                        throw new Exception("Response does not contain marker.");
                    }
                    var urlsText = text.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    var targetUrls = new List<Uri>();

                    logger.Debug("Received URLS: {0}", urlsText.Length);
                    foreach (string urlText in urlsText)
                    {
                        logger.Debug("Processing URL line: [{0}]", urlText);
                        if (!urlText.Contains(UrlsFileMarker))
                        {
                            targetUrls.Add(new Uri(urlText));
                        }
                    }

                    // If the list held only the marker, targetUrls is empty and FindInternal
                    // throws with no messages, which is caught below like any other failure.
                    return FindInternal(targetUrls, currentAppVersion, clientAppType);
                }
                catch (Exception ex)
                {
                    logger.Warn("Check for updates failed: {0}", ex.Message);
                    exceptions.Add(ex);
                }
            }
            // Reached only after all three passes failed, so exceptions holds exactly one entry
            // per pass.
            throw new AggregateException("Unable to check for updates: " + string.Join(",", exceptions.Select(t => t.Message)), exceptions);
        }

        private ClientAppVersion FindInternal(List<Uri> uris, Version currentAppVersion, ClientAppType clientAppType)
        {
            var exceptions = new List<Exception>();
            ClientAppVersion selectedClientAppVersion = null;
            // Later feeds are contacted only when an earlier one throws; the first successful feed
            // decides the result.
            foreach (Uri uri in uris)
            {
                try
                {
                    string text = _webRequestManager.DownloadFile(uri);
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        throw new Exception("Unable to obtain response");
                    }
                    var serializer = new XmlSerializer(typeof(Versions));

                    Versions serializerResult;
                    // With DTD processing prohibited and no resolver, the feed document cannot
                    // pull in external entities or files.
                    using (var r = new StringReader(text))
                    using (var xmlReader = XmlReader.Create(r, new XmlReaderSettings
                    {
                        DtdProcessing = DtdProcessing.Prohibit,
                        XmlResolver = null
                    }))
                    {
                        serializerResult = (Versions) serializer.Deserialize(xmlReader);
                    }

                    foreach (VersionsClientTypes clientType in serializerResult.ClientTypes)
                    {
                        ClientAppType parsedClientAppType;
                        // Entries whose type text does not parse to a ClientAppType, or that name
                        // another client type, are skipped.
                        if (Enum.TryParse(clientType.ClientType.type, out parsedClientAppType)
                            && parsedClientAppType == clientAppType)
                        {
                            // Get one with more recent version
                            var parsedVersion = new Version(clientType.ClientType.Version);
                            // Because the threshold is raised after each pick, the result is the
                            // highest version above the caller's, whatever the entry order. For
                            // example, with current 1.0 and entries 1.2, 1.1, 1.3: 1.2 is picked,
                            // 1.1 is skipped, then 1.3 replaces it.
                            if (parsedVersion > currentAppVersion)
                            {
                                // A malformed version or publish date throws here and fails this
                                // feed as a whole, moving on to the next URI.
                                selectedClientAppVersion = new ClientAppVersion(clientType.ClientType.Version,
                                    clientType.ClientType.DownloadUrl,
                                    clientType.ClientType.ChangeList,
                                    DateTime.Parse(clientType.ClientType.WhenPublished),
                                    clientAppType);
                                // Change the current version - so find only more recent
                                currentAppVersion = parsedVersion;
                            }
                        }
                    }
                    // Still null when no matching entry is newer than the caller's version.
                    return selectedClientAppVersion;
                }
                catch (Exception ex)
                {
                    logger.Warn("Unable to check URL [{0}] for updates. Exception: {1}", uri.AbsoluteUri, ex.Message);
                    exceptions.Add(ex);
                }
            }

            // Thrown when every feed failed; FindUpdates catches it as one failed pass.
            throw new AggregateException(
                "Unable to check for updates: " + String.Join(",", exceptions.Select(t => t.Message)), exceptions);
        }
    }
}
