/*
 * Wraps a WCF language-service client to translate text, detect a text's language and fetch
 * synthesized speech; each public asynchronous call validates input, raises a started event and
 * then runs the request on a thread-pool task. The private workers share one cached bearer-token
 * header: each authenticates on first use, attaches the header to the outgoing message inside an
 * OperationContextScope, and on a token-expired error clears the authenticated flag and retries
 * once. Outcomes reach callers through completed and failed events; only Translate returns its
 * result. The constructor refreshes the list of speech-capable languages from the service, keeping
 * the built-in list if that call yields nothing or fails.
 */
namespace NorlaNor.Translation.MicrosoftTranslatorClient
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Collections.Generic;

    using NLog;
    using System.Net;
    using NorlaNor.Translation.MicrosoftTranslatorClient.TranslatorService;

    public class MicrosoftTranslatorClient : IMicrosoftTranslatorClient
    {
        #region Properties and fields

        /// <summary>
        /// Matched case-insensitively as a substring of an exception message to decide whether to
        /// re-authenticate and retry once.
        /// </summary>
        private const string TokenExpiredErrorMessage = "The incoming token has expired. Get a new access token from the Authorization Server";
        /// <summary>
        /// Category and content type are sent with every Translate call.
        /// </summary>
        private const string Category = "general";
        private const string DefaultContentType = "text/plain";

        protected readonly IProxyProvider ProxyProvider;
        /// <summary>
        /// Downloaded sound files go to a subfolder of the current user's temp directory.
        /// </summary>
        private readonly string directoryToStoreSounds = Path.Combine(Path.GetTempPath(), "MicrosoftTranslatorClient");
        private readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Every event is raised with this private object as sender, not with the client instance.
        /// </summary>
        private readonly object eventSender = new object();
        /// <summary>
        /// Token source used only by DoAuthentificate.
        /// </summary>
        private readonly AdmAuthentication admAuthentication = new AdmAuthentication("YOUR_CLIENT_ID", "YOUR_CLIENT_SECRET");
        /// <summary>
        /// One proxy is shared by all requests; each request attaches the auth header through its
        /// own OperationContextScope on this client's inner channel.
        /// </summary>
        private readonly LanguageServiceClient languageServiceClient = new LanguageServiceClient();
        /// <summary>
        /// Upper bound on text length, read once from application settings when the client is
        /// created.
        /// </summary>
        private readonly int textMaxLength = Properties.Settings.Default.MaxTextLengthToTranslate;

        /// <summary>
        /// Built-in lower-case language codes checked by the lowercasing lookup; static, so a
        /// replacement by any one client's refresh affects all instances.
        /// </summary>
        private static List<string> supportedTextToSpeechLanguages = new List<string>
            {
                "ca","ca-es","da","da-dk","de","de-de","en","en-au","en-ca","en-gb"
                ,"en-in","en-us","es","es-es","es-mx","fi","fi-fi","fr","fr-ca","fr-fr","it","it-it","ja","ja-jp"
                ,"ko","ko-kr","nb-no","nl","nl-nl","no","pl","pl-pl","pt","pt-br","pt-pt","ru","ru-ru"
                ,"sv","sv-se","zh-chs","zh-cht","zh-cn","zh-hk","zh-tw"
            };

        public event EventHandler<TranslateEventArgs> TranslateStartedEvent;
        public event EventHandler<TranslateEventArgs> TranslateCompletedEvent;
        public event EventHandler<TranslateEventArgs> TranslateFailedEvent;
        public event EventHandler<DetectLanguageEventArgs> DetectLanguageStartedEvent;
        public event EventHandler<DetectLanguageEventArgs> DetectLanguageCompletedEvent;
        public event EventHandler<DetectLanguageEventArgs> DetectLanguageFailedEvent;
        public event EventHandler<SpeakEventArgs> SpeakStartedEvent;
        public event EventHandler<SpeakEventArgs> SpeakCompletedEvent;
        public event EventHandler<SpeakEventArgs> SpeakFailedEvent;

        /// <summary>
        /// Volatile because the workers run on pool threads; cleared when a token-expired error is
        /// caught, which makes the next attempt authenticate again.
        /// </summary>
        private volatile bool isAuthentificated = false;

        private string accessToken;
        /// <summary>
        /// Request property holding the bearer Authorization header, reused on every outgoing
        /// message until the next authentication replaces it.
        /// </summary>
        private HttpRequestMessageProperty authentificationHttpProperty;

        #endregion

        #region Construction

        /// <summary>
        /// The speech-language lookup runs synchronously, so construction waits on authentication
        /// and one service call; failures there are logged, not thrown.
        /// </summary>
        public MicrosoftTranslatorClient(IProxyProvider proxyProvider)
        {
            this.ProxyProvider = proxyProvider;

            this.InitSupportedTextToSpeachLanguages();
        }

        #endregion

        #region IMicrosoftTranslatorClient implementation

        /// <summary>
        /// Validation errors are thrown on the caller's thread and the started event fires there
        /// too, before the task is queued; results arrive only through the completed or failed
        /// event, raised on the pool thread.
        /// </summary>
        public void TranslateAsync(string text, Language from, Language to, bool sendSuccessEvent = true)
        {
            ValidateArguments(text, from, to);

            if (this.TranslateStartedEvent != null)
            {
                this.TranslateStartedEvent(
                    this.eventSender,
                    new TranslateEventArgs(text, null, from, to, EventStates.RequestStarted));
            }
            Task.Factory.StartNew(() => this.DoTranslate(text, from, to, sendSuccessEvent));
        }

        /// <summary>
        /// Blocks the caller and returns the args directly; no completed events, translate or
        /// detect, are raised, but failures still raise the failed events and yield null.
        /// </summary>
        public TranslateEventArgs Translate(string text, Language from, Language to)
        {
            this.ValidateArguments(text, from, to);
            return this.DoTranslate(text, from, to, false);
        }

        public void DetectLanguage(string text)
        {
            // Whitespace-only text is rejected as well, with ArgumentNullException.
            if (String.IsNullOrWhiteSpace(text))
            {
                throw new ArgumentNullException("text");
            }
            this.ValidateTextLength(text);

            if (this.DetectLanguageStartedEvent != null)
            {
                this.DetectLanguageStartedEvent(this.eventSender, new DetectLanguageEventArgs(null, EventStates.RequestStarted));
            }

            // The task's returned language is discarded; callers learn the result only from
            // DetectLanguageCompletedEvent or DetectLanguageFailedEvent.
            Task<Language>.Factory.StartNew(() => DoDetectLanguage(text));
        }

        public void Speak(string text, Language language, SpeakOptions speakOptions, SpeakOutputFormat format)
        {
            if (String.IsNullOrWhiteSpace(text))
            {
                throw new ArgumentNullException("text");
            }

            if (language == null)
            {
                throw new ArgumentNullException("language");
            }

            if (format == null)
            {
                throw new ArgumentNullException("format");
            }

            this.ValidateTextLength(text);

            // Checked against the cached code list before any request, so an unsupported language
            // fails with ApplicationException on the caller's thread.
            if (!this.IsTextToSpeechSupportedForLanguage(language))
            {
                throw new ApplicationException(String.Format("Speech for {0} Language is not supported.", language));
            }

            if (this.SpeakStartedEvent != null)
            {
                this.SpeakStartedEvent(this.eventSender, new SpeakEventArgs(EventStates.RequestStarted, EventTypes.Speak, null, null));
            }

            Task.Factory.StartNew(() => this.DoSpeak(text, language, speakOptions, format));
        }

        /// <summary>
        /// Lowercases the code before the lookup, so for example "EN-US" becomes "en-us" and
        /// matches the built-in list; a null language gives false rather than throwing.
        /// </summary>
        public bool IsTextToSpeechSupportedForLanguage(Language language)
        {
            if (language == null)
            {
                return false;
            }

            return supportedTextToSpeechLanguages.Contains(language.LanguageCode.ToLower());
        }

        #endregion

        #region Private operations

        /// <summary>
        /// Runs the speech-language refresh on a pool thread instead of the calling one.
        /// </summary>
        private void InitTranslatorClient()
        {
            Task.Factory.StartNew(() => this.InitSupportedTextToSpeachLanguages());
           
        }

        /// <summary>
        /// isRetrying marks the single retry after a token-expired error; a second expiry or any
        /// other error, including a failed authentication, is only logged.
        /// </summary>
        private void InitSupportedTextToSpeachLanguages(bool isRetrying = false)
        {
            try
            {
                log.Debug("InitSupportedTextToSpeachLanguages called.");
                if (!isAuthentificated)
                {
                    log.Debug("Not yet authentficated, geting access token");
                    DoAuthentificate();
                }

                using (new OperationContextScope(this.languageServiceClient.InnerChannel))
                {
                    // Attaches the cached Authorization header to this call only; the scope ends
                    // with the using block.
                    OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = this.authentificationHttpProperty;
                    var result = this.languageServiceClient.GetLanguagesForSpeak(string.Empty);
                    // A null or empty answer leaves the current list untouched rather than
                    // clearing it.
                    if (result == null || result.Length == 0)
                    {
                        log.Warn("List of supported tts languages is empty or null");
                        return;
                    }

                    log.Debug("InitSupportedTextToSpeachLanguages operation succeded succeded, received {0} languages", result.Length);

                    // Assigns a new list instead of mutating the old one, so a concurrent lookup
                    // sees either the complete old list or the complete new one.
                    supportedTextToSpeechLanguages = new List<string>(result);
                }
            }
            catch (Exception error)
            {
                // If security token has expired try to get new one and once more try to start the request
                if (error.Message.ToLower().Contains(TokenExpiredErrorMessage.ToLower()))
                {
                    log.Debug("InitSupportedTextToSpeachLanguages: authentification token has expired.");
                    isAuthentificated = false;
                    // The retry re-authenticates first because the flag was just cleared; if the
                    // retry fails, its error is logged with no further attempt.
                    if (!isRetrying)
                    {
                        InitSupportedTextToSpeachLanguages(true);
                        return;
                    }
                }

                string errorMessage = "InitSupportedTextToSpeachLanguages operation failed: " + error.Message  + Environment.NewLine + error.StackTrace;
                log.Error(errorMessage);
            }
        }

        /// <summary>
        /// Pool-thread worker for Speak: authenticates if needed, resolves auto-detection, asks the
        /// service for a sound-file URL, downloads that file and raises the completed event with
        /// both URL and local path.
        /// </summary>
        private void DoSpeak(string text, Language language, SpeakOptions speakOptions, SpeakOutputFormat format, bool isRetrying = false)
        {
            try
            {
                log.Debug("DoSpeak called.");
                if (!this.isAuthentificated)
                {
                    log.Debug("Not yet authentficated, geting access token");
                    this.DoAuthentificate();
                }

                Language fromLanguage = language;

                // Auto-detection raises DetectLanguageCompletedEvent too, since sendSuccessEvent
                // defaults to true there; a null result from a failed detection becomes a Speak
                // failure here.
                if (language == Language.DetectLanguage)
                {
                    log.Debug("Speak method needs to detect language.");
                    fromLanguage = this.DoDetectLanguage(text);
                    if (fromLanguage == null)
                    {
                        throw new ApplicationException("Can't detect the language of the text.");
                    }
                }

                log.Debug("Starting DoSpeak request.");
                using (new OperationContextScope(this.languageServiceClient.InnerChannel))
                {
                    OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = this.authentificationHttpProperty;
                    // The format's MIME type and the option's enum name, for example "audio/mp3"
                    // and "MinSize", are sent as strings.
                    var soundFileUrl = this.languageServiceClient.Speak(string.Empty, text, fromLanguage.LanguageCode, format.ToString(), speakOptions.ToString());

                    if (String.IsNullOrWhiteSpace(soundFileUrl))
                    {
                        throw new ApplicationException("Can't get Sound File URL, empty string returned.");
                    }

                    // Passes the URL, the temp subfolder and the format's extension, such as
                    // ".wav" for Wave, to the download helper and reports the path it returns.
                    var soundFileLocalPath = FileDownloadHelper.DownloadFile(soundFileUrl, this.directoryToStoreSounds, format.FileExtension);

                    log.Debug("Speak operation succeded succeded");

                    if (this.SpeakCompletedEvent != null)
                    {
                        this.SpeakCompletedEvent(
                            this.eventSender,
                            new SpeakEventArgs(EventStates.RequestFinished, EventTypes.Speak, soundFileUrl, soundFileLocalPath));
                    }
                }
            }
            catch (Exception error)
            {
                // If security token has expired try to get new one and once more try to start the request
                if (error.Message.ToLower().Contains(TokenExpiredErrorMessage.ToLower()))
                {
                    log.Debug("DoSpeak: authentification token has expired.");
                    this.isAuthentificated = false;
                    if (!isRetrying)
                    {
                        // Restarts with the requested language, so an auto-detected text is
                        // detected again after re-authentication.
                        this.DoSpeak(text, language, speakOptions, format, true);
                        return;
                    }
                }

                string errorMessage = "Speak operation failed: " + error.Message + Environment.NewLine + error.StackTrace;
                log.Error(errorMessage);
                // Reached on any non-retried failure, including an empty URL or a detection that
                // returned null.
                if (this.SpeakFailedEvent != null)
                {
                    this.SpeakFailedEvent(this.eventSender, new SpeakEventArgs(EventStates.RequestFailed, EventTypes.Speak, null, errorMessage));
                }
            }
        }

        /// <summary>
        /// Returns the detected Language, or null on any failure; sendSuccessEvent false suppresses
        /// only the completed event, while the failed event is still raised.
        /// </summary>
        private Language DoDetectLanguage(string text, bool sendSuccessEvent = true, bool isRetrying = false)
        {
            try
            {
                if (!this.isAuthentificated)
                {
                    log.Debug("Not yet authentficated, geting access token");
                    this.DoAuthentificate();
                }

                log.Debug("Starting Detect Langauge request.");
                using (new OperationContextScope(this.languageServiceClient.InnerChannel))
                {
                    OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = this.authentificationHttpProperty;
                    var detectedLanguageString = this.languageServiceClient.Detect("", text);

                    log.Debug("Detect Language succeded: " + detectedLanguageString);
                    // The service's language-code string is wrapped in a new Language object.
                    var detectedLanguage = new Language(detectedLanguageString);

                    if (this.DetectLanguageCompletedEvent != null)
                    {
                        if (sendSuccessEvent)
                        {
                            this.DetectLanguageCompletedEvent(this.eventSender, new DetectLanguageEventArgs(detectedLanguage, EventStates.RequestFinished));
                        }
                    }

                    return detectedLanguage;
                }
            }
            catch (Exception error)
            {
                // If security token has expired try to get new one and once more try to start the request
                if (error.Message.ToLower().Contains(TokenExpiredErrorMessage.ToLower()))
                {
                    log.Debug("DoSpeak: authentification token has expired.");
                    this.isAuthentificated = false;
                    if (!isRetrying)
                    {
                        // Returns the retry's result, so a successful second attempt hides the
                        // first failure from the caller.
                        return this.DoDetectLanguage(text, sendSuccessEvent, true);
                    }
                }

                string errorMessage = "Detect language operation failed: " + error.Message + Environment.NewLine + error.StackTrace;
                log.Error(errorMessage);
                if (this.DetectLanguageFailedEvent != null)
                {
                    this.DetectLanguageFailedEvent(this.eventSender, new DetectLanguageEventArgs(null, EventStates.RequestFailed, errorMessage));
                }
            }

            // Reached only after a failure that was not retried.
            return null;
        }

        /// <summary>
        /// Returns the completed args, or null after any failure; the failed event carries the
        /// requested from, while the completed args carry the detected language when auto-detection
        /// was used.
        /// </summary>
        private TranslateEventArgs DoTranslate(string text, Language from, Language to, bool sendSuccessEvent = true, bool isRetrying = false)
        {
            try
            {
                if (!this.isAuthentificated)
                {
                    log.Debug("Not yet authentficated, geting access token");
                    this.DoAuthentificate();
                }

                log.Debug("Starting translate request.");
                using (new OperationContextScope(this.languageServiceClient.InnerChannel))
                {
                    OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = this.authentificationHttpProperty;

                    var fromLanguage = from;
                    bool isLanguageAutoDetected = false;
   
                    if (from == Language.DetectLanguage)
                    {
                        isLanguageAutoDetected = true;
                        // Detection opens its own nested scope and, with isRetrying false, gets
                        // its own single retry; its failure raises DetectLanguageFailedEvent
                        // before the exception below raises TranslateFailedEvent as well.
                        fromLanguage = DoDetectLanguage(text, sendSuccessEvent, false);
                        if (fromLanguage == null)
                        {
                            throw new ApplicationException("Can't detect the language of the text.");
                        }
                    }

                    // Sends the text as plain text in the general category, from the resolved
                    // source code to the target code.
                    var translatedText = this.languageServiceClient.Translate("", text, fromLanguage.LanguageCode, to.LanguageCode, DefaultContentType, Category);

                    log.Debug("Translate succeded");

                    var eventArgs = new TranslateEventArgs(text, translatedText, fromLanguage, to, EventStates.RequestFinished, "", isLanguageAutoDetected);
                    if (this.TranslateCompletedEvent != null)
                    {
                        if (sendSuccessEvent)
                        {
                            this.TranslateCompletedEvent(this.eventSender, eventArgs);
                        }
                    }

                    return eventArgs;
                }
            }
            catch (Exception error)
            {
                // If security token has expired try to get new one and once more try to start the request
                if (error.Message.ToLower().Contains(TokenExpiredErrorMessage.ToLower()))
                {
                    log.Debug("DoTranslate: authentification token has expired.");
                    this.isAuthentificated = false;
                    if (!isRetrying)
                    {
                        // Retries with the requested from, so auto-detection also runs again.
                        return this.DoTranslate(text, from, to, sendSuccessEvent, true);
                    }
                }

                string errorMessage = "Translate failed: " + error.Message + Environment.NewLine + error.StackTrace;
                log.Error(errorMessage);
                if (this.TranslateFailedEvent != null)
                {
                    this.TranslateFailedEvent(this.eventSender, new TranslateEventArgs(text, null, from, to, EventStates.RequestFailed, errorMessage));
                }

                return null;
            }
        }

        /// <summary>
        /// Fetches a token, stores it as a "Bearer &lt;token&gt;" Authorization header on a POST
        /// request property, and only then sets the volatile flag, so a thread that sees the flag
        /// as true also sees the new header. Any failure propagates to the calling worker's catch
        /// block.
        /// </summary>
        private void DoAuthentificate()
        {
            log.Debug("Authentificating...");
            AdmAccessToken admAccessToken = this.admAuthentication.GetAccessToken();

            this.accessToken = "Bearer " + admAccessToken.access_token;

            var httpProperty = new HttpRequestMessageProperty();
            httpProperty.Method = "POST";

            httpProperty.Headers.Add("Authorization", this.accessToken);
            this.authentificationHttpProperty = httpProperty;
            this.isAuthentificated = true;

            log.Debug("Authentificated successfuly.");
        }

        /// <summary>
        /// Returns true or throws; checks the text, then both languages, then the length limit.
        /// </summary>
        private bool ValidateArguments(string text, Language from, Language to)
        {
            if (String.IsNullOrWhiteSpace(text))
            {
                throw new ArgumentNullException("text");
            }

            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            if (to == null)
            {
                throw new ArgumentNullException("to");
            }

            this.ValidateTextLength(text);
            return true;
        }

        /// <summary>
        /// The limit is inclusive: with a setting of 100, a 100-character text passes and a
        /// 101-character text throws ArgumentException.
        /// </summary>
        private void ValidateTextLength(string text)
        {
            if (text.Length > this.textMaxLength)
            {
                throw new ArgumentException(String.Format("Text is too long. Text length is {0}, but maximum length is {1}.", text.Length, this.textMaxLength));
            }
        }
        #endregion
    }
}
