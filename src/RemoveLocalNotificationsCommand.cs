/*
 * Cancels local notifications 0 to 5: the ids AddLocalNotificationsCommand uses for the
 * badge-number update (0) and the five reward reminders (1 to 5).
 */
using UnityEngine;
using strange.extensions.command.impl;
using Branono;
using SocialReward;

/// <summary>
/// Remove local notifications command.
/// </summary>
public class RemoveLocalNotificationsCommand : EventCommand
{
	// DEPENDENCIES
	
	
	[Inject]
	public INotificationService Notification { get; set;}
	
	
	// ---
	
	
	public override void Execute()
	{
		Notification.CancelLocalNotification (0);
		Notification.CancelLocalNotification (1);
		Notification.CancelLocalNotification (2);
		Notification.CancelLocalNotification (3);
		Notification.CancelLocalNotification (4);
		Notification.CancelLocalNotification (5);
	}
}
