#region

using System;
using NorlaNor.Translation.MicrosoftTranslatorClient;

#endregion

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Contains general application events.
    /// </summary>
    public sealed class ApplicationEvents
    {
        /// <summary>
        /// Fires when TextToTranslate needs to be cleared
        /// </summary>
        public event EventHandler ClearInputs;

        /// <summary>
        /// Fires when some component is still starting... to disable UI.
        /// </summary>
        public event EventHandler BeginInitialization;

        /// <summary>
        /// Fires when need to translate.
        /// </summary>
        public event EventHandler TranslateRequested;

        /// <summary>
        /// Fires when text to translate has changed.
        /// </summary>
        public event EventHandler TextToTranslateChanged;

        /// <summary>
        /// Fires when quick translate was requested from another app instance.
        /// </summary>
        public event EventHandler QuickTranslateRequested;

        /// <summary>
        /// Fires when to show main form.
        /// </summary>
        public event EventHandler OpenMainFormRequested;

        /// <summary>
        /// Fires when text to speech is requested.
        /// </summary>
        public event TextToSpeechRequest TextToSpeechRequested;

        /// <summary>
        /// A general event handler type.
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="original"></param>
        /// <param name="translation"></param>
        public delegate void GeneralEventHandler(Language from, Language to, string original, string translation);

        /// <summary>
        /// On application exit read. The code should start in its way to exit...
        /// </summary>
        public event EventHandler ApplicationExitRequested;

        /// <summary>
        /// Fires when learn should be saved
        /// </summary>
        public event GeneralEventHandler SaveToLearningListRequested;

        /// <summary>
        /// The search request handler.
        /// </summary>
        /// <param name="text"></param>
        public delegate void SearchRequestHandler(string text);

        /// <summary>
        /// A search text event handler
        /// </summary>
        public event SearchRequestHandler SearchTextRequested;

        /// <summary>
        /// Fires when need to synchronize.
        /// </summary>
        public event EventHandler SynchronizeRequested;

        /// <summary>
        /// Fires when need to learn now.
        /// </summary>
        public event EventHandler RequestLearningNow;

        /// <summary>
        /// Delegate for events that pass one new setting value and no sender; T is contravariant,
        /// so a handler taking a base type can be used.
        /// </summary>
        public delegate void GenericPropertyHandler<in T>(T parameter);

        /// <summary>
        /// Fires when learning settings are changed.
        /// </summary>
        public event GenericPropertyHandler<bool> LearningSettingsChanged;

        /// <summary>
        /// Fires when learning interval setting is changed.
        /// </summary>
        public event GenericPropertyHandler<ushort> LearningIntervalChanged;

        /// <summary>
        /// Fires when proxy settings setting are changed.
        /// </summary>
        public event EventHandler ProxySettingsChanged;

        /// <summary>
        /// Fires when check for updates option are changed.
        /// </summary>
        public event EventHandler CheckForUpdatesSettingsChanged;

        /// <summary>
        /// Fires when synchronize automatically option are changed.
        /// </summary>
        public event GenericPropertyHandler<bool> SynchronizeAutomaticallySettingChanged;

        /// <summary>
        /// Delegate for speech requests: the text and the language to speak it in.
        /// </summary>
        public delegate void TextToSpeechRequest(string text, Language language);

        /// <summary>
        /// The single shared instance; every component must subscribe and raise through this object
        /// for events to meet.
        /// </summary>
        private static readonly ApplicationEvents Instance;

        /// <summary>
        /// Private so that GetInstance is the only way to get an instance.
        /// </summary>
        private ApplicationEvents() {}

        /// <summary>
        /// The CLR runs a static constructor once, before first use, so Instance is never null when
        /// GetInstance reads it.
        /// </summary>
        static ApplicationEvents()
        {
            Instance = new ApplicationEvents();
        }

        /// <summary>
        /// Returns the static instance of this object.
        /// </summary>
        /// <returns></returns>
        public static ApplicationEvents GetInstance()
        {
            return Instance;
        }

        public void OnSearchTextRequested(string query)
        {
            // The delegate is copied to a local so that a handler unsubscribing between the null
            // check and the call cannot cause a NullReferenceException; every raiser below does
            // the same.
            SearchRequestHandler tmp = SearchTextRequested;

            if (tmp != null)
            {
                // Handlers run synchronously on the caller's thread; an exception in one skips the
                // remaining handlers and reaches the caller.
                tmp(query);
            }
        }

        public void OnLearningRequested(Language languageFrom, Language languageTo, string sourceText,
                                        string translationText)
        {
            GeneralEventHandler tmp = SaveToLearningListRequested;

            if (tmp != null)
            {
                tmp(languageFrom, languageTo, sourceText, translationText);
            }
        }

        public void OnQuickTranslateRequested()
        {
            EventHandler tmp = QuickTranslateRequested;

            if (tmp != null)
            {
                tmp(this, System.EventArgs.Empty);
            }
        }

        public void OnClearInputsRequested()
        {
            EventHandler tmp = ClearInputs;

            if (tmp != null)
            {
                // Unlike the other EventHandler events, the sender here is null, so ClearInputs
                // handlers must not rely on it.
                tmp(null, System.EventArgs.Empty);
            }
        }

        public void OnBeginInitialization()
        {
            EventHandler tmp = BeginInitialization;

            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        public void OnTranslateRequested()
        {
            EventHandler tmp = TranslateRequested;

            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        public void OnTextToTranslateChanged()
        {
            EventHandler tmp = TextToTranslateChanged;

            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed; the text and language are passed through
        /// unchecked.
        /// </summary>
        public void RequestTextToSpeech(string text, Language language)
        {
            TextToSpeechRequest tmp = TextToSpeechRequested;

            if (tmp != null)
            {
                tmp(text, language);
            }
        }

        public void OnOpenMainWindowRequested()
        {
            EventHandler tmp = OpenMainFormRequested;

            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        public void OnApplicationExitRequested()
        {
            EventHandler tmp = ApplicationExitRequested;

            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        public void OnSynchronizeRequested()
        {
            EventHandler tmp = SynchronizeRequested;

            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        public void OnRequestLearningNow()
        {
            EventHandler tmp = RequestLearningNow;

            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        public void OnLearningSettingsChanged(bool isLearningEnabled)
        {
            GenericPropertyHandler<bool> tmp = LearningSettingsChanged;

            if (tmp != null)
            {
                tmp(isLearningEnabled);
            }
        }

        /// <summary>
        /// The ushort limits the interval to 0..65535; zero is not rejected here.
        /// </summary>
        public void OnLearningIntervalChanged(ushort newLearningIntervalMin)
        {
            GenericPropertyHandler<ushort> tmp = LearningIntervalChanged;

            if (tmp != null)
            {
                tmp(newLearningIntervalMin);
            }
        }

        public void OnProxySettingsChanged()
        {
            EventHandler tmp = ProxySettingsChanged;

            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        public void OnCheckForUpdatesSettingsChanged()
        {
            EventHandler tmp = CheckForUpdatesSettingsChanged;

            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        public void OnSynchronizeAutomaticallySettingChanged(bool isAutoSynchronizationEnabled)
        {
            GenericPropertyHandler<bool> tmp = SynchronizeAutomaticallySettingChanged;

            if (tmp != null)
            {
                tmp(isAutoSynchronizationEnabled);
            }
        }
    }
}
