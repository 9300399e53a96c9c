/*
 * Loads the player's profile through getUser into the shared UserModel and applies its settings.
 * OnFinish mutes audio to match the profile and stores the setting locally. It adds or removes
 * local notifications when the preference changes, and passes the newsletter flag and played
 * campaign count to the Parse push component. It then dispatches ON_GET_USER for listeners such as
 * GetProfilCommand.
 */
using UnityEngine;
using Boomlagoon.JSON;
using Parse;
using strange.extensions.command.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using Branono;
using SocialReward;

public class GetUserCommand : ApiCommand
{
    [Inject]
	public UserModel ModelUser { get; set; }

    /// <summary>
    /// These are static, so they persist across command instances and let later runs detect a
    /// change in the notification preference.
    /// </summary>
    private static bool _First     = true;
    private static bool _LocalNotificationsEnabled;

	public GetUserCommand()
    {
	}

    public override void Execute()
    {
		Start("getUser", NativeUIError.INTERNET_API_GET_USER, NativeUIError.API_GET_USER);
	}

	public override void OnFinish(JSONObject data)
	{
		ModelUser.Create(data.GetObject("user"));

		//SOUNDS
		AudioEngine.Instance.Mute = !ModelUser.User.SoundsEnable;
		// Stored locally so that StartUpCommand can mute or unmute audio before any API call.
		LocalSecurity.SetString("sounds_enable", ModelUser.User.SoundsEnable ? "1" : "0", true);

        //NOTIFICATIONS
        if (_First || _LocalNotificationsEnabled != ModelUser.User.LocalNotificationsEnable)
        {
            _First = false;
            if (ModelUser.User.LocalNotificationsEnable)
            {
                dispatcher.Dispatch(NotificationEvent.ADD_LOCAL_NOTIFICATIONS);
            }
            else
            {
                dispatcher.Dispatch(NotificationEvent.REMOVE_LOCAL_NOTIFICATIONS);
            }
        }
        _LocalNotificationsEnabled = ModelUser.User.LocalNotificationsEnable;

        //PARSE.COM
        ParsePushNotif pushNotif = GameObject.Find("ParseInitializeBehaviour").GetComponent<ParsePushNotif>();
        // Runs after ModelUser.Create, so the push component receives the values from this reply.
        pushNotif.setUserInfo(ModelUser.User.NewLetter, ModelUser.User.CampaignsPlayedCount);

        dispatcher.Dispatch(ApiEvent.ON_GET_USER, ModelUser.User);
    }
}
