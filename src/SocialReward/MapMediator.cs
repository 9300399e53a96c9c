/*
 * Turns the map view's operation clicks into requests to build that operation's screen, and tells
 * the app the map is built once the view is registered.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace SocialReward
{
	/// <summary>
	/// A clicked operation opens it.
	/// </summary>
	public class MapMediator : EventMediator
	{
		[Inject]
		public MapView view { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(MapView.SignalEnum.CLICK_OPERATION, _OnClickOperation);

			view.Register();
			dispatcher.Dispatch(BuildViewEvent.ON_BUILT, view);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(MapView.SignalEnum.CLICK_OPERATION, _OnClickOperation);
		}

		private void _OnClickOperation(IEvent evt)
		{
			// The as cast passes null on when the payload is not OperationData.
			dispatcher.Dispatch(BuildViewEvent.OPERATION, evt.data as OperationData);
		}
	}
}
