/*
 * Implements IFacebookAdapter by forwarding each request object's fields to the static
 * Facebook.Unity FB API. Login state, user id, token and initialization are read live from the
 * SDK, so their setters discard any value and FacebookService's writes through them have no effect
 * here. Logout runs its callback right after FB.LogOut returns, without waiting for any result.
 */
using System;

using FB = Facebook.Unity.FB;

using UnityEngine;

namespace Branono.Services
{
    public class FacebookMobileAdapter : IFacebookAdapter
    {
        public FacebookMobileAdapter()
        {
            Debug.Log("Facebook created with FacebookMobileAdapter.");
        }

        public void Init(FacebookInitData data)
        {
            FB.Init(data.OnInitComplete );
            // This write reaches a setter that ignores it; IsInitialized keeps reporting
            // FB.IsInitialized.
            IsInitialized = true;
        }

        public void Login(FacebookLoginData data)
        {
            // "email,user_friends" becomes the two permissions email and user_friends; parts are
            // not trimmed, so spaces after commas stay.
            FB.LogInWithReadPermissions( data.Scope.Split(','), data.Callback );
        }

        public void Logout(FacebookLogoutData data = null) {
            FB.LogOut();

            if (data != null && data.Callback != null) {
                data.Callback();
            }
        }

        public void Api(FacebookApiData data)
        {
            FB.API(data.Query, data.Method, data.Callback, data.FormData);
        }

        public void Feed(FacebookFeedData data)
        {
            // Only the target, link fields, picture, media source and callback are forwarded;
            // ActionName, ActionLink, Reference and Properties are not.
            FB.FeedShare(
                data.To, new System.Uri(data.LinkUrl),
                data.LinkName, data.LinkCaption, data.LinkDescription,
                    new System.Uri(data.Picture), data.MediaSource, data.Callback);
        }

        public void AppRequest(FacebookAppRequestData data)
        {
            FB.AppRequest(
                data.Message, data.To, data.Filters,
                data.ExcludeIds, data.MaxRecipients, data.Data,
                data.Title, data.Callback);
        }

        public string UserId
        {
            // CurrentAccessToken is null before login and after logout; null is returned then.
            get { return Facebook.Unity.AccessToken.CurrentAccessToken != null ? Facebook.Unity.AccessToken.CurrentAccessToken.UserId : null; }
            // Assignments are dropped; the value always comes from the current access token.
            set { }
        }

        public string AccessToken
        {
            get { return Facebook.Unity.AccessToken.CurrentAccessToken != null ? Facebook.Unity.AccessToken.CurrentAccessToken.TokenString : null; }
            set { }
        }

        public bool IsLoggedIn
        {
            get { return FB.IsLoggedIn; }
            set { }
        }

        public bool IsInitialized
        {
            get { return FB.IsInitialized; }
            set { }
        }

        public string Name { get; set; }
        public System.Object ComponentGameObject { get; set; }
    }
}
