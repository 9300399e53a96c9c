/*
 * Connects the profile view and the app dispatcher in both directions. View signals become API,
 * Facebook and screen-building events. The app's ON_SET_USER, ON_LOGIN and ON_LOGOUT events
 * refresh the view. An edit goes out as SET_USER, and the user in the reply is wrapped in
 * ProfilViewData before view.Refresh. Both Facebook events share one handler, and every listener
 * added in OnRegister, on either dispatcher, is removed in OnRemove.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace SocialReward
{
	/// <summary>
	/// Saves the profile edits, signs in or out of Facebook and opens the screens the profile
	/// links to; the saved user and the Facebook state come back to the view.
	/// </summary>
	public class ProfilMediator : EventMediator
	{
		[Inject]
		public ProfilView view { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(ProfilView.SignalEnum.EDIT, _OnEdit);
			view.dispatcher.AddListener(ProfilView.SignalEnum.CLICK_LOGIN, _OnClickLogin);
			view.dispatcher.AddListener(ProfilView.SignalEnum.CLICK_LOGOUT, _OnClickLogout);
			view.dispatcher.AddListener(ProfilView.SignalEnum.CLICK_RULE, _OnClickRule);
			view.dispatcher.AddListener(ProfilView.SignalEnum.CLICK_BADGES, _OnClickBadges);
			view.dispatcher.AddListener(ProfilView.SignalEnum.CLICK_RANKING, _OnClickRanking);
			// These three listen on the app dispatcher, so they fire for any such event there, not
			// only for replies to this screen's own requests.
			dispatcher.AddListener(ApiEvent.ON_SET_USER, _OnSetUser);
			dispatcher.AddListener(FacebookEvent.ON_LOGIN, _OnFacebookChanged);
			dispatcher.AddListener(FacebookEvent.ON_LOGOUT, _OnFacebookChanged);

			view.Register();
			dispatcher.Dispatch(BuildViewEvent.ON_BUILT, view);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(ProfilView.SignalEnum.EDIT, _OnEdit);
			view.dispatcher.RemoveListener(ProfilView.SignalEnum.CLICK_LOGIN, _OnClickLogin);
			view.dispatcher.RemoveListener(ProfilView.SignalEnum.CLICK_LOGOUT, _OnClickLogout);
			view.dispatcher.RemoveListener(ProfilView.SignalEnum.CLICK_RULE, _OnClickRule);
			view.dispatcher.RemoveListener(ProfilView.SignalEnum.CLICK_BADGES, _OnClickBadges);
			view.dispatcher.RemoveListener(ProfilView.SignalEnum.CLICK_RANKING, _OnClickRanking);
			// Left in place, these app-dispatcher listeners would keep calling view.Refresh after
			// the profile screen has been removed.
			dispatcher.RemoveListener(ApiEvent.ON_SET_USER, _OnSetUser);
			dispatcher.RemoveListener(FacebookEvent.ON_LOGIN, _OnFacebookChanged);
			dispatcher.RemoveListener(FacebookEvent.ON_LOGOUT, _OnFacebookChanged);
		}

		private void _OnEdit(IEvent evt)
		{
			// The as cast sends null when the payload is not UserData.
			dispatcher.Dispatch(ApiEvent.SET_USER, evt.data as UserData);
		}

		private void _OnSetUser(IEvent evt)
		{
			// The reply gets the same cast, so a null user still reaches ProfilViewData.Create.
			view.Refresh(ProfilViewData.Create(evt.data as UserData));
		}

		private void _OnClickLogin()
		{
			dispatcher.Dispatch(FacebookEvent.LOGIN);
		}

		private void _OnClickLogout()
		{
			dispatcher.Dispatch(FacebookEvent.LOGOUT);
		}

		private void _OnFacebookChanged()
		{
			// Null only resyncs the Facebook toggle and gives the view its listeners back.
			view.Refresh(null);
		}

		private void _OnClickRule()
		{
			dispatcher.Dispatch(BuildViewEvent.RULE);
		}

		private void _OnClickBadges()
		{
			dispatcher.Dispatch(BuildViewEvent.BADGES);
		}

		private void _OnClickRanking()
		{
			dispatcher.Dispatch(BuildViewEvent.RANKING);
		}
	}
}
