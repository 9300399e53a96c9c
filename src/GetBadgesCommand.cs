/*
 * Loads the badge list through the getBadges API method, with no extra variables, and fills the
 * shared BadgesModel from the reply's badges array. It then dispatches ON_GET_BADGES with all,
 * locked and unlocked badges.
 */
using UnityEngine;
using Boomlagoon.JSON;
using strange.extensions.command.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using Branono;
using SocialReward;

public class GetBadgesCommand : ApiCommand
{
	[Inject]
	public BadgesModel ModelBadges { get; set; }

	public GetBadgesCommand()
    {
	}

    public override void Execute()
    {
		Start("getBadges", NativeUIError.INTERNET_API_GET_BADGES, NativeUIError.API_GET_BADGES);
	}
	
	public override void OnFinish(JSONObject data)
	{
		// The model is a singleton, so the list stays available to other commands after this one
		// ends.
		ModelBadges.Create(data.GetArray("badges"));

		dispatcher.Dispatch(ApiEvent.ON_GET_BADGES, BadgesViewData.Create(ModelBadges.Badges, ModelBadges.BadgesLocked, ModelBadges.BadgesUnlocked));
    }
}
