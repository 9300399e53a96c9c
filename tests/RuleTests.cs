/*
 * Checks the game's rules and helpers in the same process as the library tests, sharing the
 * engine's static state through RuleEnv. RuleEnv sets the device folder once, starts the library
 * the way the game does, collects console output and runs frames. The ranking tests drive
 * GetRankingCommand against RankServer, an in-memory dispatcher that answers both rank requests
 * from a queue of orderings. The other tests call models, security helpers, reminders,
 * localization and utility methods directly, checking results and the exceptions thrown on bad
 * input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Boomlagoon.JSON;
using Branono;
using SocialReward;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;
using Xunit;

/// <summary>Process-wide set-up shared by RuleTests and LibraryTests (the engine's state is static).</summary>
static class RuleEnv
{
	/// <summary>
	/// Set once per process: later calls reuse the same folder, because the engine's PlayerPrefs
	/// are static.
	/// </summary>
	static bool _Device;

	/// <summary>A private device folder ($SOCIALREWARD_DATA), set once before PlayerPrefs is read.</summary>
	public static string Device()
	{
		if (!_Device)
		{
			string dir = Path.Combine(Path.GetTempPath(), "socialreward-rules-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// The variable is set before Reload so that PlayerPrefs reads from the new, empty
			// folder.
			Environment.SetEnvironmentVariable("SOCIALREWARD_DATA", dir);
			PlayerPrefs.Reload();
			_Device = true;
		}
		return Engine.DataFolder;
	}

	/// <summary>The library as Main sets it up: services registered, English catalogue loaded.</summary>
	public static LocalizationService Library()
	{
		Device();
		// Registers the services in ServiceLocator; loading the English catalogue lets tests
		// compare against real translated text.
		BranonoLibraryUnity.Init();
		ServiceLocator.Instance.Localization.Load("Languages/en_EN");
		return ServiceLocator.Instance.Localization;
	}

	/// <summary>What the device prints (Engine.Print) while action runs.</summary>
	public static string Capture(Action action)
	{
		// Console.Out is swapped for the action's duration and restored in finally, even when an
		// assertion throws, so later tests print normally. '\r' is removed so expected lines can
		// use '\n' only.
		TextWriter old = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try { action(); }
		finally { Console.SetOut(old); }
		return writer.ToString().Replace("\r", "");
	}

	/// <summary>Runs frames until done() holds.</summary>
	public static void Pump(Func<bool> done, double seconds = 20)
	{
		var watch = Stopwatch.StartNew();
		while (!done())
		{
			// The time limit is checked before each frame, so a reply that never comes fails with
			// a message instead of looping forever.
			Assert.True(watch.Elapsed.TotalSeconds < seconds, "no answer within " + seconds + " s");
			// Each frame advances engine time by 1/30 s; the short sleep lets work on other
			// threads progress between frames.
			Engine.Frame(1f / 30);
			Thread.Sleep(5);
		}
	}

	public static string Sha1(string s)
	{
		// Lowercase hex SHA-1 of the UTF-8 text, used to rebuild the token rule without going
		// through RemoteSecurity.
		return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
	}
}

public class RuleTests
{
	// ---- ranking: GetRankingCommand with RankingModel, the two API commands answered by a fake server

	class RankServer
	{
		/// <summary>
		/// The command and this server meet only through this dispatcher. The command dispatches
		/// GET_MY_RANK and GET_RANK; the listeners below answer at once with the matching ON_
		/// events; the final ranking arrives as ON_GET_RANKING.
		/// </summary>
		public readonly EventDispatcher Dispatcher = new EventDispatcher();
		public readonly RankingModel Model = new RankingModel();
		/// <summary>
		/// Each request is logged as 'me' or 'rank' followed by period, friends flag, limit and
		/// offset, so tests can check exactly what the command asked.
		/// </summary>
		public readonly List<string> Requests = new List<string>();
		/// <summary>Player ids by rank; each GET_RANK takes the next order, the last one stays.</summary>
		public readonly Queue<int[]> Orders = new Queue<int[]>();
		public int MeId = 7;
		/// <summary>
		/// When set, GET_MY_RANK answers with no user and a total of 0.
		/// </summary>
		public bool NoMe;
		public RankingViewData Result;
		/// <summary>
		/// The ordering in force. It starts as the first ordering so GET_MY_RANK can answer before
		/// any GET_RANK; the first GET_RANK then dequeues that same ordering again.
		/// </summary>
		int[] _Order;

		public RankServer(params int[][] orders)
		{
			foreach (int[] o in orders) Orders.Enqueue(o);
			_Order = orders[0];
			Dispatcher.AddListener(ApiEvent.GET_MY_RANK, (IEvent e) =>
			{
				var d = (RankData)e.data;
				Requests.Add("me " + d.Period + " " + d.IsFriends + " " + d.Limit + " " + d.Offset);
				// Rank is 1-based: with MeId 7 in Range(1, 95), IndexOf gives 6, so the rank is 7;
				// the total is the ordering's length.
				Dispatcher.Dispatch(ApiEvent.ON_GET_MY_RANK, NoMe ? RankingViewData.CreateMe(null, 0)
					: RankingViewData.CreateMe(User(MeId, Array.IndexOf(_Order, MeId) + 1), _Order.Length));
			});
			Dispatcher.AddListener(ApiEvent.GET_RANK, (IEvent e) =>
			{
				var d = (RankData)e.data;
				Requests.Add("rank " + d.Period + " " + d.IsFriends + " " + d.Limit + " " + d.Offset);
				// Once the queue is empty the last ordering stays, so repeated requests see the
				// same list.
				if (Orders.Count > 0) _Order = Orders.Dequeue();
				var users = new List<UserData>();
				// Returns positions Offset up to Offset + Limit, clipped to the list, each with
				// its 1-based rank; offset 10 and limit 10 of 95 give ids 11 to 20 ranked 11 to
				// 20.
				for (int i = d.Offset; i < _Order.Length && i < d.Offset + d.Limit; i++) users.Add(User(_Order[i], i + 1));
				Dispatcher.Dispatch(ApiEvent.ON_GET_RANK, RankingViewData.CreateOthers(users.ToArray(), _Order.Length));
			});
			Dispatcher.AddListener(ApiEvent.ON_GET_RANKING, (IEvent e) => Result = (RankingViewData)e.data);
		}

		/// <summary>
		/// Runs one weekly friends GET_RANKING. Result and Requests are cleared first so each call
		/// reports only its own round trip, while the model keeps users from earlier calls.
		/// </summary>
		public RankingViewData Run(int offset, int limit = 10)
		{
			Result = null;
			Requests.Clear();
			var command = new GetRankingCommand
			{
				ModelRanking = Model,
				dispatcher = Dispatcher,
				evt = new TmEvent(ApiEvent.GET_RANKING, Dispatcher, RankData.Create(RankPeriod.WEEK, true, limit, offset))
			};
			command.Execute();
			// The command answers synchronously here; null means it never dispatched
			// ON_GET_RANKING.
			Assert.NotNull(Result);
			return Result;
		}
	}

	static UserData User(int id, int rank)
	{
		// Points fall as rank grows (rank 1 gets 999), keeping the data in line with the order.
		return new UserData { Id = id, Rank = rank, Points = 1000 - rank };
	}

	static int[] Range(int from, int count) { return Enumerable.Range(from, count).ToArray(); }

	static string Ids(IEnumerable<UserData> users) { return string.Join(",", users.Select(u => u.Id)); }

	[Fact]
	public void Ranking_pages_append_and_an_offset_maps_to_the_start_of_its_page()
	{
		var s = new RankServer(Range(1, 95));
		RankingViewData r = s.Run(0);
		// The own-rank request uses limit 25 and offset -1 in every round of these tests.
		Assert.Equal(new[] { "me WEEK True 25 -1", "rank WEEK True 10 0" }, s.Requests);
		Assert.Equal(7, r.Me.Id);
		Assert.Equal(Ids(Range(1, 10).Select(i => User(i, i))), Ids(r.Users));
		Assert.Equal((95, 0, 10), (r.Total, r.Page, r.PageLength)); // 95 / 10 rounded up

		r = s.Run(10);
		Assert.Equal("rank WEEK True 10 10", s.Requests[1]);
		// The second page is appended to the first: the list now holds 20 users, ids 1 to 20, each
		// carrying its own rank.
		Assert.Equal(string.Join(",", Range(1, 20)), Ids(r.Users));
		Assert.Equal(Range(1, 20), r.Users.Select(u => u.Rank).ToArray());
		Assert.Equal(1, r.Page);

		// An offset of -1 (what the ranking screen sends) starts the list over.
		r = s.Run(-1);
		Assert.Equal("rank WEEK True 10 0", s.Requests[1]);
		Assert.Equal(string.Join(",", Range(1, 10)), Ids(r.Users));

		// Offset 45 of 95 with 10 pages is page 4, asked from offset 40.
		var t = new RankServer(Range(1, 95));
		r = t.Run(45);
		Assert.Equal("rank WEEK True 10 40", t.Requests[1]);
		Assert.Equal(4, r.Page);
	}

	[Fact]
	public void Ranking_duplicates_refetch_from_zero_with_the_limit_grown_until_none_stay()
	{
		int[] first = Range(1, 30);
		// Player 5 dropped to rank 11 between the two pages: page 2 holds id 5 again.
		int[] moved = new[] { 1, 2, 3, 4, 6, 7, 8, 9, 10, 11, 5 }.Concat(Range(12, 19)).ToArray();
		// The refetch still holds a duplicate once (3 twice), the next one is clean.
		int[] glitch = (int[])moved.Clone();
		// In moved, index 14 holds id 15; setting it to 3 puts id 3 at both rank 3 and rank 15
		// within the first 20.
		glitch[14] = 3;
		// Orderings are used in turn: first for page 1, moved for page 2, glitch for the first
		// refetch and moved again for the second.
		var s = new RankServer(first, moved, glitch, moved);
		s.Run(0);
		RankingViewData r = s.Run(10);
		// Run(10) takes three rounds. Page 2 from moved holds id 5 at rank 11, and page 1 already
		// had id 5 at rank 5, so the command refetches 20 from offset 0. That refetch uses glitch,
		// which still holds 3 twice, so it refetches again, and moved is clean. Each round repeats
		// the own-rank request.
		Assert.Equal(new[] { "me WEEK True 25 -1", "rank WEEK True 10 10", "me WEEK True 25 -1", "rank WEEK True 20 0",
			"me WEEK True 25 -1", "rank WEEK True 20 0" }, s.Requests);
		Assert.Equal(string.Join(",", moved.Take(20)), Ids(r.Users));
		Assert.False(s.Model.HasDoublon());
		// After the refetch the limit is 20, so the page length is 30 / 20 rounded up, 2; the page
		// is 0 because the last request started at offset 0.
		Assert.Equal((30, 0, 2), (r.Total, r.Page, r.PageLength));
	}

	[Fact]
	public void Ranking_without_an_own_rank_clears_the_list_and_sends_an_empty_ranking()
	{
		var s = new RankServer(Range(1, 30));
		s.Run(0);
		s.NoMe = true;
		RankingViewData r = s.Run(10);
		// Without an own rank, the command stops after the own-rank request and never asks for the
		// page.
		Assert.Equal(new[] { "me WEEK True 25 -1" }, s.Requests);
		Assert.Null(r.Me);
		Assert.Null(r.Users);
		Assert.Equal((0, 0, 0), (r.Total, r.Page, r.PageLength));
		// The users kept from the first run are deleted as well.
		Assert.Empty(s.Model.Users);
	}

	[Fact]
	public void Rank_replies_keep_totals_above_32767()
	{
		var dispatcher = new EventDispatcher();
		var users = new UserModel { User = User(7, 36) };
		var got = new List<int>();
		dispatcher.AddListener(ApiEvent.ON_GET_MY_RANK, (IEvent e) => got.Add(((RankingViewData)e.data).Total));
		dispatcher.AddListener(ApiEvent.ON_GET_RANK, (IEvent e) => got.Add(((RankingViewData)e.data).Total));
		// 40000 does not fit in a 16-bit signed value; both commands must pass it through intact
		// as the reply total.
		JSONObject reply = JSONObject.Parse("{\"total\":40000,\"users\":[{\"id\":7,\"rank\":36}]}");
		// OnFinish is given a parsed reply directly, as if the server had answered.
		new GetMyRankCommand { ModelUser = users, dispatcher = dispatcher }.OnFinish(reply);
		new GetRankCommand { ModelUser = users, dispatcher = dispatcher }.OnFinish(reply);
		Assert.Equal(new[] { 40000, 40000 }, got);
	}

	[Fact]
	public void RankingModel_places_users_by_rank_and_finds_shared_ids()
	{
		var m = new RankingModel();
		m.RefreshUsers(new[] { User(1, 1), User(2, 2), User(3, 3) });
		m.Users[0] = User(99, 1); // a copy: the model keeps its own list
		Assert.Equal("1,2,3", Ids(m.Users));
		// Users are placed at index rank - 1: a user at rank 2 replaces id 2 with id 9 and leaves
		// the others.
		m.RefreshUsers(new[] { User(9, 2) });
		Assert.Equal("1,9,3", Ids(m.Users));
		Assert.False(m.HasDoublon());
		// Id 1 at rank 3 replaces id 3, leaving id 1 at both index 0 and index 2, which HasDoublon
		// reports.
		m.RefreshUsers(new[] { User(1, 3) });
		Assert.True(m.HasDoublon());
		// Rank 0 would mean index -1, which the list rejects.
		Assert.Throws<ArgumentOutOfRangeException>(() => m.RefreshUsers(new[] { User(4, 0) }));
		m.DeleteUsers();
		Assert.Empty(m.Users);
		Assert.False(m.HasDoublon());
	}

	// ---- badges and operations models

	[Fact]
	public void BadgesModel_splits_locked_and_unlocked_in_reverse_json_order()
	{
		var m = new BadgesModel();
		m.Create(JSONArray.Parse("[{\"id\":1,\"isLocked\":false},{\"id\":2,\"isLocked\":true},{\"id\":3},{\"id\":4,\"isLocked\":true}]"));
		// Badges are listed last-first; a badge without isLocked counts as unlocked (id 3).
		Assert.Equal(new[] { 4, 3, 2, 1 }, m.Badges.Select(b => b.Id));
		Assert.Equal(new[] { 4, 2 }, m.BadgesLocked.Select(b => b.Id));
		Assert.Equal(new[] { 3, 1 }, m.BadgesUnlocked.Select(b => b.Id));
		// Null input empties all three lists instead of throwing.
		m.Create(null);
		Assert.Empty(m.Badges);
		Assert.Empty(m.BadgesLocked);
		Assert.Empty(m.BadgesUnlocked);
	}

	[Fact]
	public void OperationsModel_keeps_each_operations_json_position_as_index()
	{
		var m = new OperationsModel();
		m.Create(JSONArray.Parse("[{\"adbx_id\":\"op01\"},{\"adbx_id\":\"op02\"},{\"adbx_id\":\"op03\"}]"));
		Assert.Equal(new[] { "op01", "op02", "op03" }, m.Operations.Select(o => o.AdbxId));
		// Index is the 0-based position in the JSON array.
		Assert.Equal(new[] { 0, 1, 2 }, m.Operations.Select(o => o.Index));
		// Null input throws here, whereas BadgesModel.Create with null empties its lists.
		Assert.Throws<NullReferenceException>(() => m.Create(null));
	}

	[Theory]
	[InlineData("{\"link\":\"http://h/operations/op01\",\"operation_token\":\"tk\",\"points\":50,\"best_points\":20,\"infos\":{\"brand\":\"Social Reward\",\"category\":\"\"}}", 2,
		"http://h/operations/op01?token=tk&level_number=3&points_number=50&best_points_number=20&brand=Social+Reward&display=mobile")]
	[InlineData("{\"link\":\"http://h/op?x=1\",\"operation_token\":\"tk\",\"infos\":{\"display\":\"web\"}}", 0,
		"http://h/op?x=1&token=tk&level_number=1&points_number=0&best_points_number=0&display=web")]
	[InlineData("{\"link\":\"http://h/op\",\"operation_token\":\"tk\",\"points\":5}", 0,
		"http://h/op?token=tk&level_number=1&points_number=5&best_points_number=0&display=mobile")]
	public void OperationData_url_carries_token_level_points_infos_and_display(string json, int index, string url)
	{
		var o = new OperationData();
		o.FromJSON(JSONObject.Parse(json));
		// Index is 0-based and appears as level_number = Index + 1, so index 2 gives 3. Per the
		// cases, a link that already has a query gets '&' instead of '?', missing points default
		// to 0, empty infos values are left out, spaces become '+', and display is mobile unless
		// infos sets it.
		o.Index = index;
		Assert.Equal(url, o.GetUrl());
	}

	// ---- local reminders

	class Notifications : INotificationService
	{
		/// <summary>
		/// Records each call as one line, with timestamps cut to whole seconds, so the test can
		/// compare the whole sequence.
		/// </summary>
		public readonly List<string> Calls = new List<string>();
		public void ScheduleLocalNotification(int id, string title, string message, string utm, double timestamp, int recurrence)
		{ Calls.Add("schedule " + id + " " + (long)timestamp + " " + recurrence + " " + title + "|" + message + "|" + utm); }
		public void ScheduleBadgeNumberUpdate(int id, int value, double timestamp, int recurrence)
		{ Calls.Add("badge " + id + " " + value + " " + (long)timestamp + " " + recurrence); }
		public void CancelLocalNotification(int id) { Calls.Add("cancel " + id); }
	}

	static long Day(int registered, int days, int hour)
	{
		// Midnight UTC of the registration day plus the given days and hours, in Unix seconds;
		// registered at 1000 with days 1 and hour 11 gives 86400 + 39600 = 126000.
		DateTime d = DateTimeOffset.FromUnixTimeSeconds(registered).UtcDateTime.Date.AddDays(days).AddHours(hour);
		return new DateTimeOffset(d, TimeSpan.Zero).ToUnixTimeSeconds();
	}

	[Theory]
	[InlineData(0, "1,2,3,4,5")]
	[InlineData(4, "4,5")]
	[InlineData(30, "")]
	public void Reminders_count_from_registration_past_ones_only_cancelled_and_badge_reset_id_0(int daysAgo, string scheduled)
	{
		LocalizationService loc = RuleEnv.Library();
		Assert.StartsWith("Welcome!", loc.Get("LOCAL_NOTIF_PW1"));
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// Registration is put whole days before now. With 4 days ago, the reminders at 10 seconds,
		// day 1 and day 3 are already past, so only 4 and 5 are scheduled.
		int registered = (int)(now - daysAgo * 86400L);
		var fake = new Notifications();
		new AddLocalNotificationsCommand
		{
			Notification = fake,
			ModelUser = new UserModel { User = new UserData { TimeStampRegister = registered } }
		}.Execute();

		// Reminder times: 10 seconds after registration, then days 1, 3, 9 and 17 at fixed UTC
		// hours, counted from the registration day's midnight.
		long[] times = { registered + 10, Day(registered, 1, 11), Day(registered, 3, 9), Day(registered, 9, 17), Day(registered, 17, 17) };
		var expected = new List<string>();
		// Every id from 1 to 5 is cancelled first. Only reminders still in the future are
		// scheduled again, with recurrence 0, the localized text and a campaign tag ending in the
		// id.
		for (int id = 1; id <= 5; id++)
		{
			expected.Add("cancel " + id);
			if (scheduled.Split(',').Contains(id.ToString()))
			{
				Assert.True(times[id - 1] > now);
				expected.Add("schedule " + id + " " + times[id - 1] + " 0 SocialReward|" + loc.Get("LOCAL_NOTIF_PW" + id)
					+ "|utm_source=notification&utm_medium=wp&utm_campaign=WP" + id);
			}
			else Assert.True(times[id - 1] < now);
		}
		// After the reminders, badge id 0 is cancelled and a badge number of 1 is set for day 7 at
		// 11:00 with recurrence 2.
		expected.Add("cancel 0");
		expected.Add("badge 0 1 " + Day(registered, 7, 11) + " 2");
		Assert.Equal(expected, fake.Calls);
	}

	// ---- localization

	[Fact]
	public void Localization_translates_from_the_catalogue_and_falls_back_to_the_key()
	{
		LocalizationService loc = RuleEnv.Library();
		Assert.Equal("en_EN", loc.LanguageFilename); // from the device locale en_US
		Assert.Equal("Play", loc.Get("BUTTON_PLAY"));
		Assert.Equal("NO_SUCH_KEY", loc.Get("NO_SUCH_KEY"));
		var mo = new MoParser("Languages/en_EN");
		Assert.Equal("Retry", mo.Messages["API_BUTTON_CONFIRM"]);
		var bad = new MoParser("Config"); // not a catalogue: bad magic
		Assert.Null(bad.Messages);
		Assert.Null(bad.Messages);

		var other = new GameObject("loc-test").AddComponent<LocalizationService>();
		// A fresh component answers with the key itself before any load, after loading a missing
		// catalogue and after loading a file that is not a catalogue.
		Assert.Equal("BUTTON_PLAY", other.Get("BUTTON_PLAY")); // nothing loaded
		other.Load("Languages/xx_XX");
		Assert.Equal("BUTTON_PLAY", other.Get("BUTTON_PLAY"));
		other.Load("Config");
		Assert.Equal("BUTTON_PLAY", other.Get("BUTTON_PLAY"));
		Assert.Equal("BUTTON_PLAY", other.Get("BUTTON_PLAY"));
		UnityEngine.Object.DestroyImmediate(other.gameObject);

		var matcher = new DefaultLanguageFileMatcher();
		// Matching goes by language: fr_CA maps to fr_FR, and PT-pt to pt_BR whatever the case or
		// separator; unknown and empty locales fall back to en_EN.
		Assert.Equal("fr_FR", matcher.GetLanguageFilenameWithLocale("fr_CA"));
		Assert.Equal("pt_BR", matcher.GetLanguageFilenameWithLocale("PT-pt"));
		Assert.Equal("en_EN", matcher.GetLanguageFilenameWithLocale("xx_YY"));
		Assert.Equal("en_EN", matcher.GetLanguageFilenameWithLocale(""));
	}

	// ---- security

	[Fact]
	public void LocalSecurity_enciphers_keys_and_values_and_keeps_saved_ones_over_a_restart()
	{
		string dir = RuleEnv.Device();
		LocalSecurity.SetString("social_firstname", "Annabelle");
		LocalSecurity.SetInt("points", 42);
		// Only Save writes to disk, so after Reload the unsaved key reads back as the empty
		// string.
		LocalSecurity.Save();
		LocalSecurity.SetString("unsaved", "lost");
		PlayerPrefs.Reload(); // restart without saving
		Assert.Equal("", LocalSecurity.GetString("unsaved"));
		// The third argument saves at once, so the value survives the next Reload without a call
		// to Save.
		LocalSecurity.SetFloat("volume", 0.1f, true);
		PlayerPrefs.Reload();

		Assert.Equal("Annabelle", LocalSecurity.GetString("social_firstname"));
		Assert.Equal(42, LocalSecurity.GetInt("points"));
		Assert.Equal(0.1f, LocalSecurity.GetFloat("volume"));
		// The saved file holds neither the plain key nor the plain value, and the int is stored
		// under an enciphered key, so PlayerPrefs has no plain 'points' key.
		string file = File.ReadAllText(Path.Combine(dir, "playerprefs.json"));
		Assert.DoesNotContain("social_firstname", file);
		Assert.DoesNotContain("Annabelle", file);
		Assert.DoesNotContain("volume", file);
		Assert.False(PlayerPrefs.HasKey("points"));
		Assert.Equal("", LocalSecurity.GetString("never_set"));
		// A key never set reads as '' for strings, but GetFloat on it throws FormatException.
		Assert.Throws<FormatException>(() => LocalSecurity.GetFloat("never_set"));
	}

	[Fact]
	public void RemoteSecurity_token_is_sha1_of_prefix_and_token_and_validates_against_the_stored_hash()
	{
		RuleEnv.Device();
		Assert.Equal("com.socialreward.app", Config.Instance.BundleId);
		string hash = RemoteSecurity.GenerateHash();
		Assert.Matches("^[0-9a-f]{32}$", hash);
		PlayerPrefs.Reload(); // stored at once
		// The token rule rebuilt here: a valid token starts with the 40-hex-digit SHA-1 of bundle
		// id plus hash, reversed, followed by any tail.
		string prefix = new string(RuleEnv.Sha1(Config.Instance.BundleId + hash).Reverse().ToArray());
		string token = prefix + "0123456789abcdef";
		RemoteSecurity.SaveToken(token);
		Assert.True(RemoteSecurity.ValidToken());
		// The request token is SHA-1 of the prefix followed by the whole token, so the prefix is
		// hashed twice.
		Assert.Equal(RuleEnv.Sha1(prefix + token), RemoteSecurity.GenerateToken());

		RemoteSecurity.SaveToken(new string('0', 40) + "abc");
		Assert.False(RemoteSecurity.ValidToken());
		RemoteSecurity.SaveToken(token);
		RemoteSecurity.GenerateHash(); // a new hash invalidates tokens from the old one
		Assert.False(RemoteSecurity.ValidToken());
		RemoteSecurity.SaveToken("short");
		// A token shorter than the 40-character prefix throws instead of returning false.
		Assert.Throws<ArgumentOutOfRangeException>(() => RemoteSecurity.ValidToken());
	}

	[Fact]
	public void SecurityUtils_hashes_lowercase_hex_and_ciphers_round_trip_only_with_the_pass_phrase()
	{
		Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", SecurityUtils.SHA1Encrypt("abc"));
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", SecurityUtils.MD5Encrypt("abc"));
		Assert.True(SecurityUtils.SHA1Valid("abc", "a9993e364706816aba3e25717850c26c9cd0d89d"));
		// The comparison is case-sensitive: uppercase hex of the right digest fails.
		Assert.False(SecurityUtils.SHA1Valid("abc", "A9993E364706816ABA3E25717850C26C9CD0D89D"));
		Assert.True(SecurityUtils.MD5Valid("abc", "900150983cd24fb0d6963f7d28e17f72"));
		string cipher = SecurityUtils.EncryptCipher("secret é", "pass");
		Assert.NotEqual("secret é", cipher);
		// Enciphering is deterministic: the same text and pass phrase give the same output.
		Assert.Equal(cipher, SecurityUtils.EncryptCipher("secret é", "pass"));
		Assert.Equal("secret é", SecurityUtils.DecryptCipher(cipher, "pass"));
		// A wrong pass phrase or text that does not decode gives '' instead of throwing, and empty
		// plain text enciphers to ''.
		Assert.Equal("", SecurityUtils.DecryptCipher(cipher, "other"));
		Assert.Equal("", SecurityUtils.DecryptCipher("not base64!", "pass"));
		Assert.Equal("", SecurityUtils.EncryptCipher("", "pass"));
	}

	[Fact]
	public void Hmac_is_hmac_sha256_in_lowercase_hex()
	{
		Assert.Equal("f7bc83f430538424b13298e6aa6fb143ef4d59a14946175997479dbc2d1a3cd8",
			Hmac.Get256("The quick brown fox jumps over the lazy dog", "key"));
	}

	[Fact]
	public void CoroutineHelper_stop_cancels_the_delayed_action_that_run_started()
	{
		RuleEnv.Library();
		CoroutineHelper helper = ServiceLocator.Instance.CoroutineHelper;
		int stopped = 0, kept = 0;
		Action stop = () => stopped++;
		helper.Run(1f, stop);
		helper.Run(1f, () => kept++);
		// Stop receives the same delay and the same delegate instance as the first Run, and only
		// that run is cancelled; 45 frames of 1/30 s make 1.5 s, past the 1 s delay.
		helper.Stop(1f, stop);
		for (int i = 0; i < 45; i++) Engine.Frame(1f / 30);
		Assert.Equal((0, 1), (stopped, kept));
	}

	// ---- data

	[Fact]
	public void UserData_merges_json_compares_all_but_campaign_count_and_clones_the_badge()
	{
		var u = new UserData();
		// A new user's registration time defaults to the current timestamp, within 5 seconds.
		Assert.True(Math.Abs(u.TimeStampRegister - DateUtils.TimeStamp()) < 5);
		u.FromJSON(JSONObject.Parse("{\"id\":5,\"facebook_id\":\"0\",\"firstname\":\"Ann\",\"points\":12,\"rank\":3,\"timestamp_register\":1000,"
			+ "\"optin\":true,\"nb_campaigns\":4,\"local_notifications_enable\":false,\"last_badge\":{\"id\":3,\"label\":\"Gold\",\"isLocked\":true}}"));
		// A second FromJSON merges: fields missing from it keep their earlier values, and fields
		// present replace them.
		u.FromJSON(JSONObject.Parse("{\"lastname\":\"Lee\",\"facebook_id\":\"10001\"}"));
		Assert.Equal((5, "10001", "Ann", "Lee", 12, 3, 1000, true, 4, false),
			(u.Id, u.FacebookId, u.FirstName, u.LastName, u.Points, u.Rank, u.TimeStampRegister, u.NewLetter, u.CampaignsPlayedCount, u.LocalNotificationsEnable));
		Assert.Equal("Gold", u.LastBadge.Label);
		// A facebook_id of "0" is read as the empty string.
		u.FromJSON(JSONObject.Parse("{\"facebook_id\":\"0\"}"));
		Assert.Equal("", u.FacebookId);

		UserData c = u.Clone();
		Assert.True(u.Equals(c));
		// Clone copies the badge into a new object, so later changes to the clone's badge do not
		// reach the original.
		Assert.NotSame(u.LastBadge, c.LastBadge);
		// Equality ignores the campaign count but checks points, whether a badge is present (from
		// either side) and the badge's fields.
		c.CampaignsPlayedCount = 99;
		Assert.True(u.Equals(c));
		c.Points = 13;
		Assert.False(u.Equals(c));
		c = u.Clone();
		c.LastBadge = null;
		Assert.False(u.Equals(c));
		Assert.False(c.Equals(u));
		c = u.Clone();
		c.LastBadge.IsLocked = false;
		Assert.False(u.Equals(c));
		Assert.False(u.Equals(null));
	}

	[Fact]
	public void BadgeData_reads_json_with_defaults_and_a_clone_turns_empty_texts_into_null()
	{
		BadgeData b = BadgeData.FromJSON(JSONObject.Parse("{\"id\":2,\"label\":\"First\",\"infos\":\"i\",\"social\":\"s\",\"image\":\"badge-02\",\"action\":\"share\",\"isLocked\":true}"));
		Assert.Equal((2, "First", "i", "s", "badge-02", "share", true), (b.Id, b.Label, b.Infos, b.Social, b.Image, b.Action, b.IsLocked));
		Assert.True(b.Equals(b.Clone()));
		Assert.False(b.Equals(null));
		// Missing fields default to 0, null and false.
		BadgeData empty = BadgeData.FromJSON(JSONObject.Parse("{}"));
		Assert.Equal((0, (string)null, false), (empty.Id, empty.Label, empty.IsLocked));
		// Clone turns an empty label into null, so a badge with an empty label is not equal to its
		// clone.
		b.Label = "";
		Assert.Null(b.Clone().Label);
		Assert.False(b.Equals(b.Clone()));
	}

	// ---- web view message and insets

	[Theory]
	[InlineData("uniwebview://adbxapp/?a=1&b=x%20y&c&a=2", "uniwebview", "adbxapp", "a=2;b=x y")]
	[InlineData("game://p/q/?k=a=b&n=%C3%A9?z=1", "game", "p/q", "k=a;n=é")]
	[InlineData("adbxblank://open/http://h.example/p?u=http://h.example/q", "adbxblank", "open/http://h.example/p", "u=http://h.example/q")]
	[InlineData("adbxapp", null, null, null)]
	public void UniWebViewMessage_splits_scheme_path_and_unescaped_arguments(string raw, string scheme, string path, string args)
	{
		// Per the cases, the path runs from '://' to the first '?', without a trailing '/'.
		// Arguments split on '&' and '=': a repeated key keeps its last value (a=2), a key without
		// '=' is dropped (c), text after a second '=' or '?' is dropped (k, n), and values are
		// URL-unescaped. Text without '://' leaves every part null.
		var m = new UniWebViewMessage(raw);
		Assert.Equal(raw, m.rawMessage);
		Assert.Equal(scheme, m.scheme);
		Assert.Equal(path, m.path);
		Assert.Equal(args, m.args == null ? null : string.Join(";", m.args.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)));
	}

	class InsetsChild : UniWebViewEdgeInsets { public InsetsChild() : base(1, 2, 3, 4) {} }

	[Fact]
	public void UniWebViewEdgeInsets_are_equal_by_their_four_sides_and_type()
	{
		var a = new UniWebViewEdgeInsets(1, 2, 3, 4);
		var b = new UniWebViewEdgeInsets(1, 2, 3, 4);
		var swapped = new UniWebViewEdgeInsets(2, 1, 3, 4);
		Assert.True(a == b);
		Assert.False(a != b);
		Assert.Equal(a.GetHashCode(), b.GetHashCode());
		Assert.True(a != swapped);
		// A subclass with the same four sides is not equal, because the type counts too.
		Assert.False(a.Equals(new InsetsChild()));
		// The operators accept null on either side; null equals only null.
		Assert.False(a == null);
		UniWebViewEdgeInsets none = null;
		Assert.False(none == a);
		Assert.True(none != a);
		Assert.True(none == null);
		Assert.False(none != null);
	}

	// ---- small utilities

	[Theory]
	[InlineData(0.5f, false, "00:00")]
	[InlineData(125.7f, false, "02:05")]
	[InlineData(6000f, false, "100:00")]
	[InlineData(61f, true, "01:01")]
	public void TimeUtils_formats_whole_minutes_and_seconds(float seconds, bool asInt, string text)
	{
		// Fractions are dropped, not rounded (125.7 gives 02:05), and minutes can exceed two
		// digits (6000 s gives 100:00).
		Assert.Equal(text, asInt ? TimeUtils.GetStringFromSecond((int)seconds) : TimeUtils.GetStringFromSecond(seconds));
	}

	[Fact]
	public void ColorUtils_reads_six_hex_digits_with_the_given_alpha()
	{
		var image = new GameObject("color-test").AddComponent<UnityEngine.UI.Image>();
		ColorUtils.UpdateColor(image, "FF8000", 0.5f);
		// Each channel is its hex byte over 255, so 80 gives 128/255.
		Assert.Equal((1f, 128 / 255f, 0f, 0.5f), (image.color.r, image.color.g, image.color.b, image.color.a));
		// An empty string changes nothing, so alpha stays 0.5.
		ColorUtils.UpdateColor(image, "");
		Assert.Equal(0.5f, image.color.a);
		// With eight digits the colour comes from the last six, and alpha takes the default of 1.
		ColorUtils.UpdateColor(image, "80336699");
		Assert.Equal((0x33 / 255f, 0x66 / 255f, 0x99 / 255f, 1f), (image.color.r, image.color.g, image.color.b, image.color.a));
		// A leading '#' is not accepted and throws.
		Assert.Throws<FormatException>(() => ColorUtils.UpdateColor(image, "#FF8000"));
		// A null image is ignored without error.
		ColorUtils.UpdateColor(null, "FF8000");
		UnityEngine.Object.DestroyImmediate(image.gameObject);
	}

	[Fact]
	public void TweeterExtensions_truncate_strip_and_prefix_handles()
	{
		// Truncate strips a leading '@' before cutting ('@abcdef' to 3 gives 'abc'), but a string
		// already within the limit is returned unchanged, '@' included.
		Assert.Equal("abc", "@abcdef".Truncate(3));
		Assert.Equal("abcd", "abcdef".Truncate(4));
		Assert.Equal("@ab", "@ab".Truncate(5));
		Assert.Equal("bob", "@bob".RemoveAtSymbol());
		Assert.Equal("bob", "bob".RemoveAtSymbol());
		// PrefixPeriod adds '.' only before a leading '@'; GetFirstName takes the text before the
		// first space, and '' stays ''.
		Assert.Equal(".@bob", "@bob".PrefixPeriod());
		Assert.Equal("bob", "bob".PrefixPeriod());
		Assert.Equal("John", "John Smith".GetFirstName());
		Assert.Equal("", "".GetFirstName());
	}

	[Fact]
	public void UniqueID_gives_new_32_digit_ids_optionally_after_the_source()
	{
		string a = UniqueID.Generate();
		Assert.Matches("^[0-9a-f]{32}$", a);
		Assert.NotEqual(a, UniqueID.Generate());
		// With a source, the id follows it after '_'.
		Assert.Matches("^http://h/x_[0-9a-f]{32}$", UniqueID.Generate("http://h/x"));
	}

	[Fact]
	public void HttpRequest_url_appends_parameters_escaped_and_each_only_once()
	{
		var r = new HttpRequest { Url = "http://h/api/getUser" };
		Assert.Equal("http://h/api/getUser", r.Url);
		r.AddParameter("a", "1");
		r.AddParameter("b", "x y&c=d é");
		// Values are percent-escaped as UTF-8, with spaces as %20, so '&' and '=' inside a value
		// cannot split it into extra parameters.
		Assert.Equal("http://h/api/getUser?a=1&b=x%20y%26c%3Dd%20%C3%A9", r.Url);
		// Adding a parameter name that is already present throws ArgumentException.
		Assert.Throws<ArgumentException>(() => r.AddParameter("a", "2"));
		r.AddVariable("token", "t");
		Assert.Equal("http://h/api/getUser?a=1&b=x%20y%26c%3Dd%20%C3%A9", r.Url); // variables are form data, not query
	}
}
