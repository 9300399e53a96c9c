// Stand-in for the Facebook Unity SDK (Facebook.Unity.FB, AccessToken): a sign-in stand-in that
// never reaches Facebook. The signed-in account is Facebook/account.json beside the assembly; the
// session (token, expiry, permissions) is kept in facebook.json in the data folder, so it survives
// a restart as the real SDK's does. Callbacks run synchronously, inside the call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

using UnityEngine;

namespace Facebook.Unity
{
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; internal set; }
		public string UserId { get; internal set; }
		public DateTime ExpirationTime { get; internal set; }
		internal string[] Permissions;
	}

	public static class FB
	{
		const int TokenDays = 60;

		static string SessionPath { get { return Path.Combine (Engine.DataFolder, "facebook.json"); } }

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn {
			get { var t = AccessToken.CurrentAccessToken; return t != null && t.ExpirationTime > DateTime.Now; }
		}

		/// Restores the session kept from an earlier run, when there is one.
		public static void Init (InitDelegate onInitComplete)
		{
			IsInitialized = true;
			AccessToken.CurrentAccessToken = null;
			try {
				if (File.Exists (SessionPath)) {
					var s = JsonNode.Parse (File.ReadAllText (SessionPath));
					AccessToken.CurrentAccessToken = new AccessToken {
						UserId = (string)s["user_id"],
						TokenString = (string)s["access_token"],
						ExpirationTime = DateTime.Parse ((string)s["expires"], null, System.Globalization.DateTimeStyles.RoundtripKind).ToLocalTime (),
						Permissions = s["permissions"].AsArray ().Select (p => (string)p).ToArray ()
					};
				}
			} catch (Exception e) {
				Debug.LogWarning ("[facebook] unreadable session: " + e.Message);
			}
			Engine.Print ("[facebook] init" + (IsLoggedIn ? " session " + AccessToken.CurrentAccessToken.UserId : ""));
			if (onInitComplete != null) onInitComplete ();
		}

		/// Signs in the account of account.json, granting the asked permissions, with a new token.
		public static void LogInWithReadPermissions (IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			JsonObject account;
			string error = Check (false, out account);
			if (error == null) {
				// Every permission asked for is granted here, while the SDK's login dialog lets
				// the user decline some of them.
				var token = new AccessToken {
					UserId = (string)account["id"],
					TokenString = "EAAB" + Convert.ToHexString (RandomNumberGenerator.GetBytes (32)),
					ExpirationTime = DateTime.Now.AddDays (TokenDays),
					Permissions = (permissions ?? Enumerable.Empty<string> ()).Select (p => p.Trim ()).ToArray ()
				};
				AccessToken.CurrentAccessToken = token;
				Directory.CreateDirectory (Engine.DataFolder);
				File.WriteAllText (SessionPath, new JsonObject {
					["user_id"] = token.UserId,
					["access_token"] = token.TokenString,
					["expires"] = token.ExpirationTime.ToUniversalTime ().ToString ("o"),
					["permissions"] = new JsonArray (token.Permissions.Select (p => (JsonNode)p).ToArray ())
				}.ToJsonString ());
				Engine.Print ("[facebook] login " + token.UserId);
			} else {
				Engine.Print ("[facebook] login failed: " + error);
			}
			var raw = error != null ? new JsonObject { ["error"] = error } : new JsonObject {
				["user_id"] = AccessToken.CurrentAccessToken.UserId,
				["access_token"] = AccessToken.CurrentAccessToken.TokenString,
				["expiration_timestamp"] = new DateTimeOffset (AccessToken.CurrentAccessToken.ExpirationTime).ToUnixTimeSeconds (),
				["granted_permissions"] = string.Join (",", AccessToken.CurrentAccessToken.Permissions)
			};
			if (callback != null) callback (new LoginResult (raw.ToJsonString ()));
		}

		public static void LogOut ()
		{
			AccessToken.CurrentAccessToken = null;
			File.Delete (SessionPath);
			Engine.Print ("[facebook] logout");
		}

		/// Answers GET /me?fields=…, /me/friends and /<id>/picture (a blank texture, width and height
		/// from the query, 50 by default) from account.json; anything else answers an Error.
		public static void API (string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
		{
			string[] parts = (query ?? "").Split (new[] { '?' }, 2);
			string[] path = parts[0].Trim ('/').Split ('/');
			var args = new Dictionary<string, string> ();
			if (parts.Length > 1)
				foreach (string pair in parts[1].Split (new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)) {
					string[] kv = pair.Split (new[] { '=' }, 2);
					args[Uri.UnescapeDataString (kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString (kv[1]) : "";
				}
			if (formData != null) foreach (var kv in formData) args[kv.Key] = kv.Value;

			var result = new Result ();
			bool picture = path.Length == 2 && path[1] == "picture";
			JsonObject account;
			string error = Check (!picture, out account);
			// Any other method fails here, while the SDK's FB.API also sends POST and DELETE
			// requests to the Graph API.
			if (error == null && method != HttpMethod.GET) error = "(#200) The stand-in answers GET requests only";
			if (error == null && picture) {
				result.Texture = new Texture2D (Size (args, "width"), Size (args, "height"));
				result.RawResult = "";
			} else if (error == null && path.Length == 1 && path[0] == "me") {
				var me = new JsonObject ();
				string fields;
				foreach (string f in (args.TryGetValue ("fields", out fields) ? fields : "id").Split (',')) {
					if (f == "permissions")
						me[f] = new JsonObject { ["data"] = new JsonArray (AccessToken.CurrentAccessToken.Permissions
							.Select (p => (JsonNode)new JsonObject { ["permission"] = p, ["status"] = "granted" }).ToArray ()) };
					else if (!account.ContainsKey (f)) { error = "(#100) Tried accessing nonexisting field (" + f + ")"; break; }
					else if (f != "email" || Granted ("email")) me[f] = account[f].DeepClone ();
				}
				result.RawResult = me.ToJsonString ();
			} else if (error == null && path.Length == 2 && path[0] == "me" && path[1] == "friends") {
				// Every id in the account's friends array is listed, while the Graph API returns
				// only friends who also use the app.
				var ids = Granted ("user_friends") ? account["friends"].AsArray ().Select (id => (JsonNode)new JsonObject { ["id"] = (string)id }) : Enumerable.Empty<JsonNode> ();
				result.RawResult = new JsonObject { ["data"] = new JsonArray (ids.ToArray ()) }.ToJsonString ();
			} else if (error == null) {
				error = "(#803) Unknown path: " + parts[0];
			}
			if (error != null) {
				result.Error = error;
				result.RawResult = new JsonObject { ["error"] = new JsonObject { ["message"] = error } }.ToJsonString ();
			}
			if (!picture || error != null) Engine.Print ("[facebook] api " + method + " " + query + (error != null ? " error: " + error : ""));
			if (callback != null) callback (result);
		}

		/// Shows the share as a device line; answers a post id.
		public static void FeedShare (string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			JsonObject account;
			var result = new Result { Error = Check (true, out account) };
			if (result.Error == null) {
				Engine.Print ("[facebook] share " + link + " \"" + linkName + "\"" + (string.IsNullOrEmpty (toId) ? "" : " to " + toId));
				result.RawResult = new JsonObject { ["postId"] = AccessToken.CurrentAccessToken.UserId + "_" + (++_Sent) }.ToJsonString ();
			}
			if (callback != null) callback (result);
		}

		/// Shows the request as a device line; answers a request id and the recipients.
		public static void AppRequest (string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			JsonObject account;
			var result = new Result { Error = Check (true, out account) };
			if (result.Error == null) {
				string[] ids = (to ?? Enumerable.Empty<string> ()).ToArray ();
				Engine.Print ("[facebook] request \"" + message + "\" to " + string.Join (",", ids));
				result.RawResult = new JsonObject {
					["request"] = (++_Sent).ToString (),
					["to"] = new JsonArray (ids.Select (id => (JsonNode)id).ToArray ())
				}.ToJsonString ();
			}
			if (callback != null) callback (result);
		}

		static int _Sent;

		/// Null when the call can go on; reads the account.
		static string Check (bool needsLogin, out JsonObject account)
		{
			account = null;
			if (!IsInitialized) return "FB.Init() has not been called";
			if (Application.internetReachability == NetworkReachability.NotReachable) return "The network is unreachable";
			if (needsLogin && !IsLoggedIn) return "An active access token must be used";
			string path = Path.Combine (AppContext.BaseDirectory, "Facebook", "account.json");
			try {
				account = JsonNode.Parse (File.ReadAllText (path)).AsObject ();
				return null;
			} catch (Exception e) {
				return "No account: " + e.Message;
			}
		}

		static bool Granted (string permission)
		{
			return AccessToken.CurrentAccessToken.Permissions.Contains (permission);
		}

		static int Size (Dictionary<string, string> args, string key)
		{
			string s;
			int n;
			return args.TryGetValue (key, out s) && int.TryParse (s, out n) && n > 0 ? n : 50;
		}
	}
}
