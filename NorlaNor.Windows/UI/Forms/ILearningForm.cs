namespace NorlaNor.Windows.UI.Forms
{
    /// <summary>
    /// Marks the form that shows a learning session.
    /// </summary>
    public interface ILearningForm
    {
    }
}
