/*
 * MonoBehaviour facade that creates a FacebookMobileAdapter in Awake and forwards requests and
 * state properties to it; Feed does nothing and ApiCallback is empty. The private InitCallback,
 * LoginCallback and LogoutCallback match the method names FacebookWebAdapter passes, with this
 * object's name, in its ExternalCall arguments. Each one parses the JSON response, casts the
 * adapter to FacebookWebAdapter to fetch the request stored under facebookDataId, discards it,
 * updates login state where relevant and calls the request's delegate.
 */
using Boomlagoon.JSON;

using UnityEngine;

using FB = Facebook.Unity.FB;
using ILoginResult = Facebook.Unity.ILoginResult;
using LoginResult = Facebook.Unity.LoginResult;

namespace Branono.Services
{
    public class FacebookService : MonoBehaviour, IFacebookAdapter
    {
        /// <summary>
        /// Set in Awake, so a call made before Awake runs finds it null.
        /// </summary>
        protected IFacebookAdapter facebook;

        void Awake()
        {
            facebook = new FacebookMobileAdapter();
        }

        public void Init(FacebookInitData data)
        {
            facebook.Init(data);
        }

        public void Login(FacebookLoginData data)
        {
            facebook.Login(data);
        }

        public void Logout(FacebookLogoutData data) {
            facebook.Logout(data);
        }

        public void Api(FacebookApiData data)
        {
            facebook.Api(data);
        }

        public void Feed(FacebookFeedData data)
        {
        }

        public void AppRequest(FacebookAppRequestData data)
        {
            facebook.AppRequest(data);
        }

        public string UserId
        {
            get { return facebook.UserId; }
            // Setters pass through as given; on FacebookMobileAdapter they discard the value.
            set { facebook.UserId = value; }
        }

        public string AccessToken
        {
            get { return facebook.AccessToken; }
            set { facebook.AccessToken = value; }
        }

        public bool IsLoggedIn
        {
            get { return facebook.IsLoggedIn; }
            set { facebook.IsLoggedIn = value; }
        }

        public bool IsInitialized
        {
            get { return facebook.IsInitialized; }
            set { facebook.IsInitialized = value; }
        }

        public string Name { get; set; }
        public System.Object ComponentGameObject { get; set; }

        /// <summary>
        /// The response must be JSON text carrying the facebookDataId string that AddFacebookData
        /// returned for the matching request.
        /// </summary>
        private void InitCallback(string response) {
            JSONObject json = JSONObject.Parse(response);

            FacebookInitData data = (facebook as FacebookWebAdapter).GetFacebookData<FacebookInitData>(json);
            // Marked initialized before the delegate runs, so OnInitComplete already sees
            // IsInitialized true.
            facebook.IsInitialized = true;

            (facebook as FacebookWebAdapter).RemoveFacebookData(json);

            if (data != null && data.OnInitComplete != null) {
                data.OnInitComplete();
            }
        }

        private void LoginCallback(string response) {
            Debug.Log("FB Login Callback Response : " + response);

            JSONObject json = JSONObject.Parse(response);

            // Fetch, then remove, so each stored request is answered once and a repeated id finds
            // nothing.
            FacebookLoginData data = (facebook as FacebookWebAdapter).GetFacebookData<FacebookLoginData>(json);

            (facebook as FacebookWebAdapter).RemoveFacebookData(json);


            // With no response key, or a status other than connected or not_authorized, the stored
            // login state is left as it was and the callback still receives it.
            if (json.ContainsKey("response")) {
                JSONObject responseObject = json.GetObject("response");
                string status = responseObject.GetString("status");

                if (status == "connected") {
                    // Connected to Facebook app and successfully logged in Facebook
                    JSONObject authResponse = responseObject.GetObject("authResponse");
                    Debug.Log("connected");

                    IsLoggedIn = true;

                    AccessToken = authResponse.GetString("accessToken");
                    UserId = authResponse.GetString("userID");

                } else if (status == "not_authorized") {
                    // User declined to let app access Facebook account
                    Debug.Log("not_authorized");

                    IsLoggedIn = false;

                    AccessToken = null;
                    UserId = null;
                }
            }

            if (data != null && data.Callback != null) {
                // The result is rebuilt from the stored state as an object with is_logged_in,
                // user_id and access_token, and its JSON text is handed to LoginResult.
                JSONObject loginResult = new JSONObject();

                loginResult["is_logged_in"] = IsLoggedIn;
                loginResult["user_id"] = UserId;
                loginResult["access_token"] = AccessToken;


                ILoginResult result = new LoginResult(loginResult.ToString());
                data.Callback(result);
            }
        }

        private void LogoutCallback(string response) {
            // State is cleared before parsing, so the user counts as logged out even if the
            // response names no known request.
            IsLoggedIn = false;

            AccessToken = null;
            UserId = null;

            JSONObject json = JSONObject.Parse(response);

            FacebookLogoutData data = (facebook as FacebookWebAdapter).GetFacebookData<FacebookLogoutData>(json);

            (facebook as FacebookWebAdapter).RemoveFacebookData(json);

            if (data != null && data.Callback != null) {
                data.Callback();
            }
        }

        private void ApiCallback(string response) {
        }
    }
}
