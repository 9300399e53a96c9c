/*
 * Shows the first screen, with play and Facebook login and logout buttons. Register parks the play
 * button one stage width to the right and the login button one stage width to the left.
 * CheckFacebook then decides which buttons show, and FadeIn slides both parked buttons to x = 0.
 * Each click dispatches a SignalEnum value, and the play path hides all three buttons first.
 */
using UnityEngine;
using System;
using strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using Facebook.Unity;
using Branono;

namespace SocialReward {
	public class SplashView :  BasicView {
		public enum SignalEnum : int {
			CLICK_LOGIN_FACEBOOK = 0,
			CLICK_LOGOUT_FACEBOOK,
			CLICK_PLAY,
		};
		
		// Const ==============================================================================================
		public const string PREFAB_NAME  = "PFSplash";
		public const int DIRECTION_INDEX = 0;
		public const bool AUTO_CREATE    = true;
		
		// Component =================================================================================================
		public TextButton ButtonPlay;
		public TextButton ButtonLogin;
		public TextButton ButtonLogout;
		public Text TextLegal;
		
		// Attributes ================================================================================================
		
		private bool _IsListeners = false;

		
		
		//============================================================================================================
		// Methods
		//============================================================================================================
		public SplashView () {}
		
		
		public override void Register () {
			// These positions are set before CheckFacebook, because a logged-in user gets the
			// login button's parked position copied to the play button. Play then takes the login
			// row and slides in from the left.
			ButtonPlay.GetComponent<RectTransform>().anchoredPosition3D = new Vector2(Stage.WIDTH, ButtonPlay.GetComponent<RectTransform>().anchoredPosition3D.y);
			ButtonLogin.GetComponent<RectTransform>().anchoredPosition3D = new Vector2(-Stage.WIDTH, ButtonLogin.GetComponent<RectTransform>().anchoredPosition3D.y);
			
			// On envoie un Google Analytics
			ServiceLocator.Instance.GoogleAnalytics.SendGoogleAnalytics(GoogleAnalyticsConst.TITLESCREENPREHOME);
			
			
			CheckFacebook();
			
			ButtonPlay.Label.text = ServiceLocator.Instance.Localization.Get("BUTTON_PLAY").ToUpper();
			ButtonLogin.Label.text = ServiceLocator.Instance.Localization.Get("BUTTON_LOGIN_FACEBOOK");
			ButtonLogout.Label.text = ServiceLocator.Instance.Localization.Get("BUTTON_LOGOUT_FACEBOOK");
			TextLegal.text = ServiceLocator.Instance.Localization.Get("SPLASH_LEGAL");
			// The legal text is shown only on iOS.
			TextLegal.gameObject.SetActive(ServiceLocator.Instance.DeviceInfos.OperatingSystem == "ios");
			
			_AddListeners();
			
			
			FadeIn();
			
			base.Register();
		}
		
		
		public override void Remove () {
			_RemoveListeners();
			

			base.Remove();
		}
		
		
		public void FadeIn () {
			// Both buttons wait 0.5 seconds, then slide to x = 0 over 0.5 seconds at the height
			// they currently have.
			ButtonPlay.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, ButtonPlay.GetComponent<RectTransform>().anchoredPosition3D.y), 0.5f).SetDelay(0.5f);
			ButtonLogin.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, ButtonLogin.GetComponent<RectTransform>().anchoredPosition3D.y), 0.5f).SetDelay(0.5f);
		}
		
		
		/// <summary>
		/// Hides login and logout first. Login is shown only when the SDK is initialized and the
		/// user is not logged in. When logged in, the play button is moved onto the login button's
		/// position. If the SDK is not initialized, neither button shows.
		/// </summary>
		public void CheckFacebook () {
			
			ButtonLogin.gameObject.SetActive(false);
			ButtonLogout.gameObject.SetActive(false);
			
			if (FB.IsInitialized) {
				if (FB.IsLoggedIn)
					ButtonPlay.GetComponent<RectTransform>().anchoredPosition3D = ButtonLogin.GetComponent<RectTransform>().anchoredPosition3D;
				else
					ButtonLogin.gameObject.SetActive(true);
			}
				
			
			// Register calls _AddListeners again after this; the guard stops the handlers from
			// being added twice.
			_AddListeners();
		}
		
		
		//============================================================================================================
		// Click
		//============================================================================================================
		private void _OnClickLogIn () {
			dispatcher.Dispatch(SignalEnum.CLICK_LOGIN_FACEBOOK);
		}
		
		
		private void _OnClickLogOut () {
			dispatcher.Dispatch(SignalEnum.CLICK_LOGOUT_FACEBOOK);
		}
		private void _OnClickContinue () {
			
			_DispatchPlay();
		}
		
		
		/// <summary>
		/// Hiding all three buttons stops further presses, since inactive objects get no clicks,
		/// while the listeners themselves stay attached.
		/// </summary>
		private void _DispatchPlay () {
			ButtonPlay.gameObject.SetActive(false);
			ButtonLogin.gameObject.SetActive(false);
			ButtonLogout.gameObject.SetActive(false);
			
			dispatcher.Dispatch(SignalEnum.CLICK_PLAY);
		}
		
		
		//============================================================================================================
		// Listeners
		//============================================================================================================
		private void _AddListeners () {
			if (_IsListeners)
                return;
			
			// Button
			ButtonPlay.Button.onClick.AddListener(delegate() { _OnClickContinue(); });
			ButtonLogin.Button.onClick.AddListener(delegate() { _OnClickLogIn(); });
			ButtonLogout.Button.onClick.AddListener(delegate() { _OnClickLogOut(); });
			
			_IsListeners = true;
		}
		
		
		/// <summary>
		/// Register's handlers are cleared only when they were attached.
		/// </summary>
		private void _RemoveListeners () {
			if (!_IsListeners)
				return ;
			
			ButtonPlay.Button.onClick.RemoveAllListeners();
			ButtonLogin.Button.onClick.RemoveAllListeners();
			ButtonLogout.Button.onClick.RemoveAllListeners();
			
			_IsListeners = false;
		}
	}
}
