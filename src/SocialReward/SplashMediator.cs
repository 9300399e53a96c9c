using strange.extensions.mediation.impl;

namespace SocialReward
{
	/// <summary>
	/// Play signs in, then builds footer, header and map; the Facebook buttons sign in or out and
	/// the splash follows the Facebook state.
	/// </summary>
	public class SplashMediator : EventMediator
	{
		[Inject]
		public SplashView view { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(SplashView.SignalEnum.CLICK_PLAY, _OnClickPlay);
			view.dispatcher.AddListener(SplashView.SignalEnum.CLICK_LOGIN_FACEBOOK, _OnClickLoginFacebook);
			view.dispatcher.AddListener(SplashView.SignalEnum.CLICK_LOGOUT_FACEBOOK, _OnClickLogoutFacebook);
			dispatcher.AddListener(FacebookEvent.ON_LOGIN, _OnFacebookChanged);
			dispatcher.AddListener(FacebookEvent.ON_LOGOUT, _OnFacebookChanged);

			view.Register();
			dispatcher.Dispatch(BuildViewEvent.ON_BUILT, view);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(SplashView.SignalEnum.CLICK_PLAY, _OnClickPlay);
			view.dispatcher.RemoveListener(SplashView.SignalEnum.CLICK_LOGIN_FACEBOOK, _OnClickLoginFacebook);
			view.dispatcher.RemoveListener(SplashView.SignalEnum.CLICK_LOGOUT_FACEBOOK, _OnClickLogoutFacebook);
			dispatcher.RemoveListener(FacebookEvent.ON_LOGIN, _OnFacebookChanged);
			dispatcher.RemoveListener(FacebookEvent.ON_LOGOUT, _OnFacebookChanged);
			dispatcher.RemoveListener(ApiEvent.ON_LOGIN, _OnLogin);
		}

		private void _OnClickPlay()
		{
			// Listened to only for this sign-in, so other sign-ins do not leave the splash.
			dispatcher.AddListener(ApiEvent.ON_LOGIN, _OnLogin);
			dispatcher.Dispatch(ApiEvent.LOGIN);
		}

		private void _OnLogin()
		{
			dispatcher.RemoveListener(ApiEvent.ON_LOGIN, _OnLogin);
			dispatcher.Dispatch(BuildViewEvent.FOOTER);
			dispatcher.Dispatch(BuildViewEvent.HEADER);
			dispatcher.Dispatch(BuildViewEvent.MAP);
		}

		private void _OnClickLoginFacebook()
		{
			dispatcher.Dispatch(FacebookEvent.LOGIN);
		}

		private void _OnClickLogoutFacebook()
		{
			dispatcher.Dispatch(FacebookEvent.LOGOUT);
		}

		private void _OnFacebookChanged()
		{
			view.CheckFacebook();
		}
	}
}
