/*
 * Implements the notification service on iOS by calling three native functions linked into the app
 * binary through DllImport("__Internal"). Only scheduling, badge updates and cancellation reach
 * native code; the parameter, channel, save and server-notification methods do nothing.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace Branono{
	public class NotificationServiceIOS : MonoBehaviour, INotificationService {
		/* interfacing with iOS native plugin */
		[DllImport("__Internal")]
		static extern void ALULocalNotificationService_scheduleLocalNotification(int notificationId, string message, string utm, double timestamp, int recurrence);

		/// <summary>
		/// Each extern must match a native function of the same name and signature built into the
		/// app, or calling it fails at run time.
		/// </summary>
		[DllImport("__Internal")]
		static extern void ALULocalNotificationService_scheduleBadgeNumberUpdate(int notificationId, int value, double timestamp, int recurrence);

		[DllImport("__Internal")]
		static extern void ALULocalNotificationService_cancelLocalNotification(int notificationId);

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
		}

		public void Save()
		{
		}

		public void ScheduleLocalNotification(int paramNotificationId, string paramTitle, string paramMessage, string paramUtm, double paramTimestamp, int paramRecurrence)
		{
			// The native function takes id, message, utm, timestamp and recurrence, in that order.
			ALULocalNotificationService_scheduleLocalNotification(paramNotificationId, paramMessage, paramUtm, paramTimestamp, paramRecurrence);
		}

		public void ScheduleBadgeNumberUpdate(int paramNotificationId, int paramValue, double paramTimestamp, int paramRecurrence)
		{
			ALULocalNotificationService_scheduleBadgeNumberUpdate(paramNotificationId, paramValue, paramTimestamp, paramRecurrence);
		}

		public void CancelLocalNotification(int paramNotificationId)
		{
			ALULocalNotificationService_cancelLocalNotification(paramNotificationId);
		}
		#endregion Service methods
	}

}
