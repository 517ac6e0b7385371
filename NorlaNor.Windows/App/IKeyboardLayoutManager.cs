using NorlaNor.Translation.MicrosoftTranslatorClient;

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Switches the keyboard layout.
    /// </summary>
    public interface IKeyboardLayoutManager
    {
        /// <summary>
        /// Takes the translator's Language type, not a culture or layout identifier.
        /// </summary>
        void SetInputLanguage(Language language);
    }
}
