/*
 * Holds one Graph API request: query path, HTTP method, result callback and string form fields.
 * FormDataJson converts those fields to and from a JSON object, which the web adapter sends as
 * text, while the mobile adapter passes the dictionary itself.
 */
using System.Collections.Generic;

using Boomlagoon.JSON;

using Facebook.Unity;

namespace Branono.Services
{
    public class FacebookApiData: IFacebookData
    {
        /// <summary>
        /// Lets subclasses such as FacebookOpenGraphData fill the properties themselves.
        /// </summary>
        protected FacebookApiData() {
        }

        public FacebookApiData(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, Dictionary<string, string> formData = null) {
            Query = query;
            Method = method;
            Callback = callback;
            FormData = formData;
        }

        public string Query { get; set; }
        public HttpMethod Method { get; set; }
        public FacebookDelegate<IGraphResult> Callback { get; set; }
        public Dictionary<string, string> FormData { get; set; }

        public JSONObject FormDataJson {
            get {
                JSONObject json = new JSONObject ();

                // With no form data the getter returns an empty object, never null.
                if (FormData == null) {
                    return json;
                }

                foreach (KeyValuePair<string, string> entry in FormData) {
                    json[entry.Key] = entry.Value;
                }

                return json;
            }

            // A null value leaves FormData untouched; otherwise every existing entry is replaced
            // by the object's entries, each taken from the value's Str.
            set {
                if (value == null) {
                    return;
                }

                if (FormData == null) {
                    FormData = new Dictionary<string, string>();
                }

                FormData.Clear();

                foreach (KeyValuePair<string, JSONValue> entry in value) {
                    FormData.Add(entry.Key, entry.Value.Str);
                }
            }
        }
    }
}
