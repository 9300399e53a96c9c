/*
 * Shows the profile view and builds it at once from the user already held in UserModel, without
 * any request; Build is called with the cache flag set.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using SocialReward;

public class BuildViewProfilCommand : BuildViewCommand
{
	public static ProfilViewData CACHE_DATA;
	
	[Inject] public UserModel ModelUser { get; set; }
	
	public BuildViewProfilCommand() {}

	public override void Execute()
	{
		base.Execute();
		Build(ProfilViewData.Create(ModelUser.User), true);
	}
	
	private void _OnGetProfil(IEvent evt)
	{
		dispatcher.RemoveListener(ApiEvent.ON_GET_PROFIL, _OnGetProfil);
		Build(CACHE_DATA = evt.data as ProfilViewData);
	}
}
