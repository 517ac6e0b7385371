/*
 * Carries the data passed to the client's event handlers: a shared base records the creation time,
 * the request state, the operation kind and a message, and one derived type per operation adds its
 * own results. The translate and detect-language constructors set the operation kind themselves,
 * while the speech constructor takes it from the caller.
 */
namespace NorlaNor.Translation.MicrosoftTranslatorClient
{
    using System;

    public abstract class AbstractTranslateEvent
    {
        /// <summary>
        /// Taken from the local clock when the object is built, so on completion and failure events
        /// it marks that outcome, not when the request began.
        /// </summary>
        public readonly DateTime EventStarted;
        public readonly EventStates EventState;
        public readonly string Message;
        public readonly EventTypes EventType;

        protected AbstractTranslateEvent(EventStates eventState, EventTypes eventType, string message)
        {
            this.EventStarted = DateTime.Now;
            this.EventState = eventState;
            this.EventType = eventType;
            this.Message = message;
        }
    }

    public class TranslateEventArgs : AbstractTranslateEvent
    {
        public readonly string OriginalText;
        public readonly Language From;
        public readonly Language To;
        public readonly string TranslatedText;
        public readonly bool IsLanguageAutodetected;

        /// <summary>
        /// TranslatedText is null on started and failed events; on a completed event with
        /// auto-detection, From holds the detected language rather than the requested one.
        /// </summary>
        public TranslateEventArgs(string originalText, string translatedText, Language from, Language to, EventStates eventState, string message = "", bool isLanguageAutodetected = false)
            : base(eventState, EventTypes.Translate, message)
        {
            this.OriginalText = originalText;
            this.TranslatedText = translatedText;
            this.From = from;
            this.To = to;
            this.IsLanguageAutodetected = isLanguageAutodetected;
        }
    }

    public class DetectLanguageEventArgs : AbstractTranslateEvent
    {
        public readonly Language DetectedLanguage;

        public DetectLanguageEventArgs(Language language, EventStates eventState, string message = "")
            : base(eventState, EventTypes.DetectLanguage, message)
        {
            this.DetectedLanguage = language;
        }
    }

    public class SpeakEventArgs : AbstractTranslateEvent
    {
        public readonly string SoundFileUrl;
        public readonly string SoundFileLocalPath;

        public SpeakEventArgs(EventStates eventState, EventTypes eventType, string soundFileUrl, string soundFileLocalPath, string message = "")
            : base(eventState, eventType, message)
        {
            this.SoundFileLocalPath = soundFileLocalPath;
            this.SoundFileUrl = soundFileUrl;
        }
    }
}
