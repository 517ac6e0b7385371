using System;
using NorlaNor.Translation.MicrosoftTranslatorClient;

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Handles translation, text-to-speech and quick translate requests.
    /// </summary>
    public interface ITranslationManager
    {
        /// <summary>
        /// Handlers use the (object, EventArgs) shape so they can be attached directly to events.
        /// </summary>
        void TranslationRequestedHandler(object sender, EventArgs e);

        void HandleListenTranslation(string text, Language language);

        void HandleQuickTranslateRequest(object sender, EventArgs e);
    }
}
