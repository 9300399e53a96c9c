namespace Branono
{
	/// <summary>
	/// Local notifications of the device; ids are chosen by the caller, so scheduling an id again
	/// after cancelling it replaces the earlier notification.
	/// </summary>
	public interface INotificationService
	{
		void ScheduleLocalNotification(int paramNotificationId, string paramTitle, string paramMessage, string paramUtm, double paramTimestamp, int paramRecurrence);

		void ScheduleBadgeNumberUpdate(int paramNotificationId, int paramValue, double paramTimestamp, int paramRecurrence);

		void CancelLocalNotification(int paramNotificationId);
	}
}
