namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Registers the global hot keys.
    /// </summary>
    public interface IHotKeysHandlerManager
    {
        /// <summary>
        /// HotKeysHandlerManager reports registration failures to the user instead of throwing.
        /// </summary>
        void RegisterGlobalHotkeys();
    }
}
