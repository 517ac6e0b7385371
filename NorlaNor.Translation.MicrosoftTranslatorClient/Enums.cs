/*
 * Defines the option and format values passed to the text-to-speech call, and the state and kind
 * tags that every event carries.
 */
namespace NorlaNor.Translation.MicrosoftTranslatorClient
{
    /// <summary>
    /// Member names are sent to the service as text through ToString.
    /// </summary>
    public enum SpeakOptions
    {
        MinSize,
        MaxQuality
    }

    /// <summary>
    /// ToString yields the MIME type sent to the service, while FileExtension names the downloaded
    /// sound file.
    /// </summary>
    public sealed class SpeakOutputFormat
    {
        public static SpeakOutputFormat Mp3 = new SpeakOutputFormat("audio/mp3", ".mp3");
        public static SpeakOutputFormat Wave = new SpeakOutputFormat("audio/wav", ".wav");

        public readonly string FileExtension;
        private readonly string formatString;

        private SpeakOutputFormat(string format, string fileExtension)
        {
            this.formatString = format;
            this.FileExtension = fileExtension;
        }

        public override string ToString()
        {
            return this.formatString;
        }
    }

    public enum EventStates
    {
        None,
        RequestStarted,
        RequestFinished,
        RequestFailed,
    }

    public enum EventTypes
    {
        None,
        Translate,
        DetectLanguage,
        Speak
    }
}
