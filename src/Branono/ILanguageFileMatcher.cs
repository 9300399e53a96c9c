namespace Branono
{
	/// <summary>
	/// Maps a device locale such as "en_US" to the name of a language catalogue.
	/// </summary>
	public interface ILanguageFileMatcher
	{
		string GetLanguageFilenameWithLocale(string value);
	}
}
