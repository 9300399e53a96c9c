/*
 * Logs in to Facebook and stores the profile for the server login. Execute retains the command and
 * shows the protect view, then waits for a connection. The login reply leads to a profile request,
 * whose reply leads to a friends request, and any failing step ends in _OnLoginFail. After the
 * friends reply, the collected values are saved to LocalSecurity, and _OnLoginSuccess removes the
 * protect view, reports true and dispatches ApiEvent.LOGIN. Both end paths call Release, matching
 * the Retain.
 */
using UnityEngine;
using SimpleJSON;
using Branono;
using Branono.Services;
using Facebook.Unity;
using strange.extensions.command.impl;
using SocialReward;

/// <summary>
/// Facebook login command.
/// </summary>
public class FBLoginCommand : EventCommand
{
	/// <summary>
	/// Profile fields are held between the profile and friends replies, because they are saved only
	/// once the friends list arrives.
	/// </summary>
	private string _SocialId;
	private string _SocialFirstName;
	private string _SocialLastName;
	private string _SocialEmail;
	private string _SocialLocale;
	
	private int _CountErrorInternet = 0;
	
	
	// DEPENDENCIES


	[Inject]
	public IFacebookAdapter facebook { get; set; }
	
	
	// ---


	public FBLoginCommand ()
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
			
			// The first failure retries quietly. From the second on, an alert is shown whose
			// button retries; the counter is never reset, so each later failure shows the alert
			// again.
			if (_CountErrorInternet > 1)
			{
				dispatcher.Dispatch (NativeUIEvent.SHOW, NativeUIData.CreateAlert (
					NativeUIError.INTERNET_TITLE, NativeUIError.INTERNET_FACEBOOK_LOGIN, NativeUIError.INTERNET_BUTTON_CONFIRM, _Retry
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
		// Both the quiet retry and the alert button come back here, re-checking after a delay of
		// 2.
		ServiceLocator.Instance.CoroutineHelper.Run (2, _CheckInternet);
	}
	
	
	private void _Call ()
	{
		facebook.Login (new FacebookLoginData ("public_profile,email,user_friends", _OnLogin));
	}
	
	
	private void _OnLoginSuccess ()
	{
		Release ();
		
		dispatcher.Dispatch (RemoveViewEvent.REMOVE, RemoveViewData.Create ("PFProtect", TweenDirection.NONE));
		dispatcher.Dispatch (FacebookEvent.ON_LOGIN, true);
		dispatcher.Dispatch (ApiEvent.LOGIN);
	}
	
	
	private void _OnLoginFail ()
	{
		Release ();
		
		dispatcher.Dispatch (RemoveViewEvent.REMOVE, RemoveViewData.Create ("PFProtect", TweenDirection.NONE));
		dispatcher.Dispatch (FacebookEvent.ON_LOGIN, false);
	}
	
	
	// CALLBACKS
	
	
	private void _OnLogin (ILoginResult result)
	{
		// A reply with no error but no logged-in session also counts as a failure.
		if (!string.IsNullOrEmpty (result.Error) || !FB.IsLoggedIn)
		{
			Debug.LogError ("FBLoginCommand._OnLogin -> result.Error = " + result.Error);
			
			_OnLoginFail ();
			return;
		}

		facebook.Api (new FacebookApiData (
			"/me?fields=id,first_name,last_name,email,locale,permissions", HttpMethod.GET, _OnGetUser
		));
	}
	
	
	private void _OnGetUser (IGraphResult result)
	{
		if (!string.IsNullOrEmpty (result.Error))
		{
			Debug.LogError ("FBLoginCommand._OnGetUser -> result.Error = " + result.Error);
			
			_OnLoginFail ();
			return;
		}
	
		var obj = JSON.Parse (result.RawResult);
		
		_SocialId        = obj ["id"].Value;
		_SocialFirstName = obj ["first_name"].Value;
		_SocialLastName  = obj ["last_name"].Value;
		_SocialEmail     = obj ["email"].Value;
		_SocialLocale    = obj ["locale"].Value;
		
		facebook.Api (new FacebookApiData ("/me/friends?fields=id", HttpMethod.GET, _OnGetFriends));
	}
	
	
	private void _OnGetFriends (IGraphResult result)
	{
		if (!string.IsNullOrEmpty (result.Error))
		{
			Debug.LogError ("FBLoginCommand._OnGetFriends -> result.Error = " + result.Error);
			
			_OnLoginFail ();
			return;
		}
		
		Debug.Log (result);
		
		var obj = JSON.Parse (result.RawResult);
		JSONArray friends = obj ["data"].AsArray;
		JSONArray friendIds = new JSONArray ();
		
		// Walking from the end stores the friend ids in reverse order of the reply; an empty list
		// gives an empty array.
		int i = friends.Count;
		while (i-- > 0)
		{
			friendIds.Add (friends [i] ["id"].Value);
		}
		
		// LoginCommand reads these keys back. The expiry is saved as text and parsed there with
		// Convert.ToDateTime, and the friend ids are saved as JSON array text.
		LocalSecurity.SetString ("social_type", "facebook", false);
		LocalSecurity.SetString ("social_id", _SocialId, false);
		LocalSecurity.SetString ("social_token", AccessToken.CurrentAccessToken.TokenString, false);
		LocalSecurity.SetString ("social_token_expires_at", AccessToken.CurrentAccessToken.ExpirationTime.ToString (), false);
		LocalSecurity.SetString ("social_firstname", _SocialFirstName, false);
		LocalSecurity.SetString ("social_lastname", _SocialLastName, false);
		LocalSecurity.SetString ("social_email", _SocialEmail, false);
		LocalSecurity.SetString ("social_locale", _SocialLocale, false);
		LocalSecurity.SetString ("social_friends", friendIds.ToString (), false);
		LocalSecurity.Save ();
		
		_OnLoginSuccess ();
	}
}
