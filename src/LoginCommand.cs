/*
 * Chooses and sends the server login request. With no stored social id or type it logs in
 * anonymously, and with a non-Facebook type it logs in socially from stored values. For Facebook
 * it first checks the stored token expiry; when that has passed, it runs a Facebook login and
 * checks again. On success ApiEvent.ON_LOGIN is dispatched.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Boomlagoon.JSON;
using SocialReward;
using Branono;

/// <summary>
/// Login command.
/// </summary>
public class LoginCommand : ApiCommand
{
	private RemoteVariables _Variables;
	private string _Method = "loginAnonymous";
	
	
	// ---
	
	
	public LoginCommand()
	{
	}
	
	
	// ---
	
	
	public override void Execute()
	{
		if (string.IsNullOrEmpty (LocalSecurity.GetString ("social_id")) || string.IsNullOrEmpty (LocalSecurity.GetString ("social_type")))
		{
			_Login (false);
		}
		else if (LocalSecurity.GetString ("social_type") == "facebook")
		{
			_CheckFacebook ();
		}
		else
		{
			_Login (true);
		}
	}
	
	
	public override void OnFinish (JSONObject data)
	{
		dispatcher.Dispatch (ApiEvent.ON_LOGIN);
	}
	

	// PRIVATE METHODS
	
	
	private void _Login (bool isSocial)
	{
		var variables = new RemoteVariables (string.Empty);
		variables.Add ("bundle_id", Config.Instance.BundleId);
		variables.Add ("device_id", ServiceLocator.Instance.DeviceInfos.DeviceID);
		variables.Add ("device_locale", ServiceLocator.Instance.DeviceInfos.Locale);
		variables.Add ("model_os", ServiceLocator.Instance.DeviceInfos.OperatingSystem);

		if (isSocial)
		{
			// The stored profile is nested as a JSON string in social_data. The friends text,
			// saved as a JSON array, is parsed back so it is sent as an array rather than a
			// string.
			var data = new JSONObject ();
			data.Add ("firstname", LocalSecurity.GetString ("social_firstname"));
			data.Add ("lastname",  LocalSecurity.GetString ("social_lastname"));
			data.Add ("email",     LocalSecurity.GetString ("social_email"));
			data.Add ("friends",   JSONArray.Parse (LocalSecurity.GetString ("social_friends")));
			data.Add ("locale",    LocalSecurity.GetString ("social_locale"));
			
			variables.Add ("social_type",  LocalSecurity.GetString ("social_type"));
			variables.Add ("social_id",    LocalSecurity.GetString ("social_id"));
			variables.Add ("social_token", LocalSecurity.GetString ("social_token"));
			variables.Add ("social_data",  data.ToString ());
		}
		
		Start (isSocial ? "loginSocial" : "loginAnonymous", NativeUIError.INTERNET_API_LOGIN, NativeUIError.API_LOGIN, variables);
	}
	
	
	private void _CheckFacebook ()
	{
		string date = LocalSecurity.GetString ("social_token_expires_at");
		if (string.IsNullOrEmpty (date))
		{
			_Login (false);
			return;
		}
		
		DateTime expireDate = Convert.ToDateTime (date);
		// DateTime.MinValue counts as valid, so a token without a real expiry is used as it is; a
		// past date triggers a new Facebook login.
		if (expireDate > DateTime.Now || expireDate == DateTime.MinValue)
		{
			_Login (true);
		}
		else
		{
			_LoginFacebook ();
		}
	}
	
	
	private void _LoginFacebook ()
	{
		dispatcher.AddListener (FacebookEvent.ON_LOGIN, _OnLoginFacebook);
		dispatcher.Dispatch (FacebookEvent.LOGIN);
	}
	
	
	private void _OnLoginFacebook (IEvent evt)
	{
		// Removed before re-checking so each Facebook reply is handled once; the re-check reads
		// whatever that login saved.
		dispatcher.RemoveListener (FacebookEvent.ON_LOGIN, _OnLoginFacebook);
		
		_CheckFacebook ();
	}
}
