/*
 * Fetches one page of other players' rankings through getRank, using the friends filter, period,
 * offset and limit from the RankData payload. OnFinish converts every user in the reply into
 * UserData, flags the player's own entry by id and dispatches ON_GET_RANK with the array and the
 * total.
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

public class GetRankCommand : ApiCommand
{
	[Inject]
	public UserModel ModelUser { get; set; }

    private RankData _Data;

	public GetRankCommand()
    {
	}

    public override void Execute()
    {
        _Data = evt.data as RankData;

		RemoteVariables remoteVariables = new RemoteVariables(string.Empty);
		remoteVariables.Add("isFriends", _Data.IsFriends ? "1" : "0");
        remoteVariables.Add("period", _Data.GetStringPeriod());
		// Offset and limit are sent as decimal text, as GetRankingCommand computed them.
		remoteVariables.Add("offset", _Data.Offset.ToString());
		remoteVariables.Add("limit", _Data.Limit.ToString());

        Start("getRank", NativeUIError.INTERNET_API_GET_RANK, NativeUIError.API_GET_RANK, remoteVariables);
	}
	
	public override void OnFinish(JSONObject data)
	{
		int total = Convert.ToInt32(data.GetNumber("total"));
		JSONArray users = data.GetArray("users");
		int maxUsers = users.Length;
        UserData[] usersData = new UserData[maxUsers];
		int userId = ModelUser.User.Id;

		// Fills the array from the last index down. Example: 3 users give indices 2, 1, then 0,
		// and the post-decrement ends the loop at -1.
		while (maxUsers-- > 0)
		{
			usersData[maxUsers] = new UserData();
            usersData[maxUsers].FromJSON(users[maxUsers].Obj);
            usersData[maxUsers].IsMe = usersData[maxUsers].Id.Equals(userId);
		}

		dispatcher.Dispatch(ApiEvent.ON_GET_RANK, RankingViewData.CreateOthers(usersData, total));
    }
}
