/*
 * Declares storage of translations to learn. Entries are added with or without a given guid and
 * listed as new, random or all. They are marked as synced or learned, or removed, by lists of
 * strings, and an isSync flag is passed on the calls that change them.
 */
using System.Collections.Generic;
using NorlaNor.Common;
using NorlaNor.Translation.MicrosoftTranslatorClient;

namespace NorlaNor.Windows.App
{
    /// <summary>
    /// Keeps the list of translations to learn.
    /// </summary>
    public interface ILearningManager
    {
        void StoreEntryToLearn(Language langFrom, Language langTo, string text, string translation);

        void StoreEntryToLearn(Language langFrom, Language langTo, string text, string translation, string guid);

        void OnSaveToLearningListRequested(Language from, Language to, string original, string translation);

        List<TranslationModel> GetTranslationToLearn();

        List<string> GetTranslationsMarkedAsLearned();

        void Remove(List<string> translations, bool isSync);

        void RemoveAll(bool isSync);

        List<TranslationModel> ListNew();

        void MarkAsSynced(List<string> translations);

        void MarkAsLearned(List<string> translationsToMarkAsLearned, bool isSync);

        List<TranslationModel> GetRandomTranslationsToLearn();
    }
}
