namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Keeps the freshness stamp of the local data.
    /// </summary>
    public interface IFreshnessManager
    {
        /// <summary>
        /// LearningManager stores a newly generated stamp here before each local change.
        /// </summary>
        void UpdateFreshness(long freshness);

        long GetFreshness();
    }
}
