/*
 * Entity row recording one translation: its languages, the original and translated text, and an
 * optional date added.
 */
using System;

namespace NorlaNor.Windows.App.Data
{
    public class TranslateHistory
    {
        public int ID { get; set; }
        public string LanguageFrom { get; set; }
        public string LanguageTo { get; set; }
        public string OriginalText { get; set; }
        public string Translation { get; set; }
        public Nullable<System.DateTime> DateAdded { get; set; }
    }
}
