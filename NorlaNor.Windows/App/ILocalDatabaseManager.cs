using NorlaNor.Windows.App.Data;

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Gives access to the local database.
    /// </summary>
    public interface ILocalDatabaseManager
    {
        void Init();

        /// <summary>
        /// Each returned store is disposed by its caller, as LearningManager does with using.
        /// </summary>
        LocalDataStore GetDataStore();
    }
}
