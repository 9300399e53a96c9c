// Stand-in for the Android Java helper com.branono.library.notification.NotificationFunctions (reached
// through UnityEngine.AndroidJavaObject): the device's alarm list of local notifications, kept for the
// host in NotificationFunctions.Scheduled; each change is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Android {
	/// <summary>One scheduled local notification; Time is in seconds since 1970 (UTC).</summary>
	public class ScheduledNotification {
		public int Id;
		public string Title;
		public string Message;
		public double Time;
		public string Utm;
		public int Recurrence;

		public override string ToString() {
			return "#" + Id + " at " + DateTimeOffset.FromUnixTimeMilliseconds((long)(Time * 1000)).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
				+ " UTC \"" + Title + "\" " + Message + " (utm " + Utm + ", recurrence " + Recurrence + ")";
		}
	}

	[JavaClass("com.branono.library.notification.NotificationFunctions")]
	public class NotificationFunctions {
		// The alarms belong to the device, not to one Java object.
		static readonly List<ScheduledNotification> _Scheduled = new List<ScheduledNotification>();

		/// <summary>Host: the notifications waiting, ordered by id.</summary>
		public static IList<ScheduledNotification> Scheduled { get { return _Scheduled.AsReadOnly(); } }

		public bool Logging { get; private set; }

		public void setLogger(bool enabled) {
			Logging = enabled;
		}

		/// <summary>Schedules (or replaces, for the same id) a local notification.</summary>
		public void sendLocalNotification(string message, string timestamp, string title, string utm, int recurrence, int id) {
			double time;
			if (!double.TryParse(timestamp, NumberStyles.Float, CultureInfo.InvariantCulture, out time)) {
				time = double.Parse(timestamp, NumberStyles.Float, CultureInfo.CurrentCulture);
			}
			_Scheduled.RemoveAll(n => n.Id == id);
			ScheduledNotification notification = new ScheduledNotification { Id = id, Title = title, Message = message, Time = time, Utm = utm, Recurrence = recurrence };
			_Scheduled.Add(notification);
			_Scheduled.Sort((a, b) => a.Id.CompareTo(b.Id));
			Engine.Print("[notification] scheduled " + notification);
		}

		public void cancelLocalNotification(int id) {
			int removed = _Scheduled.RemoveAll(n => n.Id == id);
			Engine.Print("[notification] cancelled #" + id + (removed == 0 ? " (none scheduled)" : string.Empty));
		}

		/// <summary>Asks for a push to every installation whose string parameter has that value.</summary>
		public void sendNotifWhereStringParamEqualsTo(string paramName, string paramValue, string message, string utm) {
			Engine.Print("[notification] push where " + paramName + " = " + paramValue + ": " + message + " (utm " + utm + ")");
		}
	}
}
