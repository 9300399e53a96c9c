/*
 * Carries one feed share: target id, link with its name, caption and description, picture, media
 * source, action name and link, a reference, extra properties and a result callback. Every string
 * argument defaults to an empty string and the dictionary and callback to null.
 */
using System.Collections.Generic;

using Facebook.Unity;

namespace Branono.Services
{
    public class FacebookFeedData: IFacebookData
    {
        public FacebookFeedData(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate<IShareResult> callback = null) {
            To = toId;
            LinkUrl = link;
            LinkName = linkName;
            LinkCaption = linkCaption;
            LinkDescription = linkDescription;
            Picture = picture;
            MediaSource = mediaSource;
            ActionName = actionName;
            ActionLink = actionLink;
            Reference = reference;
            Properties = properties;

            Callback = callback;
        }

        public string To { get; set; }

        /// <summary>
        /// FacebookMobileAdapter.Feed wraps this in System.Uri, so it must hold an absolute URI
        /// when sent that way; Picture is wrapped the same way.
        /// </summary>
        public string LinkUrl { get; set; }

        public string LinkName { get; set; }

        public string LinkCaption { get; set; }

        public string LinkDescription { get; set; }

        public string Picture { get; set; }

        public string MediaSource { get; set; }

        public string ActionName { get; set; }

        public string ActionLink { get; set; }

        public string Reference { get; set; }

        public Dictionary<string, string[]> Properties { get; set; }

        public FacebookDelegate<IShareResult> Callback { get; set; }
    }
}
