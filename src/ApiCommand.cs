/*
 * Runs one remote API method over HTTP and recovers from failures, as the base for the Get
 * commands. A subclass calls Start from Execute: Start retains the command, shows the protect view
 * and calls _CheckInternet, which either calls _Call or schedules _Retry two seconds later. _Call
 * stamps a hash or token and a timestamp into the variables and runs _StartService as a coroutine,
 * which posts them as a form to the configured URL plus the method name. A reply whose success
 * flag is true goes to _Finish, which releases the command and hands the data object to the
 * delegate or to OnFinish. Every other outcome goes to _OnErrorH, which counts, triggers a login
 * or shows an alert whose button calls _Retry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using Branono;
using SocialReward;

public class ApiCommand : EventCommand
{
    [Inject]
    public RemoteService Remote { get; set; }

    public static bool EXECUTED = false;

	private string _Method;
	private RemoteVariables _Variables;
	private string _ErrorInternet;
	private string _ErrorApi;
    /// <summary>
    /// Counts failed connectivity checks since Start: the first failure retries silently, and each
    /// later one shows the internet alert.
    /// </summary>
    private int _CountErrorInternet;
    /// <summary>
    /// Counts error replies with codes 4, 5 or 6; the second such reply ends the command instead of
    /// showing an alert.
    /// </summary>
    private int _CountErrorOperation;
    /// <summary>
    /// When set, receives the reply data in place of OnFinish.
    /// </summary>
    private ApiDelegate _ApiDelegate;
    
	/// <summary>
	/// Retain keeps the command alive across the coroutine, the timers and the alert callbacks; the
	/// only Release calls are in _Finish and at the error limit in _OnErrorH.
	/// </summary>
	public void Start(string method, string errorInternet, string errorApi, RemoteVariables variables = null, ApiDelegate apiDelegate = null)
    {
        Logger.Log(this.GetType() + ".Start( " + method + " )");
        Retain();
        dispatcher.Dispatch(BuildViewEvent.PROTECT, BuildViewData.Create(TweenDirection.NONE));
        // An empty set replaces null so that _Call always has somewhere to add the hash or token
        // and the timestamp.
        if(variables == null)
        {
            variables = new RemoteVariables(string.Empty);
        }

        _Method = method;
		_ErrorInternet = errorInternet;
		_ErrorApi = errorApi;
		// Both counters restart at zero on each Start.
		_CountErrorInternet = 0;
		_CountErrorOperation = 0;
        _Variables = variables;
        _ApiDelegate = apiDelegate;
        _CheckInternet();
    }
	
	/// <summary>
	/// Throwing makes a subclass that passes no delegate and does not override this fail at the
	/// first successful reply.
	/// </summary>
	public virtual void OnFinish(JSONObject data)
	{
		throw new CommandException("You must override the OnFinish method in every Command", CommandExceptionType.EXECUTE_OVERRIDE);
	}

    /// <summary>
    /// Failure paths remove the protect view, so it is shown again here; the whole check-and-call
    /// sequence then reruns after two seconds on this same instance with the same variables.
    /// </summary>
    private void _Retry()
    {
        Logger.Log(this.GetType() + ".Retry( " + _Method + " )");
        dispatcher.Dispatch(BuildViewEvent.PROTECT, BuildViewData.Create(TweenDirection.NONE));
        ServiceLocator.Instance.CoroutineHelper.Run(2f, _CheckInternet);
    }

    private void _Finish(JSONObject data)
    {
		Logger.Log(this.GetType() + "._Finish( " + _Method + " )");
        // The command's lifetime ends here, before the result is handed on.
        Release();
        dispatcher.Dispatch(RemoveViewEvent.REMOVE, RemoveViewData.Create("PFProtect", TweenDirection.NONE));

        // Save token introduced by API
        RemoteSecurity.SaveToken(data.GetString("token"));

        // The delegate takes precedence, and OnFinish runs only when Start received no delegate.
        if(_ApiDelegate != null)
        {
            _ApiDelegate(data);
        }
        else
        {
            OnFinish(data);
        }
    }

    /// <summary>
    /// The cached Internet.Connected flag is trusted first, and a probe runs only when it is false.
    /// Example: the first probe failure sets the count to 1 and retries after two seconds; the
    /// second sets it to 2 and shows the alert.
    /// </summary>
    private void _CheckInternet()
    {
		if(Internet.Connected)
		{
			_Call();
		}
		else
		{
            Logger.Log(this.GetType() + "._CheckInternet( " + _Method + " )");
            if(Internet.CheckForConnection("http://www.google.com"))
            {
                _Call();
            }
            else
            {
                _CountErrorInternet++;
                dispatcher.Dispatch(RemoveViewEvent.REMOVE, RemoveViewData.Create("PFProtect", TweenDirection.NONE));
                if (_CountErrorInternet > 1)
                {
                    dispatcher.Dispatch(NativeUIEvent.SHOW, NativeUIData.CreateAlert(NativeUIError.INTERNET_TITLE, _ErrorInternet, NativeUIError.INTERNET_BUTTON_CONFIRM, _Retry));
                }
                else
                {
                    _Retry();
                }
            }
        }
    }

    /// <summary>
    /// _Variables persists across retries, so existing keys are overwritten rather than added
    /// twice; the login methods get a fresh hash, and every other method gets a fresh token.
    /// </summary>
    private void _Call()
    {
        Logger.Log(this.GetType() + "._Call( " + _Method + " )");
		
		//Hash or token
        if(_Method == "loginAnonymous" || _Method == "loginSocial")
        {
            string hash = RemoteSecurity.GenerateHash();
            if (_Variables.ContainsKey("hash"))
            {
                _Variables["hash"] = hash;
            }
            else
            {
                _Variables.Add("hash", hash);
            }
        }
        else
        {
            string token = RemoteSecurity.GenerateToken();
            if (_Variables.ContainsKey("token"))
            {
                _Variables["token"] = token;
            }
            else
            {
                _Variables.Add("token", token);
            }
        }

		//Time stamp
        if (_Variables.ContainsKey("ts"))
        {
            // The timestamp is regenerated on every call, so a retry does not resend an old one.
            _Variables["ts"] = DateUtils.TimeStamp().ToString();
        }
        else
        {
            _Variables.Add("ts", DateUtils.TimeStamp().ToString());
        }

        // The request runs on the shared coroutine helper, so _Call returns before any reply
        // arrives.
        ServiceLocator.Instance.CoroutineHelper.Run(_StartService());
    }
    
    private IEnumerator _StartService()
    {
        // Null values are sent as the literal text "null", not omitted.
        var form = new WWWForm();
        
        if (_Variables != null) {
            var variables = _Variables.ToDictionary();
            foreach (KeyValuePair<string, string> variable in variables)
                form.AddField (variable.Key, variable.Value != null ? variable.Value : "null");
        }
        
        WWW w = new WWW(Config.Instance.RemoteUrl + _Method, form);
        // Polls once per fixed update until progress reaches 1, then yields the request itself
        // before its result is read.
        while (w.progress != 1)
            yield return new WaitForFixedUpdate();
        yield return w;
        
        // A transport error passes w.error on; a clean transport still needs the JSON success flag
        // in _OnSuccessH.
        if (w.isDone && string.IsNullOrEmpty(w.error)) {
            _OnSuccessH(w.text);
        } else {
            _OnErrorH(w.error);
        }
    }
    
    /// <summary>
    /// Turns the body into either a finish or an error code. The code is error_code as text, or
    /// "-1" when there is no body or it fails to parse; "-1" matches no listed code, so it reaches
    /// the branch that clears Internet.Connected, and then the alert.
    /// </summary>
    public void _OnSuccessH(object result)
    {
        if (result != null) {
            JSONObject root = JSONObject.Parse ((string)result);
			if (root != null && root.GetBoolean ("success")) {
				_Finish (root.GetObject ("data"));
			} else {
				_OnErrorH (root != null ? root.GetNumber("error_code").ToString() : "-1");
			}
        } else {
            _OnErrorH("-1");
        }
    }
    
    public void _OnErrorH(string errorCode)
    {
        Logger.LogError(this.GetType() + ".Error( " + _Method + " ) -> errorCode = " + errorCode);

        // The analytics event is sent for every error, including those later resolved by a retry.
        ServiceLocator.Instance.GoogleAnalytics.SendGoogleAnalytics(GoogleAnalyticsConst.TITLESCREENERROR);
        // The command stays retained while a retry can still run on this instance; it is
        // released when it finishes or stops retrying.
        if (!string.IsNullOrEmpty(errorCode))
        {
            // ERROR_BAD_TOKEN = "4"
            // ERROR_EMPTY_PROFIL = "5"
            // ERROR_AVATAR_UNAVAILABLE = "6"
            if (errorCode == "4" || errorCode == "5" || errorCode == "6")
            {
                // Example: the first code 4 sets the count to 1 and falls through to the alert;
                // the next code 4, 5 or 6 sets it to 2, releases the command and rebuilds the
                // footer, header and map with no alert.
                _CountErrorOperation++;
                if (_CountErrorOperation >= 2)
                {
                    Release();
                    BuildViewCommand.ClearCache();
                    dispatcher.Dispatch(BuildViewEvent.FOOTER);
                    dispatcher.Dispatch(BuildViewEvent.HEADER);
                    dispatcher.Dispatch(BuildViewEvent.MAP);
                    return;
                }
            }
            else if(errorCode == "7" || errorCode == "9") // TRY TO LOGIN API
            {
                if (errorCode == "7")
                {
                    // On ANONYMOUS user -> "7" New day generate a new user is posible
                    BuildViewCommand.ClearCache();
                }
                else if (errorCode == "9" && _Method == "loginSocial")
                {
                    // On SOCIAL user -> "9" can be a deleted user -> Generate a new anonymous user
                    PlayerPrefs.DeleteAll();
                }
                // The command stays retained while the login runs; only after ON_LOGIN does
                // _OnLoginApi show the alert, so the retry happens after the login.
                dispatcher.AddListener(ApiEvent.ON_LOGIN, _OnLoginApi);
                dispatcher.Dispatch(ApiEvent.LOGIN);
                return;
            }
            else //ERROR_SERVER_FAILURE = "1";
                 //ERROR_TOKEN_IS_EMPTY = "2";
                 //ERROR_WRONG_INPUT = "3";
                 //ERROR_AVATAR_EMPTY = "10";
            {
                // Clearing the flag makes the next _CheckInternet probe connectivity before it
                // calls again.
                Internet.Connected = false;
            }
        }
        _AlertApi();
    }
    
    private void _OnLoginApi(IEvent evt)
    {
        // The listener is removed first so that later ON_LOGIN events do not reach this instance
        // again.
        dispatcher.RemoveListener(ApiEvent.ON_LOGIN, _OnLoginApi);
        _AlertApi();
    }
    
    private void _AlertApi()
    {
		dispatcher.Dispatch(RemoveViewEvent.REMOVE, RemoveViewData.Create("PFProtect", TweenDirection.NONE));
        // Confirming the alert calls _Retry, which reruns the call with a fresh token or hash.
        dispatcher.Dispatch(NativeUIEvent.SHOW, NativeUIData.CreateAlert(NativeUIError.API_TITLE, _ErrorApi, NativeUIError.API_BUTTON_CONFIRM, _Retry));
	}
}
