namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Shows messages to the user.
    /// </summary>
    public interface INotificationManager
    {
        void Info(string title, string message);

        void Warning(string title, string message);

        /// <summary>
        /// HotKeysHandlerManager and LearningManager pass a short title and the message they also
        /// log.
        /// </summary>
        void Error(string title, string message);
    }
}
