/*
 * Makes the notification service used by default the Android implementation, unchanged.
 */
using UnityEngine;

namespace Branono{
	public class Notification : NotificationServiceAndroid {
	}
}
