/*
 * Makes random GUID-based identifiers of 32 hex digits without hyphens, optionally prefixed by a
 * URL and an underscore.
 */
using System;

public class UniqueID
{
	public UniqueID ()
	{
		// Do nothing.
	}
	
	public static string Generate ()
	{
		return Guid.NewGuid().ToString("N");
	}
	
	public static string Generate (string sourceUrl)
	{
		return String.Format("{0}_{1:N}", 
			sourceUrl, 
			Guid.NewGuid());
	}
}
