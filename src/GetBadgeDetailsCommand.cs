/*
 * Fetches the details of one badge. Execute sends the payload's id as badge_id to getBadgeDetails.
 * OnFinish builds a BadgeData from the reply's badge object, copies the image, action and locked
 * state from the request payload, and dispatches ON_GET_BADGE_DETAILS.
 */
using System;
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

public class GetBadgeDetailsCommand : ApiCommand
{
    /// <summary>
    /// Kept from Execute because OnFinish copies its image, action and locked state into the
    /// result.
    /// </summary>
    private BadgeData _Data;

	public GetBadgeDetailsCommand()
    {
	}

    public override void Execute()
    {
        _Data = evt.data as BadgeData;

		RemoteVariables remoteVariables = new RemoteVariables(string.Empty);
		remoteVariables.Add("badge_id", _Data.Id.ToString());

		Start("getBadgeDetails", NativeUIError.INTERNET_API_GET_BADGE_DETAILS, NativeUIError.API_GET_BADGE_DETAILS, remoteVariables);
    }
	
	public override void OnFinish(JSONObject data)
	{
		BadgeData badgeData = BadgeData.FromJSON(data.GetObject("badge"));
		badgeData.Image = _Data.Image;
		badgeData.Action = _Data.Action;
		badgeData.IsLocked = _Data.IsLocked;

		dispatcher.Dispatch(ApiEvent.ON_GET_BADGE_DETAILS, BadgeDetailsViewData.Create(badgeData));
    }
}
