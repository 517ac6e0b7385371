using System.Collections.Generic;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NorlaNor.Windows.App.Data;

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Manager, which works with the translation history.
    /// </summary>
    public interface ITranslationHistoryManager
    {
        void SaveTranslationToHistory(TranslateEventArgs translateEventArgs);

        List<TranslateHistory> GetTranslationHistory();

        void ClearTranslationHistory();
    }
}
