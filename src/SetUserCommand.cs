/*
 * Sends the user's edited settings to the server and applies them when the request finishes. The
 * model is replaced, local notifications are added or removed, and sound is saved and muted or
 * unmuted. ApiCommand.EXECUTED stays true from Execute until OnFinish ends.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Boomlagoon.JSON;
using Branono;
using SocialReward;

/// <summary>
/// Set user command.
/// </summary>
public class SetUserCommand : ApiCommand
{
	[Inject]
	public UserModel ModelUser { get; set; }
	
	private UserData _Data;
	private bool _LocalNotificationsUpdated;
	private bool _SoundsUpdated;
	
	
	// ---
	
	
	public SetUserCommand()
	{
	}
	
	
	// ---
	
	
	public override void Execute()
	{
		ApiCommand.EXECUTED = true;

		_Data = evt.data as UserData;
		
		// Changes are detected here, before OnFinish replaces ModelUser.User, because after that
		// both sides would be the same object. Only a changed flag triggers its side effect.
		_LocalNotificationsUpdated = (ModelUser.User.LocalNotificationsEnable != _Data.LocalNotificationsEnable);
		_SoundsUpdated = (ModelUser.User.SoundsEnable != _Data.SoundsEnable);
		
		var variables = new RemoteVariables (string.Empty);
		variables.Add ("firstname", _Data.FirstName);
		variables.Add ("lastname", _Data.LastName);
		variables.Add ("email", _Data.Email);
		variables.Add ("phone", _Data.Phone);
		// Booleans are sent as 1 or 0.
		variables.Add ("is_customer", _Data.IsCustomer ? "1" : "0");
		variables.Add ("local_notifications_enable", _Data.LocalNotificationsEnable ? "1" : "0");
		variables.Add ("sounds_enable", _Data.SoundsEnable ? "1" : "0");
		
		Start ("setUser", NativeUIError.INTERNET_API_SET_USER, NativeUIError.API_SET_USER, variables);
	}
	
	
	public override void OnFinish (JSONObject data)
	{
		ModelUser.User = _Data;
		
		if (_LocalNotificationsUpdated)
		{
			if (ModelUser.User.LocalNotificationsEnable)
			{
				dispatcher.Dispatch (NotificationEvent.ADD_LOCAL_NOTIFICATIONS);
			}
			else
			{
				dispatcher.Dispatch (NotificationEvent.REMOVE_LOCAL_NOTIFICATIONS);
			}
		}
		
		if (_SoundsUpdated)
		{
			LocalSecurity.SetString("sounds_enable", _Data.SoundsEnable ? "1" : "0", true);
			AudioEngine.Instance.Mute = !_Data.SoundsEnable;
		}
		
		dispatcher.Dispatch (ApiEvent.ON_SET_USER, ModelUser.User);

		ApiCommand.EXECUTED = false;
	}
}
