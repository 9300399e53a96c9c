using UnityEngine;

/// <summary>
/// App log, written to the Unity console.
/// </summary>
public class Logger
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
}
