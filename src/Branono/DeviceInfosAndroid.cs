using UnityEngine;

namespace Branono
{
	/// <summary>
	/// Device infos on Android: the locale follows the system language.
	/// </summary>
	public class DeviceInfosAndroid : DeviceInfosBase
	{
		public DeviceInfosAndroid()
		{
			Locale = LocalizationService.GetLocale();
		}
	}
}
