using UnityEngine;

/// <summary>
/// Last known connectivity. Connected starts false, so the first call checks the device.
/// </summary>
public class Internet
{
	public static bool Connected = false;

	/// <summary>
	/// Asks the device whether a network is reachable and stores the answer in Connected. The url
	/// names the host the caller wants to reach; only the device's reachability is checked.
	/// </summary>
	public static bool CheckForConnection(string url)
	{
		Connected = (Application.internetReachability != NetworkReachability.NotReachable);
		return Connected;
	}
}
