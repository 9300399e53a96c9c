/*
 * Provides translated strings from a loaded MO file and derives the device locale and the language
 * filename. Load parses nothing up front: the MoParser reads its file on the first Get.
 * LanguageFilename is computed lazily through LanguageFileMatcher from
 * ServiceLocator.Instance.DeviceInfos.Locale and cached until a new matcher is set.
 */
using UnityEngine;

namespace Branono{
	public class LocalizationService : MonoBehaviour {
		
		private MoParser parser = null;
		
		static string locale = "en_US";
		
		public static string GetLocale()
		{	
			// Also stores the result in the static locale field; unknown or unlisted languages
			// give "en_US".
			switch (Application.systemLanguage)
			{
				case SystemLanguage.Chinese:
					locale = "zh_CN";
					break;
				case SystemLanguage.English:
					locale = "en_US";
					break;
				case SystemLanguage.French:
					locale = "fr_FR";
					break;
				case SystemLanguage.German:
					locale = "de_DE";
					break;
				case SystemLanguage.Italian:
					locale = "it_IT";
					break;
				case SystemLanguage.Japanese:
					locale = "ja_JP";
					break;
				case SystemLanguage.Korean:
					locale = "ko_KR";
					break;
				case SystemLanguage.Portuguese:
					locale = "pt_BR";
					break;
				case SystemLanguage.Russian:
					locale = "ru_RU";
					break;
				case SystemLanguage.Spanish:
					locale = "es_ES";
					break;
				case SystemLanguage.Turkish:
					locale = "tr_TR";
					break;
				case SystemLanguage.Unknown:
					locale = "en_US";
					break;
				default:
					locale = "en_US";
					break;
			}
			
			return locale;
		}
		
		private ILanguageFileMatcher languageFileMatcher;
		public ILanguageFileMatcher LanguageFileMatcher {
			set {
				languageFileMatcher = value;
				// Clearing the cached filename makes the next LanguageFilename read use the new
				// matcher.
				languageFilename = null;
			}
			get {
				if (languageFileMatcher == null) {
					languageFileMatcher = new DefaultLanguageFileMatcher();
				}
				return languageFileMatcher;
			}
		}
		
		private string languageFilename;
		public string LanguageFilename {
			set {
				languageFilename = value;
			}
			get {
				if (languageFilename == null) {
					// Requires ServiceLocator.Instance.DeviceInfos to be set, or this read throws
					// NullReferenceException.
					languageFilename = LanguageFileMatcher.GetLanguageFilenameWithLocale(ServiceLocator.Instance.DeviceInfos.Locale);
				}
				return languageFilename;
			}
		}
		
		public void Load(string path)
		{
			parser = new MoParser(path);
		}
		
		public string Get(string key)
		{
			string result;
			
			// A missing key, an unloaded file or an unreadable file returns the key itself, so
			// untranslated text still shows.
			if (parser != null && parser.Messages != null && parser.Messages.TryGetValue(key, out result))
			{
				return result;
			}
			return key;
		}
	}
}
