/*
 * Declares the client's public contract: translation, language detection and text to speech each
 * have started, completed and failed events. The void operations report results only through those
 * events, while Translate blocks and returns its result directly.
 */
using System;

namespace NorlaNor.Translation.MicrosoftTranslatorClient
{
    public delegate string TranslateDelegate(string text, Language from, Language to);

    public interface IMicrosoftTranslatorClient
    {
        event EventHandler<TranslateEventArgs> TranslateStartedEvent;
        event EventHandler<TranslateEventArgs> TranslateCompletedEvent;
        event EventHandler<TranslateEventArgs> TranslateFailedEvent;

        event EventHandler<DetectLanguageEventArgs> DetectLanguageStartedEvent;
        event EventHandler<DetectLanguageEventArgs> DetectLanguageCompletedEvent;
        event EventHandler<DetectLanguageEventArgs> DetectLanguageFailedEvent;

        event EventHandler<SpeakEventArgs> SpeakStartedEvent;
        event EventHandler<SpeakEventArgs> SpeakCompletedEvent;
        event EventHandler<SpeakEventArgs> SpeakFailedEvent;

        /// <summary>
        /// sendSuccessEvent set to false suppresses only completed events; started and failed
        /// events are still raised.
        /// </summary>
        void TranslateAsync(string text, Language from, Language to, bool sendSuccessEvent = true);
        TranslateEventArgs Translate(string text, Language from, Language to);

        void DetectLanguage(string text);

        void Speak(string text, Language language, SpeakOptions speakOptions, SpeakOutputFormat format);
        bool IsTextToSpeechSupportedForLanguage(Language language);
    }
}
