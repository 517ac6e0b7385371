/*
 * Immutable record of one translated text pair, together with its language pair, its UTC
 * modification time and an identifier. The constructor rejects any null, empty or whitespace-only
 * text, language or identifier with ArgumentNullException. It then stores the trimmed text and
 * language values, so inputs that differ only in surrounding spaces give equal fields.
 */
using System;

namespace NorlaNor.Common
{
    // This model is used for storing translations on the server
    // and transferring translations between the server and the client(s).
    public class TranslationModel : IApiReturnData
    {
        // Original text
        public string OrTxt { get; private set; }

        // Translation text
        public string TrTxt { get; private set; }

        // Language from
        public string LngFrm { get; private set; }

        // Language to
        public string LngTo { get; private set; }

        // Last modified time (UTC)
        public DateTime ModTime { get; private set; }

        // The GUID
        public string Guid { get; private set; }

        public TranslationModel(string orTxt, string trTxt, string lngFrm,
            string lngTo, DateTime modTime, string guid)
        {
            if (String.IsNullOrWhiteSpace(orTxt))
                throw new ArgumentNullException("orTxt");
            if (String.IsNullOrWhiteSpace(trTxt))
                throw new ArgumentNullException("trTxt");
            if (String.IsNullOrWhiteSpace(lngFrm))
                throw new ArgumentNullException("lngFrm");
            if (String.IsNullOrWhiteSpace(lngTo))
                throw new ArgumentNullException("lngTo");
            if (String.IsNullOrWhiteSpace(guid))
                throw new ArgumentNullException("guid");

            // Trimming applies only to the four text fields: Guid is stored exactly as passed, and
            // ModTime is not converted, so its DateTime kind is whatever the caller supplied.
            OrTxt = orTxt.Trim();
            TrTxt = trTxt.Trim();
            LngFrm = lngFrm.Trim();
            LngTo = lngTo.Trim();
            ModTime = modTime;
            Guid = guid;
        }

        /// <summary>
        /// The labels use the expanded names, so an "OriginalText:" entry maps back to OrTxt,
        /// "LanguageCodeFrom:" to LngFrm, and so on.
        /// </summary>
        public override string ToString()
        {
            return String.Format("OriginalText: {0}, TranslationText: {1}, LanguageCodeFrom: {2}, LanguageCodeTo: {3}, LastModifiedTimeUTC: {4}, Guid: {5}",
                OrTxt, TrTxt, LngFrm, LngTo, ModTime, Guid);
        }
    }
}
