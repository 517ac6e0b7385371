using System;
using NorlaNor.Common;

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Checks for updates in the backup source.
    /// </summary>
    public interface IBackupSourceUpdateManager
    {
        /// <summary>
        /// Looks for a version newer than currentAppVersion for this client type.
        /// </summary>
        ClientAppVersion FindUpdates(Version currentAppVersion, ClientAppType clientAppType);
    }
}
