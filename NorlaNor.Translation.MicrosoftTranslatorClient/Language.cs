/*
 * Describes a translation language by its code and display name, using a fixed table of known
 * codes. The public constructor maps any code onto that table, so codes that differ only in case
 * give equal languages spelled as in the table. Unknown codes are kept and shown as themselves.
 * Equality, hashing and the operators all compare codes without regard to case, and ToString gives
 * the name.
 */
namespace NorlaNor.Translation.MicrosoftTranslatorClient
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A language of the Microsoft Translator V2 service, known by its code. Two languages are equal when their codes are.
    /// </summary>
    public class Language
    {
        #region Properties and fields

        /// <summary>
        /// Keys are compared without regard to case, so a lookup for "EN" or "en" finds the same
        /// entry.
        /// </summary>
        private static readonly Dictionary<string, string> LanguageNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "ar", "Arabic" }, { "bg", "Bulgarian" }, { "ca", "Catalan" }, { "zh-CHS", "Chinese Simplified" },
                { "zh-CHT", "Chinese Traditional" }, { "cs", "Czech" }, { "da", "Danish" }, { "nl", "Dutch" },
                { "en", "English" }, { "et", "Estonian" }, { "fi", "Finnish" }, { "fr", "French" },
                { "de", "German" }, { "el", "Greek" }, { "ht", "Haitian Creole" }, { "he", "Hebrew" },
                { "hi", "Hindi" }, { "mww", "Hmong Daw" }, { "hu", "Hungarian" }, { "id", "Indonesian" },
                { "it", "Italian" }, { "ja", "Japanese" }, { "tlh", "Klingon" }, { "tlh-Qaak", "Klingon (pIqaD)" },
                { "ko", "Korean" }, { "lv", "Latvian" }, { "lt", "Lithuanian" }, { "ms", "Malay" },
                { "mt", "Maltese" }, { "no", "Norwegian" }, { "fa", "Persian" }, { "pl", "Polish" },
                { "pt", "Portuguese" }, { "ro", "Romanian" }, { "ru", "Russian" }, { "sk", "Slovak" },
                { "sl", "Slovenian" }, { "es", "Spanish" }, { "sv", "Swedish" }, { "th", "Thai" },
                { "tr", "Turkish" }, { "uk", "Ukrainian" }, { "ur", "Urdu" }, { "vi", "Vietnamese" },
                { "cy", "Welsh" }
            };

        /// <summary>
        /// The empty code stands for detection; the public constructor gives this same name for a
        /// null or empty code.
        /// </summary>
        public static readonly Language DetectLanguage = new Language(string.Empty, "Detect language");

        /// <summary>
        /// Built from the table alone, so it has no detection entry, and it is sorted by display
        /// name rather than by code.
        /// </summary>
        public static readonly IEnumerable<Language> AllSupportedLanguages = LanguageNames
            .Select(pair => new Language(pair.Key, pair.Value))
            .OrderBy(language => language.LanguageName)
            .ToList();

        public readonly string LanguageCode;
        public readonly string LanguageName;

        #endregion

        #region Construction

        public Language(string languageCode)
        {
            this.LanguageCode = languageCode ?? string.Empty;

            string languageName;
            if (this.LanguageCode.Length == 0)
            {
                this.LanguageName = DetectLanguage.LanguageName;
            }
            else if (LanguageNames.TryGetValue(this.LanguageCode, out languageName))
            {
                // Replaces the caller's spelling with the table key, e.g. "ZH-chs" becomes
                // "zh-CHS", so the stored code keeps the table's case.
                this.LanguageCode = LanguageNames.Keys.First(code => code.Equals(this.LanguageCode, StringComparison.OrdinalIgnoreCase));
                this.LanguageName = languageName;
            }
            else
            {
                // An unknown code is kept as given and also serves as the display name.
                this.LanguageName = this.LanguageCode;
            }
        }

        /// <summary>
        /// Takes the name as given, with no table lookup, for the static entries.
        /// </summary>
        private Language(string languageCode, string languageName)
        {
            this.LanguageCode = languageCode;
            this.LanguageName = languageName;
        }

        #endregion

        #region Equality

        public static bool operator ==(Language left, Language right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            // Reached only with two non-null operands; e.g. "en" and "EN" compare equal here.
            return left.LanguageCode.Equals(right.LanguageCode, StringComparison.OrdinalIgnoreCase);
        }

        public static bool operator !=(Language left, Language right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            // A null or non-Language argument becomes null here, which the operator treats as
            // unequal to this instance.
            return this == obj as Language;
        }

        public override int GetHashCode()
        {
            return this.LanguageCode.ToUpperInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return this.LanguageName;
        }

        #endregion
    }
}
