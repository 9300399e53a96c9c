/*
 * Connects the footer view to the context both ways. The context's ON_BUILT events reach the view,
 * and the view's BUILD_VIEW signal is dispatched again as a context event.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace SocialReward
{
	/// <summary>
	/// Lights the footer button of the screen built; a footer button builds its screen.
	/// </summary>
	public class FooterMediator : EventMediator
	{
		[Inject]
		public FooterView view { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(FooterView.SignalEnum.BUILD_VIEW, _OnBuildView);
			dispatcher.AddListener(BuildViewEvent.ON_BUILT, _OnViewBuilt);
			view.Register();
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(FooterView.SignalEnum.BUILD_VIEW, _OnBuildView);
			// Both listeners are removed, so a removed footer neither reacts to builds nor
			// requests them.
			dispatcher.RemoveListener(BuildViewEvent.ON_BUILT, _OnViewBuilt);
		}

		private void _OnBuildView(IEvent evt)
		{
			// The signal data must be a BuildViewEvent value, or the cast throws; the event goes
			// out with no data.
			dispatcher.Dispatch((BuildViewEvent)evt.data);
		}

		private void _OnViewBuilt(IEvent evt)
		{
			view.OnViewBuilt(evt);
		}
	}
}
