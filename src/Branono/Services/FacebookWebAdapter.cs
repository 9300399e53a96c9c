/*
 * Implements IFacebookAdapter for a browser host by calling JavaScript functions through
 * Application.ExternalCall. Each call passes the name of ComponentGameObject, the method name to
 * call back on it and a numeric string id under which the request object is stored.
 * FacebookService's callbacks later use GetFacebookData and RemoveFacebookData with the
 * facebookDataId from the JSON response to recover and discard that request. Login state lives in
 * plain properties that those callbacks set, and ComponentGameObject must hold a GameObject before
 * any request.
 */
using System;
using System.Collections.Generic;

using Boomlagoon.JSON;

using UnityEngine;

namespace Branono.Services
{
    public class FacebookWebAdapter : IFacebookAdapter
    {
        /// <summary>
        /// Pending requests keyed by id; entries leave only through RemoveFacebookData.
        /// </summary>
        private Dictionary<string, IFacebookData> facebookDatas = new Dictionary<string, IFacebookData> ();
        private int currentFacebookDataId;

        public FacebookWebAdapter() {
            Debug.Log("Facebook created with FacebookWebAdapter.");

            IsInitialized = false;
        }

        string AddFacebookData(IFacebookData data) {
            // Ids count up from 0 as "0", "1" and so on; a null request still uses up an id but
            // stores nothing, so its callback later finds no data.
            string key = (currentFacebookDataId ++).ToString();

            if (data != null) {
                facebookDatas.Add(key, data);
            }

            return key;
        }

        public void Init(FacebookInitData data)
        {
            Application.ExternalCall("facebook.init", "YOUR_FACEBOOK_APP_ID", (ComponentGameObject as GameObject).name, "InitCallback", AddFacebookData(data));
        }

        public void Login(FacebookLoginData data)
        {
            Application.ExternalCall("facebook.login", data.Scope, (ComponentGameObject as GameObject).name, "LoginCallback", AddFacebookData(data));
        }

        public void Logout(FacebookLogoutData data) {
            Application.ExternalCall("facebook.logout", (ComponentGameObject as GameObject).name, "LogoutCallback", AddFacebookData(data));
        }

        public void Api(FacebookApiData data)
        {
            // Any method other than GET is sent as "POST"; form fields go as JSON text from
            // FormDataJson.
            Application.ExternalCall("facebook.api", data.Query, data.Method == Facebook.Unity.HttpMethod.GET ? "GET" : "POST", data.FormDataJson.ToString(), (ComponentGameObject as GameObject).name, "ApiCallback", AddFacebookData(data));
        }

        public void Feed(FacebookFeedData data)
        {
        }

        public void AppRequest(FacebookAppRequestData data)
        {
            JSONObject options = new JSONObject ();

            options["method"] = "apprequests";
            options["message"] = data.Message;
            options["title"] = data.Title;

            // Recipients are joined with commas, so {"1","2"} gives "1,2"; a null or empty array
            // leaves the key out.
            if (data.To != null && data.To.Length > 0) {
                options["to"] = string.Join(",", data.To);
            }

            // action_type and object_id are added only when an object id exists; action types
            // other than ASKFOR and SEND send object_id alone.
            if (data.ObjectId != null) {
                if (data.ActionType == Facebook.Unity.OGActionType.ASKFOR) {
                    options["action_type"] = "askfor";
                } else if (data.ActionType == Facebook.Unity.OGActionType.SEND) {
                    options["action_type"] = "send";
                }

                options["object_id"] = data.ObjectId;
            }

            Application.ExternalCall("facebook.ui", options.ToString(), (ComponentGameObject as GameObject).name, "AppRequestCallback", AddFacebookData(data));
        }

        public string UserId { get; set; }

        public string AccessToken { get; set; }

        public bool IsLoggedIn { get; set; }

        public bool IsInitialized { get; set; }

        public string Name { get; set; }
        public System.Object ComponentGameObject { get; set; }

        /// <summary>
        /// Returns null when the response is null, lacks facebookDataId, names an unknown id or
        /// holds data of a type other than T.
        /// </summary>
        public T GetFacebookData<T>(JSONObject jsonResponse) where T : class, IFacebookData
        {
            IFacebookData data = null;

            if (jsonResponse != null && jsonResponse.ContainsKey ("facebookDataId")) {
                string facebookDataId = jsonResponse["facebookDataId"].Str;

                facebookDatas.TryGetValue(facebookDataId, out data);
            }

            return data as T;
        }

        /// <summary>
        /// Removing an absent id has no effect, so a repeated call changes nothing.
        /// </summary>
        public void RemoveFacebookData(JSONObject jsonResponse) {
            if (jsonResponse != null && jsonResponse.ContainsKey ("facebookDataId")) {
                string facebookDataId = jsonResponse["facebookDataId"].Str;

                facebookDatas.Remove(facebookDataId);
            }
        }
    }
}
