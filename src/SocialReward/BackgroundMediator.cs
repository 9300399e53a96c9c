using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace SocialReward
{
	/// <summary>
	/// Tells the background which screen was built, so it shows or hides its motif.
	/// </summary>
	public class BackgroundMediator : EventMediator
	{
		[Inject]
		public BackgroundView view { get; set; }

		public override void OnRegister()
		{
			dispatcher.AddListener(BuildViewEvent.ON_BUILT, _OnViewBuilt);
			view.Register();
		}

		public override void OnRemove()
		{
			dispatcher.RemoveListener(BuildViewEvent.ON_BUILT, _OnViewBuilt);
		}

		private void _OnViewBuilt(IEvent evt)
		{
			view.OnViewBuilt(evt);
		}
	}
}
