/*
 * Registers the badge details view, then dispatches ON_BUILT with it for the header, footer and
 * background mediators.
 */
using strange.extensions.mediation.impl;

namespace SocialReward
{
	public class BadgeDetailsMediator : EventMediator
	{
		[Inject]
		public BadgeDetailsView view { get; set; }

		public override void OnRegister()
		{
			view.Register();
			dispatcher.Dispatch(BuildViewEvent.ON_BUILT, view);
		}
	}
}
