// Game server stand-in: stands in for the SocialReward remote game service (the API at Config
// RemoteUrl: logins, user, operations, badges, ranking), the operation web pages its links open,
// and the analytics collector at Config AnalyticsUrl. Loopback HttpListener, state in memory,
// seeded from seed.json beside the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public class Server
	{
		class User
		{
			public int Id;
			public string DeviceId, SocialId, FacebookId;
			public string FirstName = "", LastName = "", Email = "", Phone = "";
			public bool IsCustomer, LocalNotificationsEnable = true, SoundsEnable = true, Optin;
			public int Points, Credits, Plays;
			public long Registered;
			public List<string> Friends = new List<string>();
			public Dictionary<string, int> Best = new Dictionary<string, int>();
		}

		class Session
		{
			public User User;
			public string Token;
		}

		// An error reply: {"success":false,"error_code":Code}.
		class Fail : Exception
		{
			public int Code;
			public Fail(int code) { Code = code; }
		}

		readonly object _Lock = new object();
		readonly string _Prefix;
		readonly string _BasePath;
		readonly HttpListener _Listener = new HttpListener();
		Thread _Thread;

		readonly List<User> _Users = new List<User>();
		readonly List<JsonObject> _Operations = new List<JsonObject>();
		readonly List<JsonObject> _Badges = new List<JsonObject>();
		// SHA1(prefix + issued token) -> session; every issued token stays valid.
		readonly Dictionary<string, Session> _Sessions = new Dictionary<string, Session>();
		// operation_token -> user who started the operation.
		readonly Dictionary<string, User> _OperationTokens = new Dictionary<string, User>();
		// SOCIALREWARD_SERVER_FAIL: method -> { error code, calls left to fail }.
		readonly Dictionary<string, int[]> _Failures = new Dictionary<string, int[]>();

		public Server(string prefix)
		{
			_Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
			_BasePath = new Uri(_Prefix).AbsolutePath;
			_Listener.Prefixes.Add(_Prefix);
			_LoadSeed(Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "seed.json"));

			string fail = Environment.GetEnvironmentVariable("SOCIALREWARD_SERVER_FAIL") ?? "";
			foreach (string part in fail.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] p = part.Trim().Split(':');
				int code, count;
				if (p.Length == 3 && int.TryParse(p[1], out code) && int.TryParse(p[2], out count))
					_Failures[p[0]] = new[] { code, count };
			}
		}

		public void Start()
		{
			_Listener.Start();
			_Thread = new Thread(_Loop) { IsBackground = true, Name = "GameServer" };
			_Thread.Start();
		}

		public void Stop()
		{
			try { _Listener.Close(); } catch (ObjectDisposedException) { }
			if (_Thread != null) _Thread.Join(1000);
		}

		void _LoadSeed(string file)
		{
			JsonObject seed = JsonNode.Parse(File.ReadAllText(file)).AsObject();
			foreach (JsonNode n in seed["operations"].AsArray())
			{
				JsonObject op = n.DeepClone().AsObject();
				// The seed stores only the page path; the link uses the host and port of the prefix.
				string link = (string)op["link"];
				if (!link.StartsWith("http")) op["link"] = _Prefix + link.TrimStart('/');
				_Operations.Add(op);
			}
			foreach (JsonNode n in seed["badges"].AsArray())
				_Badges.Add(n.DeepClone().AsObject());
			foreach (JsonNode n in seed["players"].AsArray())
			{
				User u = new User();
				u.Id = (int)n["id"];
				u.FirstName = (string)n["firstname"];
				u.LastName = (string)n["lastname"];
				u.Points = (int)n["points"];
				u.Plays = n["nb_campaigns"] != null ? (int)n["nb_campaigns"] : 0;
				u.FacebookId = u.SocialId = (string)n["facebook_id"];
				u.Registered = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 86400L * u.Id;
				_Users.Add(u);
			}
		}

		void _Loop()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = _Listener.GetContext(); }
				catch (Exception) { return; }	// listener closed
				try { _Handle(ctx); }
				catch (Exception e)
				{
					Console.WriteLine("[server] " + ctx.Request.Url.AbsolutePath + " failed: " + e.Message);
					try { _Send(ctx, 500, "text/plain", "server failure"); } catch (Exception) { }
				}
			}
		}

		void _Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			string rel = path.StartsWith(_BasePath) ? path.Substring(_BasePath.Length) : path;
			string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();

			if (rel.StartsWith("api/"))
			{
				string method = rel.Substring(4);
				Dictionary<string, string> form = _ParseForm(ctx.Request.Url.Query.TrimStart('?'));
				foreach (var pair in _ParseBody(body, ctx.Request.ContentType)) form[pair.Key] = pair.Value;
				JsonObject reply;
				try
				{
					JsonObject data;
					lock (_Lock) data = _Api(method, form);
					reply = new JsonObject { ["success"] = true, ["data"] = data };
					Console.WriteLine("[server] " + method + " ok");
				}
				catch (Fail f)
				{
					reply = new JsonObject { ["success"] = false, ["error_code"] = f.Code };
					Console.WriteLine("[server] " + method + " error " + f.Code);
				}
				_Send(ctx, 200, "application/json", reply.ToJsonString());
			}
			else if (rel.StartsWith("analytics"))
			{
				string hit = rel.Substring("analytics".Length) + ctx.Request.Url.Query;
				Console.WriteLine("[server] analytics " + hit + (body.Length > 0 ? " " + body : ""));
				_Send(ctx, 200, "application/json", "{}");
			}
			else if (rel.StartsWith("operations/"))
			{
				string adbxId = rel.Substring("operations/".Length).Split('/')[0];
				string page;
				lock (_Lock) page = _Page(adbxId, ctx.Request.QueryString);
				Console.WriteLine("[server] page " + adbxId + (page != null ? " ok" : " 404"));
				if (page != null) _Send(ctx, 200, "text/html; charset=utf-8", page);
				else _Send(ctx, 404, "text/html; charset=utf-8", "<html><body>Unknown operation</body></html>");
			}
			else
			{
				Console.WriteLine("[server] " + ctx.Request.HttpMethod + " " + path + " 404");
				_Send(ctx, 404, "text/plain", "not found");
			}
		}

		// --- API

		JsonObject _Api(string method, Dictionary<string, string> f)
		{
			int[] failure;
			if (_Failures.TryGetValue(method, out failure) && failure[1] > 0)
			{
				failure[1]--;
				throw new Fail(failure[0]);
			}

			if (method == "loginAnonymous" || method == "loginSocial")
				return _Login(method == "loginSocial", f);

			string token;
			if (!f.TryGetValue("token", out token) || token == "") throw new Fail(2);
			Session session;
			if (!_Sessions.TryGetValue(token, out session)) throw new Fail(4);
			User me = session.User;
			JsonObject data;

			switch (method)
			{
				case "getUser":
					data = new JsonObject { ["user"] = _UserJson(me) };
					break;
				case "setUser":
					string first = _Need(f, "firstname", true), last = _Need(f, "lastname", true);
					string email = _Need(f, "email", true), phone = _Need(f, "phone", true);
					bool customer = _Bool(f, "is_customer"), notif = _Bool(f, "local_notifications_enable");
					bool sounds = _Bool(f, "sounds_enable");
					me.FirstName = first; me.LastName = last; me.Email = email; me.Phone = phone;
					me.IsCustomer = customer; me.LocalNotificationsEnable = notif; me.SoundsEnable = sounds;
					data = new JsonObject { ["user"] = _UserJson(me) };
					break;
				case "getOperations":
					JsonArray ops = new JsonArray();
					foreach (JsonObject op in _Operations) ops.Add(_OperationJson(op, me));
					data = new JsonObject { ["operations"] = ops };
					break;
				case "startOperation":
					string adbxId = _Need(f, "operation_id");
					JsonObject found = _Operations.FirstOrDefault(o => (string)o["adbx_id"] == adbxId);
					if (found == null || (bool)found["is_locked"]) throw new Fail(3);
					int points = (int)found["points"], best;
					me.Plays++;
					me.Points += points;
					me.Best.TryGetValue(adbxId, out best);
					me.Best[adbxId] = Math.Max(best, points);
					string operationToken = _Random(20);
					_OperationTokens[operationToken] = me;
					data = _OperationJson(found, me);
					data["operation_token"] = operationToken;
					break;
				case "getBadges":
					JsonArray badges = new JsonArray();
					foreach (JsonObject b in _Badges)
					{
						JsonObject badge = _BadgeJson(b);
						badge["image"] = b["image"].DeepClone();
						badge["action"] = b["action"].DeepClone();
						badge["isLocked"] = me.Plays < (int)b["threshold"];
						badges.Add(badge);
					}
					data = new JsonObject { ["badges"] = badges };
					break;
				case "getBadgeDetails":
					string badgeId = _Need(f, "badge_id");
					JsonObject seedBadge = _Badges.FirstOrDefault(b => b["id"].ToString() == badgeId);
					if (seedBadge == null) throw new Fail(3);
					data = new JsonObject { ["badge"] = _BadgeJson(seedBadge) };
					break;
				case "getMyRank":
				case "getRank":
					// "period" is read by the app's callers but ignored here: the ranking is all-time only.
					List<User> scope = _Scope(me, _Bool(f, "isFriends"));
					JsonArray users = new JsonArray();
					if (method == "getMyRank")
					{
						users.Add(_RankJson(me, scope.IndexOf(me) + 1));
					}
					else
					{
						int offset, limit;
						if (!int.TryParse(_Need(f, "offset"), out offset) || !int.TryParse(_Need(f, "limit"), out limit))
							throw new Fail(3);
						for (int i = Math.Max(offset, 0); i < scope.Count && i < offset + limit; i++)
							users.Add(_RankJson(scope[i], i + 1));
					}
					data = new JsonObject { ["total"] = scope.Count, ["users"] = users };
					break;
				default:
					throw new Fail(1);
			}
			data["token"] = session.Token;
			return data;
		}

		JsonObject _Login(bool social, Dictionary<string, string> f)
		{
			string bundleId = _Need(f, "bundle_id"), hash = _Need(f, "hash"), deviceId = _Need(f, "device_id");
			User user;
			if (social)
			{
				_Need(f, "social_type");
				string socialId = _Need(f, "social_id");
				JsonObject sd;
				try { sd = JsonNode.Parse(_Need(f, "social_data")) as JsonObject; }
				catch (System.Text.Json.JsonException) { sd = null; }
				if (sd == null) throw new Fail(3);
				user = _Users.FirstOrDefault(u => u.SocialId == socialId) ?? _NewUser();
				user.SocialId = user.FacebookId = socialId;
				// Names and email come from the social account only where the user has none yet,
				// so edits made through setUser survive later logins.
				if (user.FirstName == "") user.FirstName = _Str(sd, "firstname");
				if (user.LastName == "") user.LastName = _Str(sd, "lastname");
				if (user.Email == "") user.Email = _Str(sd, "email");
				JsonArray friends = sd["friends"] as JsonArray;
				user.Friends = friends == null ? new List<string>()
					: friends.Where(n => n != null).Select(n => n.ToString()).ToList();
			}
			else
			{
				// Anonymous users are kept apart from social ones that logged in from the same device.
				user = _Users.FirstOrDefault(u => u.SocialId == null && u.DeviceId == deviceId) ?? _NewUser();
				user.DeviceId = deviceId;
			}

			// The first 40 characters are what RemoteSecurity derives on the device.
			char[] chars = _Sha1(bundleId + hash).ToCharArray();
			Array.Reverse(chars);
			string prefix = new string(chars);
			string token = prefix + _Random(16);
			_Sessions[_Sha1(prefix + token)] = new Session { User = user, Token = token };
			return new JsonObject { ["token"] = token };
		}

		User _NewUser()
		{
			User u = new User { Id = _Users.Max(x => x.Id) + 1, Registered = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
			_Users.Add(u);
			return u;
		}

		// Caller plus the players whose facebook_id is among the caller's friends when friendsOnly;
		// by points descending, ties by id.
		List<User> _Scope(User me, bool friendsOnly)
		{
			List<User> list = _Users.Where(u => !friendsOnly || u == me
				|| (u.FacebookId != null && me.Friends.Contains(u.FacebookId))).ToList();
			list.Sort((a, b) => a.Points != b.Points ? b.Points.CompareTo(a.Points) : a.Id.CompareTo(b.Id));
			return list;
		}

		JsonObject _UserJson(User u)
		{
			return new JsonObject
			{
				["id"] = u.Id, ["facebook_id"] = u.FacebookId ?? "0",
				["firstname"] = u.FirstName, ["lastname"] = u.LastName, ["email"] = u.Email, ["phone"] = u.Phone,
				["is_customer"] = u.IsCustomer, ["local_notifications_enable"] = u.LocalNotificationsEnable,
				["sounds_enable"] = u.SoundsEnable, ["points"] = u.Points, ["credits"] = u.Credits,
				["rank"] = _Scope(u, false).IndexOf(u) + 1, ["timestamp_register"] = u.Registered,
				["optin"] = u.Optin, ["nb_campaigns"] = u.Plays
			};
		}

		JsonObject _RankJson(User u, int rank)
		{
			return new JsonObject
			{
				["id"] = u.Id, ["rank"] = rank, ["points"] = u.Points,
				["firstname"] = u.FirstName, ["lastname"] = u.LastName, ["facebook_id"] = u.FacebookId ?? "0"
			};
		}

		JsonObject _OperationJson(JsonObject op, User me)
		{
			JsonObject o = op.DeepClone().AsObject();
			int best;
			me.Best.TryGetValue((string)op["adbx_id"], out best);
			o["best_points"] = best;
			return o;
		}

		static JsonObject _BadgeJson(JsonObject b)
		{
			return new JsonObject
			{
				["id"] = b["id"].DeepClone(), ["label"] = b["label"].DeepClone(),
				["infos"] = b["infos"].DeepClone(), ["social"] = b["social"].DeepClone()
			};
		}

		// --- Operation page (what the web view shows)

		string _Page(string adbxId, System.Collections.Specialized.NameValueCollection query)
		{
			JsonObject op = _Operations.FirstOrDefault(o => (string)o["adbx_id"] == adbxId);
			if (op == null) return null;
			User player;
			_OperationTokens.TryGetValue(query["token"] ?? "", out player);
			Func<string, string> h = WebUtility.HtmlEncode;
			StringBuilder sb = new StringBuilder();
			sb.Append("<html><head><title>").Append(h((string)op["name"])).Append("</title></head><body>\n");
			sb.Append("<h1>").Append(h((string)op["name"])).Append("</h1>\n");
			sb.Append("<p>Level ").Append(h(query["level_number"] ?? "?")).Append(" - ")
				.Append(h(query["points_number"] ?? op["points"].ToString())).Append(" points (best ")
				.Append(h(query["best_points_number"] ?? "0")).Append(")</p>\n");
			sb.Append("<p>").Append(player != null ? "Player: " + h(player.FirstName + " " + player.LastName)
				: "No valid operation token").Append("</p>\n");
			sb.Append("<p><a href=\"uniwebview://adbxapp\">Back to the map</a></p>\n");
			sb.Append("<p><a href=\"adbxblank://").Append(_Prefix).Append("operations/").Append(h(adbxId))
				.Append("/rules\">Rules (opens in the browser)</a></p>\n</body></html>\n");
			return sb.ToString();
		}

		// --- Helpers

		static string _Need(Dictionary<string, string> f, string key, bool emptyOk = false)
		{
			string v;
			if (!f.TryGetValue(key, out v) || (!emptyOk && v == "")) throw new Fail(3);
			return v;
		}

		static bool _Bool(Dictionary<string, string> f, string key)
		{
			string v = _Need(f, key);
			if (v == "1" || v == "true") return true;
			if (v == "0" || v == "false") return false;
			throw new Fail(3);
		}

		static string _Str(JsonObject o, string key)
		{
			JsonNode n = o[key];
			return n == null ? "" : n.ToString();
		}

		static string _Sha1(string s)
		{
			return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
		}

		static string _Random(int bytes)
		{
			return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
		}

		static Dictionary<string, string> _ParseForm(string s)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in s.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				form[WebUtility.UrlDecode(key)] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return form;
		}

		// Url-encoded bodies, and multipart/form-data text fields in case the form is sent that way.
		static Dictionary<string, string> _ParseBody(string body, string contentType)
		{
			int b = contentType == null ? -1 : contentType.IndexOf("boundary=");
			if (b < 0) return _ParseForm(body.Trim());
			Dictionary<string, string> form = new Dictionary<string, string>();
			string boundary = "--" + contentType.Substring(b + 9).Trim('"');
			foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None))
			{
				int n = part.IndexOf("name=\""), sep = part.IndexOf("\r\n\r\n");
				if (n < 0 || sep < 0) continue;
				string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
				string value = part.Substring(sep + 4);
				form[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
			}
			return form;
		}

		static void _Send(HttpListenerContext ctx, int status, string type, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}
}
