namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Checks for new versions of the application.
    /// </summary>
    public interface IAppUpdateManager
    {
    }
}
