/*
 * Bundles a text to translate with its source and destination languages in readonly fields, which
 * the constructor sets once and which cannot change afterwards.
 */
#region

using NorlaNor.Translation.MicrosoftTranslatorClient;

#endregion

namespace NorlaNor.Windows.App
{
	public class TranslateParam
	{
		public readonly string SourceText;
		public readonly Language SourceLanguage;
		public readonly Language DestinationLanguage;


		public TranslateParam(string sourceText, Language sourceLanguage, Language destinationLanguage)
		{
			SourceText = sourceText;
			SourceLanguage = sourceLanguage;
			DestinationLanguage = destinationLanguage;
		}
	}
}
