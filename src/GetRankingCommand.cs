/*
 * Assembles a ranking page from two chained events. It first requests the player's own entry
 * through GET_MY_RANK, then uses the returned total to choose a page and request the other users
 * through GET_RANK. The results are merged into the shared RankingModel. The command stays
 * retained across both replies and releases after dispatching ON_GET_RANKING. Listeners are added
 * just before each dispatch and removed at the top of each handler.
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

public class GetRankingCommand : EventCommand
{
	[Inject]
	public RankingModel ModelRanking { get; set; }

	private RankPeriod _Period;
	private bool _IsFriends;
	private int _Limit;
	private int _Offset;
	private UserData _Me;
    private UserData[] _Users;
	private int _Total;
	private int _Page;
	private int _PageLength;

	public GetRankingCommand()
    {
	}
	
	public override void Execute()
	{
		RankData rankData = evt.data as RankData;
		_Period = rankData.Period;
		_IsFriends = rankData.IsFriends;
		_Limit = rankData.Limit;
		_Offset = rankData.Offset;
		// A negative offset is clamped to 0, which also clears the model in _GetMe.
		if (_Offset < 0) _Offset = 0;

		// Kept until the replies have arrived and the ranking is sent.
		Retain();
        _GetMe();
    }

	private void _GetMe()
	{
		// Offset 0 means a fresh ranking, so previously loaded users are dropped.
		if (_Offset == 0)
		{
			ModelRanking.DeleteUsers();
		}

		dispatcher.AddListener(ApiEvent.ON_GET_MY_RANK, _OnGetMe);
        dispatcher.Dispatch(ApiEvent.GET_MY_RANK, RankData.Create(_Period, _IsFriends));
	}
	
	private void _GetOthers()
	{
		// Snaps the offset to a page boundary. Example: offset 20, total 100 and limit 10 give a
		// page length of 10, page (int)(20 / 100 * 10) = 2, and offset 10 * 2 = 20.
		_Page = (int)((float)_Offset / _Total * _PageLength);
		_Offset = _Limit * _Page;
		if (_Offset < 0) _Offset = 0;

		dispatcher.AddListener(ApiEvent.ON_GET_RANK, _OnGetOthers);
        dispatcher.Dispatch(ApiEvent.GET_RANK, RankData.Create(_Period, _IsFriends, _Limit, _Offset));
	}
	
	private void _OnGetMe(IEvent evt)
	{
        dispatcher.RemoveListener(ApiEvent.ON_GET_MY_RANK, _OnGetMe);

		RankingViewData viewData = evt.data as RankingViewData;
		_Me = viewData.Me;
		_Total = viewData.Total;
		// The page count rounds up, so a total of 95 with a limit of 10 gives 10 pages.
		_PageLength = Mathf.CeilToInt((float)_Total / _Limit);

		// With no entry for the player, an empty ranking is sent and no page request is made.
		if(_Me != null)
		{
			_GetOthers();
		}
		else
		{
			ModelRanking.DeleteUsers();
			dispatcher.Dispatch(ApiEvent.ON_GET_RANKING, RankingViewData.Create(null, null, 0, 0, 0));
			Release();
		}
	}

	private void _OnGetOthers(IEvent evt)
	{
        dispatcher.RemoveListener(ApiEvent.ON_GET_RANK, _OnGetOthers);

		RankingViewData viewData = evt.data as RankingViewData;
		_Users = viewData.Users;
		ModelRanking.RefreshUsers(_Users);

		// On duplicates, the ranking restarts from offset 0 with a limit widened to cover the
		// skipped rows, and the model is then cleared. Example: limit 10 and offset 20 become
		// limit 30 and offset 0.
		if (ModelRanking.HasDoublon())
		{
			_Limit += _Offset;
			_Offset = 0;
			_GetMe();
		}
		else
        {
			dispatcher.Dispatch(ApiEvent.ON_GET_RANKING, RankingViewData.Create(_Me, ModelRanking.Users, _Total, _Page, _PageLength));
			Release();
		}
    }
}
