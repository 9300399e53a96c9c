/*
 * Registers the rule view and announces it as built; it adds no listeners to remove.
 */
using strange.extensions.mediation.impl;

namespace SocialReward
{
	public class RuleMediator : EventMediator
	{
		[Inject]
		public RuleView view { get; set; }

		public override void OnRegister()
		{
			view.Register();
			dispatcher.Dispatch(BuildViewEvent.ON_BUILT, view);
		}
	}
}
