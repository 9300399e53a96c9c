/*
 * Passes each built view's prefab name from the context's ON_BUILT events to the header. Each
 * header back click goes to the context as BuildViewEvent.BACK.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace SocialReward
{
	/// <summary>
	/// Shows the back button for the screen built; back walks the screen stack.
	/// </summary>
	public class HeaderMediator : EventMediator
	{
		[Inject]
		public HeaderView view { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(HeaderEnum.CLICK_BACK, _OnClickBack);
			dispatcher.AddListener(BuildViewEvent.ON_BUILT, _OnViewBuilt);
			view.Register();
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(HeaderEnum.CLICK_BACK, _OnClickBack);
			dispatcher.RemoveListener(BuildViewEvent.ON_BUILT, _OnViewBuilt);
		}

		private void _OnClickBack()
		{
			dispatcher.Dispatch(BuildViewEvent.BACK);
		}

		private void _OnViewBuilt(IEvent evt)
		{
			// If the event data is not an IBasicView, the cast gives null and reading PrefabName
			// throws.
			view.OnViewBuilt((evt.data as IBasicView).PrefabName);
		}
	}
}
