/*
 * Implements the notification service on Android by forwarding calls to a Java
 * NotificationFunctions object through Unity's Java bridge. Awake creates that object and turns
 * its logging on, so forwarding methods called before Awake throw NullReferenceException. The
 * parameter, channel and save methods do nothing.
 */
using UnityEngine;

namespace Branono{
	public class NotificationServiceAndroid : MonoBehaviour, INotificationService {
		/* when initializing with Java native services */
		AndroidJavaObject notificationFunctions;

		#region Monobehaviour Life Cycle
		void Awake()
		{
			this.notificationFunctions = new AndroidJavaObject("com.branono.library.notification.NotificationFunctions");
			this.notificationFunctions.Call("setLogger", true);
		}
		#endregion Monobehaviour Life Cycle

		#region Service methods
		public void SetString(string paramName, string paramValue)
		{
		}

		public void SetInteger(string paramName, int paramValue)
		{
		}

		public void SetDate(string paramName, double paramTimestamp)
		{
		}

		public void SubscribeChannel(string paramName)
		{
		}

		public void SendNotificationWhereStringParamEqualsTo(string paramName, string paramValue, string paramMessage, string paramUtm)
		{
			// The four strings are passed in the same order they arrive.
			this.notificationFunctions.Call("sendNotifWhereStringParamEqualsTo", new object[] { paramName, paramValue, paramMessage, paramUtm });
		}

		public void Save()
		{
		}

		public void ScheduleLocalNotification(int paramNotificationId, string paramTitle, string paramMessage, string paramUtm, double paramTimestamp, int paramRecurrence)
		{
			// Arguments go in the Java method's order: message, timestamp as text, title, utm,
			// recurrence, then id.
			this.notificationFunctions.Call("sendLocalNotification", new object[] { paramMessage, paramTimestamp.ToString(), paramTitle, paramUtm, paramRecurrence, paramNotificationId });
		}

		public void ScheduleBadgeNumberUpdate(int paramNotificationId, int paramValue, double paramTimestamp, int paramRecurrence)
		{
			//can not set property on Android
		}

		public void CancelLocalNotification(int paramNotificationId)
		{
			this.notificationFunctions.Call("cancelLocalNotification", new object[] { paramNotificationId });
		}
		#endregion Service methods

	}

}
