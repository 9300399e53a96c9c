namespace Branono
{
	/// <summary>
	/// Picks the catalogue from the language part of the locale, with the same names as the editor
	/// matcher: "en_US" gives "en_EN", "fr_CA" gives "fr_FR"; unknown or empty gives "en_EN".
	/// </summary>
	public class DefaultLanguageFileMatcherAndroid : ILanguageFileMatcher
	{
		public string GetLanguageFilenameWithLocale(string value)
		{
			string language = string.IsNullOrEmpty(value) ? string.Empty : value.Split('_', '-')[0].ToLowerInvariant();

			switch (language)
			{
				case "zh":
					return "zh_CN";
				case "en":
					return "en_EN";
				case "fr":
					return "fr_FR";
				case "de":
					return "de_DE";
				case "it":
					return "it_IT";
				case "ja":
					return "ja_JP";
				case "ko":
					return "ko_KR";
				case "pt":
					return "pt_BR";
				case "ru":
					return "ru_RU";
				case "es":
					return "es_ES";
				case "tr":
					return "tr_TR";
				default:
					return "en_EN";
			}
		}
	}
}
