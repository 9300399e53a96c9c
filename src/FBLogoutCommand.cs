/*
 * Logs out of Facebook behind the protect view. It retains itself and waits for a connection, with
 * one quiet retry and then an alert on every later failure, as in FBLoginCommand. On logout it
 * removes the protect view, reports true through FacebookEvent.ON_LOGOUT and releases.
 */
using UnityEngine;
using Branono;
using Branono.Services;
using Facebook.Unity;
using strange.extensions.command.impl;
using SocialReward;

public class FBLogoutCommand : EventCommand
{
	// DEPENDENCIES


	[Inject]
	public IFacebookAdapter facebook { get; set; }
	
	
	// ---
	
	
	private int _CountErrorInternet = 0;
	
	
	// ---


	public FBLogoutCommand ()
	{
	}
	
	
	// ---
	
	
	public override void Execute ()
	{
		Retain ();
		
		dispatcher.Dispatch (BuildViewEvent.PROTECT, BuildViewData.Create (TweenDirection.NONE));
		
		_CountErrorInternet = 0;
		_CheckInternet ();
	}
	
	
	private void _CheckInternet ()
	{
		if (Internet.Connected)
		{
			_Call ();
		}
		else if (Internet.CheckForConnection ("http://www.google.com"))
		{
			_Call ();
		}
		else
		{
			_CountErrorInternet++;
			
			if (_CountErrorInternet > 1)
			{
				dispatcher.Dispatch (NativeUIEvent.SHOW, NativeUIData.CreateAlert (
					NativeUIError.INTERNET_TITLE, NativeUIError.INTERNET_FACEBOOK_LOGOUT, NativeUIError.INTERNET_BUTTON_CONFIRM, _Retry
				));
			}
			else
			{
				_Retry ();
			}
		}
	}
	
	
	private void _Retry ()
	{
		// The first failure and the alert's button both come back here, re-checking after a delay
		// of 2.
		ServiceLocator.Instance.CoroutineHelper.Run (2, _CheckInternet);
	}
	
	
	private void _Call ()
	{
		// When the SDK is not initialized or no one is logged in, there is no session to end, so
		// the command goes straight to the success path.
		if (FB.IsInitialized && FB.IsLoggedIn)
		{
			facebook.Logout (new FacebookLogoutData (_OnLogoutSuccess));
		}
		else
		{
			_OnLogoutSuccess ();
		}
	}
	
	
	private void _OnLogoutSuccess ()
	{
		Release ();
		
		dispatcher.Dispatch (RemoveViewEvent.REMOVE, RemoveViewData.Create ("PFProtect", TweenDirection.NONE));
		dispatcher.Dispatch (FacebookEvent.ON_LOGOUT, true);
	}
	
	
	private void _OnLogoutFail ()
	{
		Release ();
		
		dispatcher.Dispatch (RemoveViewEvent.REMOVE, RemoveViewData.Create ("PFProtect", TweenDirection.NONE));
		dispatcher.Dispatch (FacebookEvent.ON_LOGOUT, false);
	}
}
