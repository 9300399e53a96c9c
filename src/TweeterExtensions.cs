/*
 * Provides string helpers for display names: truncating, handling a leading "@" and taking the
 * first word.
 */
using UnityEngine;

public static class TweeterExtensions
{
	public static string Truncate(this string mString, int length)
	{
		// The "@" is removed only when the string is too long, so "@abcdef" cut to 3 becomes
		// "abc", while a short "@ab" keeps its "@".
		return mString.Length>length ? mString.RemoveAtSymbol().Substring(0, length) : mString;
	}
	
	public static string RemoveAtSymbol(this string mString)
	{
		return mString.StartsWith("@") ? mString.Substring(1) : mString;
	}

	public static string PrefixPeriod(this string mString)
	{
		return mString.StartsWith("@") ? "."+mString : mString;
	}
	
	public static string GetFirstName(this string mString)
	{
		// Returns the text before the first space, or the whole string when it has no space.
		return mString.Split(' ')[0];
	}
}
