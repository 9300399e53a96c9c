/*
 * Schedules local notifications relative to the user's registration time. Five reward reminders
 * are rows of id, month offset, day offset, hour, tracking query, title, body and alert action.
 * Each row becomes a date counted from the registration day, its id is cancelled, and it is
 * scheduled again only if that date is still ahead of now. A badge-number update under id 0 is
 * then set for 11:00, seven days after registration.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using Branono;
using SocialReward;

/// <summary>
/// Add local notifications command.
/// </summary>
public class AddLocalNotificationsCommand : EventCommand
{
	// DEPENDENCIES
	
	
	[Inject]
	public INotificationService Notification { get; set;}
	
	
	[Inject]
	public UserModel ModelUser { get; set; }
	
	
	// ---
	
	
	public override void Execute ()
	{
		var locale = ServiceLocator.Instance.Localization;
		
		// Weekly Reward
		
		var notifications = new System.Collections.Generic.List<object[]> ();
		
		// id, month, day, hour,        url, title, body, alertAction
		notifications.Add (new object[] {1,     0,    0,   0, "utm_source=notification&utm_medium=wp&utm_campaign=WP1", locale.Get ("APP_NAME"), locale.Get ("LOCAL_NOTIF_PW1"), 0});
		notifications.Add (new object[] {2,     0,    1,  11, "utm_source=notification&utm_medium=wp&utm_campaign=WP2", locale.Get ("APP_NAME"), locale.Get ("LOCAL_NOTIF_PW2"), 0});
		notifications.Add (new object[] {3,     0,    3,   9, "utm_source=notification&utm_medium=wp&utm_campaign=WP3", locale.Get ("APP_NAME"), locale.Get ("LOCAL_NOTIF_PW3"), 0});
		notifications.Add (new object[] {4,     0,    9,  17, "utm_source=notification&utm_medium=wp&utm_campaign=WP4", locale.Get ("APP_NAME"), locale.Get ("LOCAL_NOTIF_PW4"), 0});
		notifications.Add (new object[] {5,     0,   17,  17, "utm_source=notification&utm_medium=wp&utm_campaign=WP5", locale.Get ("APP_NAME"), locale.Get ("LOCAL_NOTIF_PW5"), 0});

		int timestampRegister = ModelUser.User.TimeStampRegister;
		int timestampNow = (int)DateUtils.TimeStamp ();
		int timestampNotification = 0;
		
		// Registration is stored as seconds since 1970. Rows with an offset use only its date
		// part, so the row's hour replaces the registration time.
		var dateRegister = new DateTime (1970, 1, 1, 0, 0, 0).AddSeconds (timestampRegister);
		DateTime dateNotification;
		
		foreach (object[] notif in notifications)
		{
			int id = (int)notif [0];
			int month = (int)notif [1];
			int day = (int)notif [2];
			int hour = (int)notif [3];
			string url = (string)notif [4];
			string title = (string)notif [5];
			string body = (string)notif [6];
			int alertAction = (int)notif[7];
			
			// A row of all zeros means "just after registration": registration time plus 10
			// seconds. For anyone registered earlier than that, the date is past, so the row is
			// only cancelled. Otherwise, for example, day 3 hour 9 with registration on day D at
			// 15:30 gives day D+3 at 09:00.
			if (month > 0 || day > 0 || hour > 0)
			{
				dateNotification = new DateTime (dateRegister.Year, dateRegister.Month, dateRegister.Day, hour, 0, 0).AddMonths (month).AddDays (day);
			}
			else
			{
				dateNotification = new DateTime (dateRegister.Year, dateRegister.Month, dateRegister.Day, dateRegister.Hour, dateRegister.Minute, dateRegister.Second).AddSeconds (10);
			}
			
			timestampNotification = (int)DateUtils.TimeStamp (dateNotification);
			
			// Cancelling first lets a rerun replace earlier copies and drop rows whose time has
			// passed.
			Notification.CancelLocalNotification (id);
			
			if (timestampNotification > timestampNow)
			{
				Notification.ScheduleLocalNotification (id, title, body, url, timestampNotification, alertAction);
			} 
		}

		// Reset Secret Reward
		var dateResetReward = new DateTime (dateRegister.Year, dateRegister.Month, dateRegister.Day, 11, 0, 0).AddDays (7);
		var timestampResetReward  = (int)DateUtils.TimeStamp (dateResetReward);
		Notification.CancelLocalNotification (0);
		Notification.ScheduleBadgeNumberUpdate (0, 1, timestampResetReward, 2);
	}
}
