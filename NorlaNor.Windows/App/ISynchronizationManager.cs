namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Takes care about synchronization with the server.
    /// </summary>
    public interface ISynchronizationManager
    {
        void Synchronize();
    }
}
