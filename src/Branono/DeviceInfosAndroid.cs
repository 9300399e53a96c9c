using UnityEngine;

namespace Branono
{
	/// <summary>
	/// Device infos on Android: the locale follows the system language.
	/// </summary>
	public class DeviceInfosAndroid : DeviceInfosBase
	{
		protected override void Awake()
		{
			base.Awake();
			Locale = LocalizationService.GetLocale();
		}
	}
}
