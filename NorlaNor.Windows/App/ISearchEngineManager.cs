namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Wrapper on search engine.
    /// </summary>
    public interface ISearchEngineManager
    {
        void SearchInBing(string query);
    }
}
