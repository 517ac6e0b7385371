namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Shows the learning form periodically or on request.
    /// </summary>
    public interface ILearningScheduler
    {
        void Start();

        void Stop();

        /// <summary>
        /// Unlike timed runs, this tells the user when there is nothing to learn.
        /// </summary>
        void ShowNow();
    }
}
