/*
 * Declares the SOAP operations of the translator's V2 service and a WCF client that forwards each
 * call, unchanged, to the channel that ClientBase opens. The ConfigurationName on the contract is
 * the name that the endpoint entry in the configuration file must use. The Action and ReplyAction
 * strings must match the operation names that the service dispatches on. Every operation takes
 * appId as its first argument.
 */
namespace NorlaNor.Translation.MicrosoftTranslatorClient.TranslatorService
{
    using System.ServiceModel;

    /// <summary>
    /// The operations of the Microsoft Translator V2 SOAP service that the client calls.
    /// </summary>
    [ServiceContract(Namespace = "http://api.microsofttranslator.com/V2", ConfigurationName = "TranslatorService.LanguageService")]
    public interface LanguageService
    {
        /// <summary>
        /// contentType and category are passed through as given; no defaults are supplied here.
        /// </summary>
        [OperationContract(Action = "http://api.microsofttranslator.com/V2/LanguageService/Translate", ReplyAction = "http://api.microsofttranslator.com/V2/LanguageService/TranslateResponse")]
        string Translate(string appId, string text, string from, string to, string contentType, string category);

        [OperationContract(Action = "http://api.microsofttranslator.com/V2/LanguageService/Detect", ReplyAction = "http://api.microsofttranslator.com/V2/LanguageService/DetectResponse")]
        string Detect(string appId, string text);

        [OperationContract(Action = "http://api.microsofttranslator.com/V2/LanguageService/Speak", ReplyAction = "http://api.microsofttranslator.com/V2/LanguageService/SpeakResponse")]
        string Speak(string appId, string text, string language, string format, string options);

        [OperationContract(Action = "http://api.microsofttranslator.com/V2/LanguageService/GetLanguagesForSpeak", ReplyAction = "http://api.microsofttranslator.com/V2/LanguageService/GetLanguagesForSpeakResponse")]
        string[] GetLanguagesForSpeak(string appId);
    }

    /// <summary>
    /// The WCF client of the V2 SOAP service; its endpoint and binding come from the configuration file.
    /// </summary>
    public class LanguageServiceClient : ClientBase<LanguageService>, LanguageService
    {
        /// <summary>
        /// Each method goes through Channel; once the channel faults, later calls throw until a new
        /// client is created.
        /// </summary>
        public string Translate(string appId, string text, string from, string to, string contentType, string category)
        {
            return this.Channel.Translate(appId, text, from, to, contentType, category);
        }

        public string Detect(string appId, string text)
        {
            return this.Channel.Detect(appId, text);
        }

        public string Speak(string appId, string text, string language, string format, string options)
        {
            return this.Channel.Speak(appId, text, language, format, options);
        }

        public string[] GetLanguagesForSpeak(string appId)
        {
            return this.Channel.GetLanguagesForSpeak(appId);
        }
    }
}
