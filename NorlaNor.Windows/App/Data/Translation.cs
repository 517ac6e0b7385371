/*
 * Entity for a stored translation pair, linked to its Category through CategoryID, with a show
 * count, an enabled flag, dates and sync fields.
 */
using System;

namespace NorlaNor.Windows.App.Data
{
    public class Translation
    {
        public int ID { get; set; }
        public string LanguageFrom { get; set; }
        public string LanguageTo { get; set; }
        public string TextFrom { get; set; }
        public string TextTo { get; set; }
        public bool IsEnabled { get; set; }
        public int ShowCount { get; set; }
        public int CategoryID { get; set; }
        public System.DateTime DateAdded { get; set; }
        /// <summary>
        /// Nullable, unlike DateAdded and DateUpdatedUTC, so rows may have no value for this date.
        /// </summary>
        public Nullable<System.DateTime> DateLearned { get; set; }
        public System.DateTime DateUpdatedUTC { get; set; }
        public bool IsSynced { get; set; }
        public string RecordGUID { get; set; }

        public virtual Category Category { get; set; }
    }
}
