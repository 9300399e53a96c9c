/*
 * Maps the operation view's five signals onto app events. The overlay is built and removed with no
 * slide, and a failed load raises a native alert. The internet alert's button retries on the view.
 * The generic error alert's button leads to the same map build as FINISH.
 */
using strange.extensions.mediation.impl;

namespace SocialReward
{
	/// <summary>
	/// Shows and removes the overlay while the page loads, shows the alerts of a failed load and
	/// goes back to the map when the operation ends.
	/// </summary>
	public class OperationMediator : EventMediator
	{
		[Inject]
		public OperationView view { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(OperationView.SignalEnum.SHOW_PROTECT, _OnShowProtect);
			view.dispatcher.AddListener(OperationView.SignalEnum.HIDE_PROTECT, _OnHideProtect);
			view.dispatcher.AddListener(OperationView.SignalEnum.SHOW_INTERNET_ERROR, _OnShowInternetError);
			view.dispatcher.AddListener(OperationView.SignalEnum.SHOW_ERROR, _OnShowError);
			view.dispatcher.AddListener(OperationView.SignalEnum.FINISH, _OnFinish);

			// Listeners are attached before view.Register(), so any signal the view sends while
			// registering already reaches them.
			view.Register();
			dispatcher.Dispatch(BuildViewEvent.ON_BUILT, view);
		}

		public override void OnRemove()
		{
			// This mirrors OnRegister one listener at a time; a signal added there with no removal
			// here would stay attached to the view's dispatcher.
			view.dispatcher.RemoveListener(OperationView.SignalEnum.SHOW_PROTECT, _OnShowProtect);
			view.dispatcher.RemoveListener(OperationView.SignalEnum.HIDE_PROTECT, _OnHideProtect);
			view.dispatcher.RemoveListener(OperationView.SignalEnum.SHOW_INTERNET_ERROR, _OnShowInternetError);
			view.dispatcher.RemoveListener(OperationView.SignalEnum.SHOW_ERROR, _OnShowError);
			view.dispatcher.RemoveListener(OperationView.SignalEnum.FINISH, _OnFinish);
		}

		private void _OnShowProtect()
		{
			dispatcher.Dispatch(BuildViewEvent.PROTECT, BuildViewData.Create(TweenDirection.NONE));
		}

		private void _OnHideProtect()
		{
			// The overlay is removed by ProtectView's prefab name with no slide, matching the NONE
			// direction that _OnShowProtect builds it with.
			dispatcher.Dispatch(RemoveViewEvent.REMOVE, RemoveViewData.Create(ProtectView.PREFAB_NAME, TweenDirection.NONE));
		}

		private void _OnShowInternetError()
		{
			// Confirming this alert calls _Retry, not _OnFinish, so the operation screen stays
			// open for another try.
			dispatcher.Dispatch(NativeUIEvent.SHOW, NativeUIData.CreateAlert(NativeUIError.INTERNET_TITLE, NativeUIError.INTERNET_OPERATION, NativeUIError.INTERNET_BUTTON_CONFIRM, _Retry));
		}

		private void _OnShowError()
		{
			// Confirming here runs _OnFinish, so a failed operation ends on the map just like a
			// finished one.
			dispatcher.Dispatch(NativeUIEvent.SHOW, NativeUIData.CreateAlert(NativeUIError.OPERATION_TITLE, NativeUIError.OPERATION_ERROR, NativeUIError.OPERATION_BUTTON_CONFIRM, _OnFinish));
		}

		private void _OnFinish()
		{
			dispatcher.Dispatch(BuildViewEvent.MAP);
		}

		private void _Retry()
		{
			// The alert may be answered after the operation view has gone.
			if(view != null)
			{
				view.Retry();
			}
		}
	}
}
