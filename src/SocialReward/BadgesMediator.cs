/*
 * Bridges the badges view and the context. The view's details signal becomes a BADGE_DETAILS build
 * event, and the view is announced as built once registered.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace SocialReward
{
	/// <summary>
	/// A clicked badge opens its details.
	/// </summary>
	public class BadgesMediator : EventMediator
	{
		[Inject]
		public BadgesView view { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(BadgesView.SignalEnum.GET_BADGE_DETAILS, _OnGetBadgeDetails);

			view.Register();
			dispatcher.Dispatch(BuildViewEvent.ON_BUILT, view);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(BadgesView.SignalEnum.GET_BADGE_DETAILS, _OnGetBadgeDetails);
		}

		private void _OnGetBadgeDetails(IEvent evt)
		{
			// The data is passed on with an as cast, so data that is not BadgeData arrives as
			// null.
			dispatcher.Dispatch(BuildViewEvent.BADGE_DETAILS, evt.data as BadgeData);
		}
	}
}
