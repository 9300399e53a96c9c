/*
 * Shows the ranking view and requests the all-period ranking. When the reply arrives, it caches
 * the reply as RankingViewData and builds the view from it.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using Branono;
using SocialReward;

public class BuildViewRankingCommand : BuildViewCommand
{
	public static RankingViewData CACHE_DATA;
	
	[Inject] public RemoteService Remote { get; set; }
	
	public BuildViewRankingCommand() {}
	
	public override void Execute()
	{
		base.Execute();
		
		ApiCommand.EXECUTED = true;
		// Kept until the ranking arrives.
		Retain();
		dispatcher.AddListener(ApiEvent.ON_GET_RANKING, _OnGetRanking);
		dispatcher.Dispatch(ApiEvent.GET_RANKING, RankData.Create(RankPeriod.ALL, false));
	}
	
	private void _OnGetRanking(IEvent evt)
	{
		dispatcher.RemoveListener(ApiEvent.ON_GET_RANKING, _OnGetRanking);
		// A reply payload that is not RankingViewData caches and builds null.
		Build(CACHE_DATA = evt.data as RankingViewData);
		
		ApiCommand.EXECUTED = false;
		Release();
	}
}
