/*
 * Maps each supported translation language to an installed Windows keyboard layout, and switches
 * the current input language to match when the user setting allows it. The mapping is built once,
 * in the static constructor, from the layouts installed at that moment, so layouts added later are
 * not seen by this process.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorlaNor.Windows.Properties;
using Language = NorlaNor.Translation.MicrosoftTranslatorClient.Language;

namespace NorlaNor.Windows.App
{
    public class KeyboardLayoutManager : IKeyboardLayoutManager
    {
        private static readonly Dictionary<Language, InputLanguage> LanguageToInputLayoutMapping;

        static KeyboardLayoutManager()
        {
            LanguageToInputLayoutMapping = new Dictionary<Language, InputLanguage>();
            InitLayoutMapping();
        }

        protected Settings AppSettings = Settings.Default;

        public InputLanguage GetInputLanguage(Language language)
        {
            if (LanguageToInputLayoutMapping.ContainsKey(language))
            {
                return LanguageToInputLayoutMapping[language];
            }

            return null;
        }

        /// <summary>
        /// Switches current OS keyboard layout to given language.
        /// </summary>
        /// <param name="language"></param>
        public void SetInputLanguage(Language language)
        {
            // The null check must stay before GetInputLanguage, because ContainsKey throws on a
            // null key; nothing changes when switching is off or no layout is mapped.
            if (!AppSettings.AutomaticKeyboardLayoutSwitchEnabled)
            {
                return;
            }

            if (language == null)
            {
                return;
            }

            InputLanguage layout = GetInputLanguage(language);
            if (layout != null)
            {
                InputLanguage.CurrentInputLanguage = layout;
            }
        }

        private static void InitLayoutMapping()
        {
            LanguageToInputLayoutMapping.Clear();

            // For each language, the first installed layout that matches wins and the inner loop
            // stops, so a language gets at most one layout, and languages with no match stay
            // unmapped.
            foreach (Language language in Language.AllSupportedLanguages)
            {
                foreach (InputLanguage layout in InputLanguage.InstalledInputLanguages)
                {
                    if (IsLanguageMatchLayout(language, layout))
                    {
                        LanguageToInputLayoutMapping.Add(language, layout);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A layout matches on its culture name or its parent culture name, ignoring case. For
        /// example, an "en-US" layout has the parent "en", so it matches a language whose code is
        /// "en".
        /// </summary>
        private static bool IsLanguageMatchLayout(Language language, InputLanguage layout)
        {
            if (layout.Culture.Name.Equals(language.LanguageCode, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (layout.Culture.Parent.Name.Equals(language.LanguageCode, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }
    }
}
