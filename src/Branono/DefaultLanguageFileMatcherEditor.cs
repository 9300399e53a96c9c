/*
 * Picks a locale-style language code from the device's system language, for use as a language
 * filename.
 */
using UnityEngine;

namespace Branono{
	public class DefaultLanguageFileMatcherEditor : ILanguageFileMatcher {
		
		public string GetLanguageFilenameWithLocale (string value)
		{
			// The result comes from Application.systemLanguage; for example
			// SystemLanguage.Portuguese yields "pt_BR".
			switch (Application.systemLanguage)
			{
				case SystemLanguage.Chinese:
					return "zh_CN";
				case SystemLanguage.English:
					return "en_EN";
				case SystemLanguage.French:
					return "fr_FR";
				case SystemLanguage.German:
					return "de_DE";
				case SystemLanguage.Italian:
					return "it_IT";
				case SystemLanguage.Japanese:
					return "ja_JP";
				case SystemLanguage.Korean:
					return "ko_KR";
				case SystemLanguage.Portuguese:
					return "pt_BR";
				case SystemLanguage.Russian:
					return "ru_RU";
				case SystemLanguage.Spanish:
					return "es_ES";
				case SystemLanguage.Turkish:
					return "tr_TR";
				// Unknown and every unlisted language fall back to "en_EN", the same code English
				// gets.
				case SystemLanguage.Unknown:
					return "en_EN";
				default:
					return "en_EN";
			}
		}
	}
}
