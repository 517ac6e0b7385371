/*
 * Declares the client's calls to the NorlaNor cloud: login state, the current user, usage reports,
 * update lookup and synchronization, where OneStepSync sends the client batch and gets a batch
 * back in the same call.
 */
using System;
using NorlaNor.Common;

namespace NorlaNor.Windows.App.Client
{
    /// <summary>
    /// Client of the NorlaNor cloud API.
    /// </summary>
    public interface IApiClient
    {
        Uri WebSiteUrl { get; }

        Uri SignUpUrl { get; }

        bool IsAuthenticated();

        void Connect();

        void LogOut();

        UserModel Me();

        void SendUsageInfo(ClientInfo clientInfo);

        ClientAppVersion FindUpdates(Version currentVersion, ClientAppType clientAppType);

        long GetServerFreshness();

        SynchronizationBatch OneStepSync(SynchronizationBatch clientToServerBatch);
    }
}
