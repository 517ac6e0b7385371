namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Listener, which stores translations to history.
    /// </summary>
    public interface ITranslationHistoryListener
    {
        void Listen();
    }
}
