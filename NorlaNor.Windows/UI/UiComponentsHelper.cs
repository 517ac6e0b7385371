/*
 * Fills language combo boxes from the translator client's supported-language list and selects a
 * given language in them. InitLanguageComboBox clears and refills the items, optionally putting
 * the detect-language entry first, then calls SelectLanguageInTheList.
 */
using System.Linq;
using System.Windows.Forms;
using NorlaNor.Translation.MicrosoftTranslatorClient;

namespace NorlaNor.Windows.UI
{
    public class UiComponentsHelper
    {
        /// <summary>
        /// Selects the first item equal to languageToSet, otherwise index 0. That item is the
        /// detect entry only when it was added; otherwise it is the first supported language.
        /// </summary>
        public static void SelectLanguageInTheList(ComboBox comboBox, Language languageToSet)
        {
            for (var i = 0; i < comboBox.Items.Count; i++)
            {
                var language = comboBox.Items[i] as Language;
                if (language != null && language == languageToSet)
                {
                    comboBox.SelectedIndex = i;
                    return;
                }
            }

            // Nothing found, select detect language by default
            comboBox.SelectedIndex = 0;
        }

        public static void InitLanguageComboBox(ComboBox toInit, bool shouldAddDetectLanguage, Language selectedLanguage)
        {
            toInit.Items.Clear();

            if (shouldAddDetectLanguage)
            {
                toInit.Items.Add(Language.DetectLanguage);
            }

            var languages = Language.AllSupportedLanguages.ToArray();
            toInit.Items.AddRange(languages);

            SelectLanguageInTheList(toInit, selectedLanguage);
        }
    }
}
