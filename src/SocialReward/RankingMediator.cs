using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace SocialReward
{
	/// <summary>
	/// Fetches the rankings the view asks for, signs in to Facebook and goes to the map.
	/// </summary>
	public class RankingMediator : EventMediator
	{
		[Inject]
		public RankingView view { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(RankingView.SignalEnum.GET_RANKING, _OnGetRanking);
			view.dispatcher.AddListener(RankingView.SignalEnum.LOGIN, _OnLogin);
			view.dispatcher.AddListener(RankingView.SignalEnum.CLICK_PLAY, _OnClickPlay);
			dispatcher.AddListener(FacebookEvent.ON_LOGIN, _OnLoginFacebook);

			view.Register();
			dispatcher.Dispatch(BuildViewEvent.ON_BUILT, view);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(RankingView.SignalEnum.GET_RANKING, _OnGetRanking);
			view.dispatcher.RemoveListener(RankingView.SignalEnum.LOGIN, _OnLogin);
			view.dispatcher.RemoveListener(RankingView.SignalEnum.CLICK_PLAY, _OnClickPlay);
			dispatcher.RemoveListener(FacebookEvent.ON_LOGIN, _OnLoginFacebook);
			dispatcher.RemoveListener(ApiEvent.ON_GET_RANKING, _OnRanking);
		}

		private void _OnGetRanking(IEvent evt)
		{
			// Listened to only for the view's own request; the first ranking comes through the
			// build command.
			dispatcher.AddListener(ApiEvent.ON_GET_RANKING, _OnRanking);
			dispatcher.Dispatch(ApiEvent.GET_RANKING, evt.data as RankData);
		}

		private void _OnRanking(IEvent evt)
		{
			dispatcher.RemoveListener(ApiEvent.ON_GET_RANKING, _OnRanking);
			view.Refresh(evt.data as RankingViewData);
		}

		private void _OnLogin()
		{
			dispatcher.Dispatch(FacebookEvent.LOGIN);
		}

		private void _OnLoginFacebook()
		{
			view.OnLoginFacebook();
		}

		private void _OnClickPlay()
		{
			dispatcher.Dispatch(BuildViewEvent.MAP);
		}
	}
}
