/*
 * Builds profile view data without calling the API itself. It dispatches GET_USER, waits for
 * ON_GET_USER, then dispatches ON_GET_PROFIL with the refreshed user from the shared UserModel.
 */
using UnityEngine;
using Boomlagoon.JSON;
using Facebook.MiniJSON;
using strange.extensions.command.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using Branono;
using SocialReward;

public class GetProfilCommand : EventCommand
{
	[Inject]
	public UserModel ModelUser { get; set; }

	public GetProfilCommand()
    {
	}
	
	public override void Execute()
	{
		// Retained until _OnGetUser runs, so the listener's owner outlives Execute.
		Retain();
		
		// Event call
        dispatcher.AddListener(ApiEvent.ON_GET_USER, _OnGetUser);
		dispatcher.Dispatch(ApiEvent.GET_USER);
	}
	
	private void _OnGetUser(IEvent evt)
	{
		Release();

        dispatcher.RemoveListener(ApiEvent.ON_GET_USER, _OnGetUser);
        dispatcher.Dispatch(ApiEvent.ON_GET_PROFIL, ProfilViewData.Create(ModelUser.User));
	}
}
