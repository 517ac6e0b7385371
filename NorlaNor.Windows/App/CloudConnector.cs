/*
 * Bridges UI requests to the cloud account. It makes sure the API client is authenticated before
 * running synchronization, reports login state straight from the client, and sends usage info in
 * the background. Both collaborators come in through the constructor and are kept for the object's
 * life.
 */
using NorlaNor.Windows.App.Client;
using System;
using System.Threading.Tasks;
using NLog;
using NorlaNor.Common;

namespace NorlaNor.Windows.App
{
    public class CloudConnector : ICloudConnector
    {
        private readonly IApiClient apiClient;

        private readonly ISynchronizationManager synchronizationManager;

        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        public CloudConnector(IApiClient apiClient, ISynchronizationManager synchronizationManager)
        {
            this.apiClient = apiClient;
            this.synchronizationManager = synchronizationManager;
        }

        /// <summary>
        /// Tries Connect once when not authenticated, and returns quietly, without syncing or
        /// raising anything, if that attempt still leaves the client unauthenticated.
        /// </summary>
        public void HandleSynchronizeRequest()
        {
            if (!apiClient.IsAuthenticated())
            {
                apiClient.Connect();
                if (!apiClient.IsAuthenticated())
                {
                    return;
                }
            }

            synchronizationManager.Synchronize();
        }

        public bool IsLoggedIn()
        {
            return apiClient.IsAuthenticated();
        }

        public void SendUsageData(string appVersion, string clientGuid)
        {
            // Runs on the thread pool without being awaited, so the method returns at once and any
            // failure is only logged with its message.
            Task.Run(() =>
            {
                try
                {
                    var clientInfo = ClientInfo.Create(appVersion, clientGuid);
                    apiClient.SendUsageInfo(clientInfo);
                }
                catch (Exception e)
                {
                    logger.Error("Exception when trying to send usage data: " + e.Message);
                }
            });
        }
    }
}
