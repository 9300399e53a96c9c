/*
 * Drives library code end to end against the engine's simulated runtime: RemoteService requests to
 * a local GameServer, FacebookService calls into the SDK, FacebookWebAdapter calls to the browser
 * bridge, and UniWebViewCube's collision handling. The tests share the engine's static state.
 * RuleEnv.Device fixes the device folder before anything reads PlayerPrefs. Results are observed
 * in two ways: callbacks waited for with RuleEnv.Pump, or console lines collected with
 * RuleEnv.Capture. Each test destroys the GameObjects it creates, and the remote test stops its
 * server in a finally block so a failing assertion does not leave it running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Boomlagoon.JSON;
using Branono;
using Branono.Services;
using Facebook.Unity;
using SocialReward;
using UnityEngine;
using Xunit;

/// <summary>Job 22 (library calls reaching the server, the SDK and the browser bridge) and job 23.</summary>
public class LibraryTests
{
	[Fact]
	public void RemoteService_posts_and_gets_reach_the_game_server_and_answer_through_the_delegate()
	{
		// Device must come first: it points the data folder at a private directory before this
		// test's hash and token are saved.
		RuleEnv.Device();
		var remote = new Uri(Config.Instance.RemoteUrl);
		// The server listens on the scheme and authority of the configured remote URL with the
		// path dropped and '/' appended, so requests aimed at that URL arrive here.
		var server = new GameServer.Server(remote.Scheme + "://" + remote.Authority + "/");
		server.Start();
		var service = new GameObject("r").AddComponent<RemoteService>();
		try
		{
			// Wraps one request. The success and error callbacks both set answer, so the pump ends
			// on either. Errors come back prefixed with 'error: ', which is how the offline case
			// is told apart from a server reply.
			Func<bool, string, RemoteVariables, string> call = (post, method, variables) =>
			{
				string answer = null;
				var d = new HttpServiceDelegate(method, r => answer = (string)r, e => answer = "error: " + e);
				if (post) service.Post(d, variables);
				else service.Get(d, variables);
				// Runs engine frames until a callback fires; Pump fails the test after 20 seconds,
				// so a lost reply shows as a timeout instead of a hang.
				RuleEnv.Pump(() => answer != null);
				return answer;
			};

			var login = new RemoteVariables();
			login.Add("bundle_id", Config.Instance.BundleId);
			// GenerateHash creates and stores a fresh hash; sending it with the bundle id lets the
			// server check later tokens derived from the same pair.
			login.Add("hash", RemoteSecurity.GenerateHash());
			login.Add("device_id", "rule-tests-device");
			JSONObject reply = JSONObject.Parse(call(true, "loginAnonymous", login));
			Assert.True(reply.GetBoolean("success"), reply.ToString());
			// After the login token is stored, ValidToken passes only because that token matches
			// the hash stored just before.
			RemoteSecurity.SaveToken(reply.GetObject("data").GetString("token"));
			Assert.True(RemoteSecurity.ValidToken());

			// The token the device derives is the one the server accepts.
			var signed = new RemoteVariables();
			// The request sends the value GenerateToken derives from the stored token, not the raw
			// login token.
			signed.Add("token", RemoteSecurity.GenerateToken());
			reply = JSONObject.Parse(call(true, "getUser", signed));
			Assert.True(reply.GetBoolean("success"), reply.ToString());
			Assert.True(reply.GetObject("data").GetObject("user").GetNumber("id") > 35);

			// GET sends no form data: the server sees no token (error 2), answered as a reply.
			reply = JSONObject.Parse(call(false, "getUser", signed));
			Assert.False(reply.GetBoolean("success"));
			Assert.Equal(2, reply.GetNumber("error_code"));

			// A new hash makes the derived token unknown to the server (bad token, 4).
			RemoteSecurity.GenerateHash();
			var stale = new RemoteVariables();
			stale.Add("token", RemoteSecurity.GenerateToken());
			reply = JSONObject.Parse(call(true, "getUser", stale));
			Assert.Equal(4, reply.GetNumber("error_code"));

			// With the engine's network off, the request fails before reaching the server and the
			// exact error text comes through the error callback. The finally restores the flag so
			// later tests in the same process still have a network.
			Engine.NetworkOn = false;
			try { Assert.Equal("error: Cannot resolve destination host", call(true, "getUser", signed)); }
			finally { Engine.NetworkOn = true; }
		}
		finally
		{
			// Runs even if an assertion above failed, so the server is always stopped and the
			// service object removed.
			server.Stop();
			UnityEngine.Object.DestroyImmediate(service.gameObject);
		}
	}

	[Fact]
	public void FacebookService_calls_reach_the_sdk_and_open_graph_posts_its_built_object()
	{
		string dir = RuleEnv.Device();
		// Deleting the saved session file makes the test start logged out, whatever an earlier
		// test left in the shared device folder.
		File.Delete(Path.Combine(dir, "facebook.json"));
		var fb = new GameObject("fb-test").AddComponent<FacebookService>();
		ILoginResult login = null;
		IGraphResult me = null, posted = null;
		IAppRequestResult request = null;
		bool inited = false, loggedOut = false;
		FacebookOpenGraphData og = null;
		// All calls run inside Capture so the '[facebook] ...' lines printed by the service can be
		// checked afterwards. Login completes before it returns, as the IsLoggedIn check right
		// after it shows.
		string output = RuleEnv.Capture(() =>
		{
			fb.Init(new FacebookInitData(() => inited = true));
			Assert.False(fb.IsLoggedIn);
			fb.Login(new FacebookLoginData("public_profile,email,user_friends", r => login = r));
			Assert.True(fb.IsLoggedIn);
			Assert.Equal("10000", fb.UserId);
			Assert.StartsWith("EAAB", fb.AccessToken);
			fb.Api(new FacebookApiData("/me?fields=id,first_name,email", Facebook.Unity.HttpMethod.GET, r => me = r));
			fb.AppRequest(new FacebookAppRequestData("Join me", OGActionType.SEND, null, new[] { "10001", "10002" }, callback: r => request = r));
			og = new FacebookOpenGraphData("???", "Desc", "http://img/x.png", "http://game/l", "10000", "app1", "ns", "play", "game",
				"en_US", true, "10001", r => posted = r);
			fb.Api(og);
			fb.Logout(new FacebookLogoutData(() => loggedOut = true));
		});

		Assert.True(inited);
		Assert.True(fb.IsInitialized);
		Assert.Null(login.Error);
		Assert.Null(me.Error);
		JSONObject meJson = JSONObject.Parse(me.RawResult);
		Assert.Equal(("10000", "Alex", "alex.martin@example.com"), (meJson.GetString("id"), meJson.GetString("first_name"), meJson.GetString("email")));
		Assert.Null(request.Error);
		Assert.Equal("[\"10001\",\"10002\"]", JSONObject.Parse(request.RawResult).GetArray("to").ToString());

		// The open-graph data builds its own request: namespace 'ns' and action 'play' give
		// /me/ns:play, it is sent as POST, and the object URL goes into the form data under the
		// object type key 'game'.
		Assert.Equal("/me/ns:play", og.Query);
		Assert.Equal(Facebook.Unity.HttpMethod.POST, og.Method);
		string obj = og.FormData["game"];
		Assert.StartsWith("http://game.example/services/facebook/action/", obj);
		Assert.Contains("/title/Pz8-/", obj); // base64 "Pz8/" with '/' made '-'
		Assert.Contains("/profile_id/10001/", obj);
		Assert.Equal(("true", "10001"), (og.FormData["fb:explicitly_shared"], og.FormData["fb:profile_id"]));
		Assert.Contains("(#200)", posted.Error); // the SDK stand-in got the POST (and only answers GET)

		Assert.True(loggedOut);
		Assert.False(fb.IsLoggedIn);
		Assert.Null(fb.UserId);
		Assert.Null(fb.AccessToken);
		// Logout removes the session file as well as clearing the in-memory user id and token.
		Assert.False(File.Exists(Path.Combine(dir, "facebook.json")));
		// Each call prints one line; Contains on the whole output checks that each line is present
		// but not their order.
		foreach (string line in new[] { "[facebook] init", "[facebook] login 10000", "[facebook] api GET /me?fields=id,first_name,email",
			"[facebook] request \"Join me\" to 10001,10002", "[facebook] api POST /me/ns:play error", "[facebook] logout" })
			Assert.Contains(line, output);
		UnityEngine.Object.DestroyImmediate(fb.gameObject);
	}

	[Fact]
	public void FacebookWebAdapter_calls_the_browser_bridge_with_numbered_request_data()
	{
		var go = new GameObject("FBWeb");
		// ComponentGameObject names the object the browser calls back; its name 'FBWeb' appears in
		// every bridge call.
		var web = new FacebookWebAdapter { ComponentGameObject = go };
		var loginData = new FacebookLoginData("public_profile,email", null);
		// Each call gets the next request number, counting from 0 and including Init with null
		// data, and passes it as the last bridge argument.
		string output = RuleEnv.Capture(() =>
		{
			web.Init(null);
			web.Login(loginData);
			web.Api(new FacebookApiData("/me", Facebook.Unity.HttpMethod.GET, null, new Dictionary<string, string> { { "fields", "id" } }));
			// Per the expected lines, this DELETE reaches the bridge as POST with params '{}'.
			web.Api(new FacebookApiData("/me/feed", Facebook.Unity.HttpMethod.DELETE, null));
			web.AppRequest(new FacebookAppRequestData("Hi", OGActionType.ASKFOR, "obj1", new[] { "1", "2" }, title: "T"));
			// Per the expected lines, this request is sent without 'to' and 'action_type', and its
			// title is sent as an empty string.
			web.AppRequest(new FacebookAppRequestData("Yo", OGActionType.TURN, "obj2", new string[0]));
			web.Logout(new FacebookLogoutData(null));
		});
		Assert.Equal(new[]
		{
			"[external-call] facebook.init(\"YOUR_FACEBOOK_APP_ID\", \"FBWeb\", \"InitCallback\", \"0\")",
			"[external-call] facebook.login(\"public_profile,email\", \"FBWeb\", \"LoginCallback\", \"1\")",
			"[external-call] facebook.api(\"/me\", \"GET\", \"{\"fields\":\"id\"}\", \"FBWeb\", \"ApiCallback\", \"2\")",
			"[external-call] facebook.api(\"/me/feed\", \"POST\", \"{}\", \"FBWeb\", \"ApiCallback\", \"3\")",
			"[external-call] facebook.ui(\"{\"method\":\"apprequests\",\"message\":\"Hi\",\"title\":\"T\",\"to\":\"1,2\",\"action_type\":\"askfor\",\"object_id\":\"obj1\"}\", \"FBWeb\", \"AppRequestCallback\", \"4\")",
			"[external-call] facebook.ui(\"{\"method\":\"apprequests\",\"message\":\"Yo\",\"title\":\"\",\"object_id\":\"obj2\"}\", \"FBWeb\", \"AppRequestCallback\", \"5\")",
			"[external-call] facebook.logout(\"FBWeb\", \"LogoutCallback\", \"6\")",
		}, output.Split('\n').Where(l => l.StartsWith("[external-call]")));

		// The browser's reply names the request by id.
		Assert.Same(loginData, web.GetFacebookData<FacebookLoginData>(JSONObject.Parse("{\"facebookDataId\":\"1\"}")));
		// The lookup is typed: id 1 holds login data, so asking for init data under that id
		// returns null.
		Assert.Null(web.GetFacebookData<FacebookInitData>(JSONObject.Parse("{\"facebookDataId\":\"1\"}")));
		Assert.Null(web.GetFacebookData<FacebookInitData>(JSONObject.Parse("{\"facebookDataId\":\"0\"}"))); // null data: id used, nothing kept
		// Drops the data kept for id 1, so the next lookup under that id misses.
		web.RemoveFacebookData(JSONObject.Parse("{\"facebookDataId\":\"1\"}"));
		Assert.Null(web.GetFacebookData<FacebookLoginData>(JSONObject.Parse("{\"facebookDataId\":\"1\"}")));
		UnityEngine.Object.DestroyImmediate(go);
	}

	[Fact]
	public void UniWebViewCube_first_hit_on_Target_shows_the_elapsed_time_and_later_hits_are_not_first()
	{
		var cube = new GameObject("Cube").AddComponent<UniWebViewCube>();
		var demo = new GameObject("Demo").AddComponent<UniWebDemo>();
		cube.webViewDemo = demo;
		var target = new GameObject("Target");
		var wall = new GameObject("Wall");
		string output = RuleEnv.Capture(() =>
		{
			// The first frame runs Start, which starts the clock; 30 more frames of 1/30 s make
			// exactly 1.00 s before the target hit.
			Engine.Frame(1f / 30); // Start
			for (int i = 0; i < 30; i++) Engine.Frame(1f / 30);
			// A hit on any object other than Target does nothing, and no web view is created.
			cube.gameObject.SendMessage("OnCollisionEnter", new Collision(wall));
			Assert.Null(demo.webView);
			cube.gameObject.SendMessage("OnCollisionEnter", new Collision(target));
			// Fifteen more frames add 0.50 s. The second target hit therefore reports 1.50 s,
			// measured from the same start, and is marked not first.
			for (int i = 0; i < 15; i++) Engine.Frame(1f / 30);
			cube.gameObject.SendMessage("OnCollisionEnter", new Collision(wall));
			cube.gameObject.SendMessage("OnCollisionEnter", new Collision(target));
		});
		Assert.Equal(new[]
		{
			"alert('You hit the target in 1.00 seconds (first hit)');",
			"alert('You hit the target in 1.50 seconds (not first hit)');",
		}, demo.webView.EvaluatedScripts);
		// The web view also prints each alert, with its text taken out of the alert('...')
		// wrapper.
		Assert.Contains("[webview] alert You hit the target in 1.00 seconds (first hit)\n", output);
		foreach (var go in new[] { cube.gameObject, demo.gameObject, target, wall }) UnityEngine.Object.DestroyImmediate(go);
	}
}
