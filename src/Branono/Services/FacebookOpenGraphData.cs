/*
 * Builds a POST to /me/{namespace}:{action} that publishes an Open Graph action. Title,
 * description, image and link are UTF-8 encoded, then Base64 encoded with '/' replaced by '-', and
 * placed with the other parameters as key/value path segments of an object URL. That URL is the
 * value of the single form field named by ogObject, and explicit sharing and a friend's profile id
 * add further form fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Facebook.Unity;

using UnityEngine;

namespace Branono.Services
{
    public class FacebookOpenGraphData : FacebookApiData
    {
        public FacebookOpenGraphData(
            string title,
            string description,
            string image,
            string link,
            string fbid,
            string fbAppId,
            string fbAppNamespace,
            string ogAction,
            string ogObject,
            string locale,
            bool isExplicit,
            string friendFbid,
            FacebookDelegate<IGraphResult> callback
        ) {
            // Replacing '/' keeps each value within one path segment, while '+' and '=' stay; for
            // example "Hi" (bytes 0x48 0x69) encodes to "SGk=".
            string titleb64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(title)).Replace('/', '-');
            string descriptionb64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(description)).Replace('/', '-');
            string imageb64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(image)).Replace('/', '-');
            string linkb64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(link)).Replace('/', '-');

            // With namespace "mygame" and action "share" the query is "/me/mygame:share".
            Query = "/me/" + fbAppNamespace + ":" + ogAction;

            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("fb_appid", fbAppId);
            parameters.Add("namespace", fbAppNamespace);
            parameters.Add("action", ogAction);
            parameters.Add("object", ogObject);
            parameters.Add("title", titleb64);
            parameters.Add("desc", descriptionb64);
            parameters.Add("link", linkb64);
            parameters.Add("img", imageb64);
            parameters.Add("locale", locale);

            // A non-null friend id is written under profile_id, lastname and firstname alike.
            if (friendFbid != null) {
                parameters.Add("profile_id", friendFbid);
                parameters.Add("lastname", friendFbid);
                parameters.Add("firstname", friendFbid);
            }

            string objUrl = "http://game.example/services/facebook/action";

            // Each pair appends "/key/value", so locale "en_US" adds "/locale/en_US"; values are
            // not URL-escaped.
            foreach (KeyValuePair<string, string> entry in parameters) {
                objUrl += "/" + entry.Key + "/" + entry.Value;
            }

            Debug.Log(objUrl);

            FormData = new Dictionary<string, string> ();
            // The form key is the object type itself, so ogObject "level" sends level=<object
            // URL>.
            FormData.Add(ogObject, objUrl);

            if (isExplicit) {
                FormData.Add ("fb:explicitly_shared", "true");
            }

            if (friendFbid != null) {
                FormData.Add ("fb:profile_id", friendFbid);
            }

            Callback = callback;
            Method = HttpMethod.POST;
        }
    }
}
