/*
 * Fetches the current player's ranking entry through getMyRank, filtered by friends and period
 * from the RankData payload. OnFinish reads the reply's total and first user and marks that user
 * as the player when the ids match. It dispatches ON_GET_MY_RANK, which GetRankingCommand listens
 * for.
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

public class GetMyRankCommand : ApiCommand
{
	[Inject]
	public UserModel ModelUser { get; set; }

    private RankData _Data;

	public GetMyRankCommand()
    {
	}

    public override void Execute()
    {
        _Data = evt.data as RankData;

		RemoteVariables remoteVariables = new RemoteVariables(string.Empty);
		// The API takes the friends filter as "1" or "0", not as a boolean.
		remoteVariables.Add("isFriends", _Data.IsFriends ? "1" : "0");
		remoteVariables.Add("period", _Data.GetStringPeriod());

		Start("getMyRank", NativeUIError.INTERNET_API_GET_MY_RANK, NativeUIError.API_GET_MY_RANK, remoteVariables);
    }
	
	public override void OnFinish(JSONObject data)
	{
		int total = Convert.ToInt32(data.GetNumber("total"));
		JSONArray users = data.GetArray("users");
		int userId = ModelUser.User.Id;

		// With no first user, the dispatch carries a null entry and a total of 0, which
		// GetRankingCommand treats as an empty ranking.
		if (users != null && users.Length > 0 && users[0] != null)
		{
			UserData me = new UserData();
			me.FromJSON(users[0].Obj);
			me.IsMe = me.Id.Equals(userId);
			if (me.IsMe)
			{
				// The Facebook id is copied from the local model only for a confirmed match.
				me.FacebookId = ModelUser.User.FacebookId;
			}
			dispatcher.Dispatch(ApiEvent.ON_GET_MY_RANK, RankingViewData.CreateMe(me, total));
		}
		else
		{
			dispatcher.Dispatch(ApiEvent.ON_GET_MY_RANK, RankingViewData.CreateMe(null, 0));
		}
    }
}
