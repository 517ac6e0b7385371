/*
 * Bundles one synchronization exchange as an API payload: full new translation records, plus two
 * string lists, one for entries marked as learned and one covering all translations.
 */
using System.Collections.Generic;

namespace NorlaNor.Common
{
    public class SynchronizationBatch : IApiReturnData
    {
        public readonly List<TranslationModel> NewTranslations;
        public readonly List<string> TranslationsMarkedAsLearned;
        public readonly List<string> AllTranslations;

        public SynchronizationBatch(List<TranslationModel> newTranslations, List<string> translationsMarkedAsLearned, 
            List<string> allTranslations)
        {
            // None of the three lists is null-checked, and each is kept by reference.
            NewTranslations = newTranslations;
            TranslationsMarkedAsLearned = translationsMarkedAsLearned;
            AllTranslations = allTranslations;
        }
    }
}
