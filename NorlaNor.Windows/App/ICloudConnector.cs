namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Connects the application to the NorlaNor cloud.
    /// </summary>
    public interface ICloudConnector
    {
        void HandleSynchronizeRequest();

        bool IsLoggedIn();

        void SendUsageData(string appVersion, string clientGuid);
    }
}
