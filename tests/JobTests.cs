/*
 * JobRun wraps PlayerRun with the section, order, count, row and analytics checks that both test
 * classes use. JobTests runs one script per job through the Player, sometimes across two runs that
 * share a device folder to check what survives a restart. Each test cuts the output into
 * per-command sections with Sec and checks the logged server, dialog, webview, notification and
 * analytics lines and the dumped hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Small helpers over PlayerRun for the job and error-path tests.</summary>
static class JobRun
{
	/// <summary>
	/// Label expected on map row i for i from 0 to 15; Points holds the matching score, and Row
	/// reads both by row index.
	/// </summary>
	public static readonly string[] Names = { "Welcome Quiz", "Lucky Scratch", "Memory Match", "Summer Puzzle", "Wheel of Gifts",
		"Brand Trivia", "Customer Survey", "Photo Hunt", "Snack Attack", "Music Blind Test", "Travel Quiz", "Ocean Memory",
		"Space Scratch", "City Puzzle", "Winter Wheel", "Grand Final" };
	public static readonly int[] Points = { 50, 75, 100, 125, 150, 175, 50, 75, 100, 125, 150, 175, 50, 75, 100, 125 };

	/// <summary>Runs the Player; every command must have found its object.</summary>
	public static string Run(string script, string device = null, string fail = null)
	{
		// The fail spec reaches the Player only through the SOCIALREWARD_SERVER_FAIL environment
		// variable; without a spec no environment is passed.
		var env = fail == null ? null : new Dictionary<string, string> { ["SOCIALREWARD_SERVER_FAIL"] = fail };
		string output = PlayerRun.Run(script, device, env);
		// A line tagged "[player] " marks a command the Player could not carry out, so any such
		// line fails the test and shows the full output.
		Assert.False(output.Contains("[player] "), "a command failed:\n" + output);
		return output;
	}

	/// <summary>The output of the n-th (1-based) echo of `command`, up to the next command.</summary>
	public static string Sec(string output, string command, int n = 1)
	{
		// The leading newline lets the echo of the very first command match "\n> command\n". The
		// trailing newline keeps "type _ButtonInputLastName" from matching "type
		// _ButtonInputLastName Durand".
		string text = "\n" + output, echo = "\n> " + command + "\n";
		int i = -1;
		for (int k = 0; k < n; k++)
		{
			// Each pass searches after the previous hit, so n = 2 returns the section of the
			// second identical echo; a missing echo fails with the whole output.
			i = text.IndexOf(echo, i + 1, StringComparison.Ordinal);
			Assert.True(i >= 0, "no " + n + ". command " + command + " in:\n" + output);
		}
		// The search for the next echo starts at this echo's closing newline, so a command with no
		// output yields just its echo line. The last command's section runs to the end.
		int next = text.IndexOf("\n> ", i + echo.Length - 1, StringComparison.Ordinal);
		// The section starts with the "\n> command\n" echo and keeps the newline before the next
		// echo, so checks that end in "\n" still match its last line.
		return next < 0 ? text.Substring(i) : text.Substring(i, next - i + 1);
	}

	/// <summary>Asserts that `first` appears in `text` and `then` after it.</summary>
	public static void Order(string text, string first, string then)
	{
		// Only the first occurrence of first counts, and then must start at or after its end, so
		// overlapping matches fail.
		int a = text.IndexOf(first, StringComparison.Ordinal);
		Assert.True(a >= 0, "missing " + first + " in:\n" + text);
		Assert.True(text.IndexOf(then, a + first.Length, StringComparison.Ordinal) >= 0, "missing " + then + " after " + first + " in:\n" + text);
	}

	/// <summary>
	/// Escaping makes the needle literal; regex matches do not overlap, so "aa" counts once in
	/// "aaa".
	/// </summary>
	public static int Count(string text, string needle) { return Regex.Matches(text, Regex.Escape(needle)).Count; }

	/// <summary>A map row as the dump shows it.</summary>
	public static void Row(string dump, int i, string best = "0")
	{
		Assert.Contains("/ButtonLevel" + i + "/Label \"" + Names[i] + "\"", dump);
		// Rows 11 and 13 to 15 are locked and must show "Coming soon". Row 2 with best "100" must
		// show "Score: 100 - Best score: 100".
		bool locked = i == 11 || i >= 13;
		Assert.Contains("/ButtonLevel" + i + "/TextPoints \"" + (locked ? "Coming soon" : "Score: " + Points[i] + " - Best score: " + best) + "\"", dump);
	}

	/// <summary>The footer lights (shows the label of) exactly that tab.</summary>
	public static void Lit(string dump, string tab)
	{
		foreach (string t in new[] { "MAP", "BADGES", "PROFIL", "RANKING" })
			Assert.True(dump.Contains("ContainerH/Button" + t + "/Label ") == (t == tab), tab + " should be the only lit tab:\n" + dump);
	}

	/// <summary>An analytics hit in `text` carrying all the parts.</summary>
	public static void Hit(string text, params string[] parts)
	{
		// All parts must appear on the same analytics line; parts spread over several lines do not
		// pass.
		Assert.True(text.Split('\n').Any(l => l.StartsWith("[server] analytics ") && parts.All(l.Contains)),
			"no analytics hit with " + string.Join(" ", parts) + " in:\n" + text);
	}

	/// <summary>The game server's root, e.g. http://127.0.0.1:5180/ (from the Config.json the Player reads).</summary>
	public static string ServerRoot()
	{
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Config.json");
		string remote = JsonDocument.Parse(File.ReadAllText(file)).RootElement.GetProperty("RemoteUrl").GetString();
		// Resolving "/" against RemoteUrl drops any path and keeps scheme, host and port with a
		// trailing slash.
		return new Uri(new Uri(remote), "/").ToString();
	}

	/// <summary>
	/// Each play opens row 0 and sends the end-of-game link, so Plays(20) adds 40 commands; Job07
	/// expects one play to raise TextLevelValue from 0 to 50, which is Points[0].
	/// </summary>
	public static string Plays(int n) { return string.Concat(Enumerable.Repeat("click ButtonLevel0\nweb uniwebview://adbxapp\n", n)); }
}

/// <summary>One test per job of JOBS.md (1-21), each driven through stubs/Player as a person would.</summary>
public class JobTests
{
	static string Run(string script, string device = null, string fail = null) { return JobRun.Run(script, device, fail); }
	static string Sec(string o, string c, int n = 1) { return JobRun.Sec(o, c, n); }

	[Fact]
	public void Job01_StartUp_EnglishSplash_StoredSoundSettingAppliedFirst()
	{
		string device = PlayerRun.NewDevice();
		// The same device is run twice: the first run turns sounds off and saves it with setUser,
		// and the second goes offline so an alert comes before any user is loaded.
		string o = Run("dump\nclick ButtonPlay\nclick ButtonPROFIL\nclick _ButtonToggleSounds", device);
		Assert.StartsWith("[facebook] init\n", o);
		string splash = Sec(o, "dump");
		Assert.Contains("  Background/PFBackground\n", splash);
		Assert.Contains("PFSplash/ButtonPlay/Label \"PLAY\"", splash);
		Assert.Contains("PFSplash/ButtonLogin/Label \"Login with Facebook\"", splash);
		// No quoted text in the whole output may consist of capitals or digits joined by
		// underscores, such as "AB_CD".
		Assert.DoesNotMatch("\"[A-Z0-9]+(_[A-Z0-9]+)+\"", o);
		Assert.Contains("[server] setUser ok", Sec(o, "click _ButtonToggleSounds"));
		// Restart: before any user load the stored "sounds off" must already mute the alert.
		string again = Run("network off\nclick ButtonPlay\nwait 3", device);
		Assert.Contains("[dialog] alert", Sec(again, "wait 3"));
		Assert.DoesNotContain("[sound]", again);
	}

	[Fact]
	public void Job02_AnonymousSignIn_ShowsServerOperationsOnMap()
	{
		string o = Run("click ButtonPlay\ndump");
		string play = Sec(o, "click ButtonPlay");
		JobRun.Order(play, "[server] loginAnonymous ok", "[server] getUser ok");
		JobRun.Order(play, "[server] getUser ok", "[server] getOperations ok");
		string dump = Sec(o, "dump");
		// The map first shows rows 0 to 9, all with best score 0.
		for (int i = 0; i < 10; i++) JobRun.Row(dump, i);
		foreach (string view in new[] { "Screen/PFMap\n", "Hud/PFFooter\n", "Hud/PFHeader\n" }) Assert.Contains("  " + view, dump);
		Assert.DoesNotContain("PFSplash", dump);
		Assert.DoesNotContain("PFProtect", dump);
		Assert.DoesNotContain("ButtonBack", dump);
		JobRun.Lit(dump, "MAP");
	}

	[Fact]
	public void Job03_MapScroll_RefillsPooledRowsWithLaterOperations()
	{
		// Scrolling by 1400 must bring rows 6 to 15 into view while the dump still holds exactly
		// ten TextPoints texts, not sixteen.
		string dump = Sec(Run("click ButtonPlay\nscroll ScrollView 1400\ndump"), "dump");
		for (int i = 6; i < 16; i++) JobRun.Row(dump, i);
		Assert.DoesNotContain("Welcome Quiz", dump);
		Assert.Equal(10, JobRun.Count(dump, "/TextPoints "));
	}

	[Fact]
	public void Job04_Operation_LoadsPage_EndsBackOnFreshMap_OpensBlankLinks_LockedDoesNothing()
	{
		string o = Run("click ButtonPlay\nclick ButtonLevel2\ndump\nweb adbxblank://https://example.com/rules\n" +
			"web uniwebview://adbxapp\ndump\nscroll ScrollView 935\nclick ButtonLevel11\ndump");
		string start = Sec(o, "click ButtonLevel2");
		Assert.Contains("[server] startOperation ok", start);
		// ButtonLevel2 is the third row, so level_number=3 and points_number=100 from Points[2];
		// the token must be 40 hex digits.
		Assert.Matches(@"\[webview\] loaded http://[^ ]+/operations/op03\?token=[0-9a-f]{40}&level_number=3&points_number=100&best_points_number=100&brand=SocialReward&category=memory&display=mobile \(200 OK\)", start);
		string page = Sec(o, "dump", 1);
		Assert.Matches(@"\[webview\] shown http://[^ ]+/operations/op03\?", page);
		Assert.Contains("  Screen/PFOperation\n", page);
		Assert.DoesNotContain("PFProtect", page);
		Assert.Contains("[open-url] https://example.com/rules", Sec(o, "web adbxblank://https://example.com/rules"));
		string end = Sec(o, "web uniwebview://adbxapp");
		JobRun.Order(end, "[server] getUser ok", "[server] getOperations ok");
		string map = Sec(o, "dump", 2);
		// The end link reloads user and operations, and row 2 then shows best score 100.
		JobRun.Row(map, 2, "100");
		Assert.DoesNotContain("[webview] shown", map);
		// After scrolling by 935, clicking the locked row 11 starts nothing and opens no page, and
		// the row still shows Coming soon.
		string locked = Sec(o, "click ButtonLevel11");
		Assert.DoesNotContain("startOperation", locked);
		Assert.DoesNotContain("[webview]", locked);
		JobRun.Row(Sec(o, "dump", 3), 11);
	}

	[Fact]
	public void Job05_Badges_TabsCacheEmptyTextAndScroll()
	{
		// The second BADGES click reuses the loaded list without getBadges. After twenty plays the
		// third click fetches again, every badge is unlocked, and the locked tab shows its empty
		// text.
		string o = Run("click ButtonPlay\nclick ButtonBADGES\ndump\nclick ButtonLocked\ndump\nclick ButtonMAP\nclick ButtonBADGES\n" +
			"click ButtonMAP\n" + JobRun.Plays(20) + "click ButtonBADGES\nclick ButtonLocked\ndump\nclick ButtonUnlocked\nscroll ScrollViewUnlocked 400\ndump");
		Assert.Contains("[server] getBadges ok", Sec(o, "click ButtonBADGES", 1));
		string unlocked = Sec(o, "dump", 1);
		Assert.Contains("ContainerBadgesUnlocked/Badge1/Label \"Newcomer\"", unlocked);
		Assert.DoesNotContain("Badge2/", unlocked);
		string locked = Sec(o, "dump", 2);
		Assert.Contains("ContainerBadgesLocked/Badge2/Label \"First Play\"", locked);
		Assert.Contains("ContainerBadgesLocked/Badge8/Label \"Legend\"", locked);
		Assert.DoesNotContain("Badge1/", locked);
		Assert.DoesNotContain("getBadges", Sec(o, "click ButtonBADGES", 2));
		Assert.Contains("[server] getBadges ok", Sec(o, "click ButtonBADGES", 3));
		Assert.Contains("ScrollViewLocked/TextEmptyLocked \"Well done, you have unlocked every badge!\"", Sec(o, "dump", 3));
		// Scrolling the unlocked list by 400 brings Badge6 into the dump and leaves Badge8 out.
		string scrolled = Sec(o, "dump", 4);
		Assert.Contains("ContainerBadgesUnlocked/Badge6/Label \"Expert\"", scrolled);
		Assert.DoesNotContain("Badge8/", scrolled);
	}

	[Fact]
	public void Job06_BadgeDetails_ShowInfosAndSocialTextOfLockedBadge()
	{
		string o = Run("click ButtonPlay\nclick ButtonBADGES\nclick ButtonLocked\nclick Badge3\ndump");
		string click = Sec(o, "click Badge3");
		Assert.Contains("[server] getBadgeDetails ok", click);
		// The details request sends an analytics hit for the locked-badges page, and the dump
		// shows the locked picto sprite.
		JobRun.Hit(click, "virtualPageUrl=%2fbadgeslocked");
		string dump = Sec(o, "dump");
		Assert.Contains("PFBadgeDetails/TextInfos \"Played 2 operations.\"", dump);
		Assert.Contains("PFBadgeDetails/TextSocial \"I earned the Curious badge on SocialReward!\"", dump);
		Assert.Contains("PFBadgeDetails/ImageBadgePicto [sprite badge-03-locked]", dump);
	}

	[Fact]
	public void Job07_Profile_EditSavesWhatGetUserReturns_InvalidEmptyUnchangedSaveNothing()
	{
		// The same last name typed twice saves only once. Typing no value or an invalid email
		// saves nothing, and the email field shows empty again.
		string o = Run("click ButtonPlay\nclick ButtonPROFIL\ndump\ntype _ButtonInputLastName Durand\ntype _ButtonInputLastName Durand\n" +
			"type _ButtonInputLastName\ntype _ButtonInputEmail not-an-email\ndump\nclick ButtonMAP\n" + JobRun.Plays(1) + "click ButtonPROFIL\ndump");
		string first = Sec(o, "dump", 1);
		foreach (string s in new[] { "TextLevelValue \"0\"", "_ButtonInputLastName/Input [input \"\"]", "_ButtonInputPhone/Input [input \"\"]",
			"_ButtonToggleLocalNotifications [on]", "_ButtonToggleSounds [on]", "_ButtonToggleFacebook [off]" })
			Assert.Contains(s, first);
		// Sec with n = 1 and n = 2 separates the two identical type commands.
		Assert.Contains("[server] setUser ok", Sec(o, "type _ButtonInputLastName Durand", 1));
		Assert.DoesNotContain("setUser", Sec(o, "type _ButtonInputLastName Durand", 2));
		Assert.DoesNotContain("setUser", Sec(o, "type _ButtonInputLastName"));
		Assert.DoesNotContain("setUser", Sec(o, "type _ButtonInputEmail not-an-email"));
		Assert.Contains("_ButtonInputEmail/Input [input \"\"]", Sec(o, "dump", 2));
		Assert.Contains("[server] getUser ok", Sec(o, "web uniwebview://adbxapp"));
		string after = Sec(o, "dump", 3);
		Assert.Contains("_ButtonInputLastName/Input [input \"Durand\"]", after);
		Assert.Contains("_ButtonInputEmail/Input [input \"\"]", after);
		// After one play getUser returns level 50 and the saved last name, while the email stays
		// empty.
		Assert.Contains("TextLevelValue \"50\"", after);
	}

	[Fact]
	public void Job08_ProfileToggles_NotificationsSoundsFacebook()
	{
		string o = Run("click ButtonPlay\nclick ButtonPROFIL\nclick _ButtonToggleLocalNotifications\ndump\nclick _ButtonToggleLocalNotifications\n" +
			"click _ButtonToggleSounds\ndump\nclick ButtonRANKING\nclick ButtonPROFIL\nclick _ButtonToggleFacebook\ndump");
		string off = Sec(o, "click _ButtonToggleLocalNotifications", 1);
		Assert.Contains("[server] setUser ok", off);
		// Turning reminders off cancels #1 to #5 and #0. The "\n" after each id keeps #1 from
		// matching a longer id such as #10.
		for (int i = 1; i <= 5; i++) Assert.Contains("[notification] cancelled #" + i + "\n", off);
		Assert.Contains("[notification] cancelled #0", off);
		Assert.DoesNotContain("[notification] scheduled", off);
		string dump = Sec(o, "dump", 1);
		Assert.Contains("_ButtonToggleLocalNotifications [off]", dump);
		Assert.DoesNotContain("[notification]", dump);
		string on = Sec(o, "click _ButtonToggleLocalNotifications", 2);
		// Turning them on schedules #1 to #5 again, and the trailing space plays the same role as
		// the newline above.
		for (int i = 1; i <= 5; i++) Assert.Contains("[notification] scheduled #" + i + " ", on);
		Assert.Contains("[server] setUser ok", Sec(o, "click _ButtonToggleSounds"));
		Assert.Contains("_ButtonToggleSounds [off]", Sec(o, "dump", 2));
		// With sounds off, neither tab change plays a sound.
		Assert.DoesNotContain("[sound]", Sec(o, "click ButtonRANKING") + Sec(o, "click ButtonPROFIL", 2));
		string fb = Sec(o, "click _ButtonToggleFacebook");
		JobRun.Order(fb, "[facebook] login 10000", "[server] loginSocial ok");
		Assert.Contains("_ButtonToggleFacebook [on]", Sec(o, "dump", 3));
	}

	[Fact]
	public void Job09_FacebookSignIn_FromSplash_ReflectedOnSplashProfileAndRanking()
	{
		string o = Run("click ButtonLogin\ndump\nclick ButtonPlay\nclick ButtonPROFIL\ndump\nclick ButtonRANKING\nclick ButtonFacebook\ndump");
		string login = Sec(o, "click ButtonLogin");
		// Sign-in from the splash must run the login, the /me and /me/friends calls and then
		// loginSocial, in that order, and never sign in anonymously.
		JobRun.Order(login, "[facebook] login 10000", "[facebook] api GET /me?fields=id,first_name,last_name,email");
		JobRun.Order(login, "[facebook] api GET /me?", "[facebook] api GET /me/friends");
		JobRun.Order(login, "[facebook] api GET /me/friends", "[server] loginSocial ok");
		string splash = Sec(o, "dump", 1);
		Assert.Contains("PFSplash/ButtonPlay/Label \"PLAY\"", splash);
		Assert.DoesNotContain("ButtonLogin", splash);
		Assert.DoesNotContain("loginAnonymous", o);
		string profile = Sec(o, "dump", 2);
		Assert.Contains("_ButtonToggleFacebook [on]", profile);
		Assert.Contains("_ButtonInputFirstName/Input [input \"Alex\"]", profile);
		Assert.Contains("_ButtonInputEmail/Input [input \"alex.martin@example.com\"]", profile);
		Assert.Contains("PFProfil/ImageAvatar [sprite facebook/10000]", profile);
		string friends = Sec(o, "dump", 3);
		Assert.Contains("RankFirstFacebook/TextName \"David Thomas\"", friends);
		Assert.Contains("RankFirstFacebook/ImageAvatar [sprite facebook/10001]", friends);
		Assert.Contains("TextName \"Karim Simon\"", friends);
		Assert.Contains("TextName \"William Andre\"", friends);
		Assert.DoesNotContain("ButtonLoginFacebook", friends);
	}

	[Fact]
	public void Job10_FacebookSignOut_ClosesSessionAndTurnsToggleOff()
	{
		string device = PlayerRun.NewDevice();
		string o = Run("click ButtonLogin\nclick ButtonPlay\nclick ButtonPROFIL\nclick _ButtonToggleFacebook\ndump", device);
		Assert.Contains("[facebook] logout", Sec(o, "click _ButtonToggleFacebook"));
		Assert.Contains("_ButtonToggleFacebook [off]", Sec(o, "dump"));
		// The next run on the device must start with a plain init, without a session, and show the
		// login button again.
		string again = Run("dump", device);
		Assert.StartsWith("[facebook] init\n", again);
		Assert.Contains("PFSplash/ButtonLogin/Label \"Login with Facebook\"", Sec(again, "dump"));
	}

	[Fact]
	public void Job11_Rules_ShowAndroidRuleText()
	{
		string dump = Sec(Run("click ButtonPlay\nclick ButtonPROFIL\nclick _ButtonRule\ndump"), "dump");
		// The rule text must start with the play sentence and later contain the sponsor
		// disclaimer, and the dump must not name the other platform.
		Assert.Matches("PFRule/TextRule \"Play the games on the map to earn points\\..*Google is not a sponsor of this game", dump);
		Assert.DoesNotContain("Apple", dump);
	}

	[Fact]
	public void Job12_Ranking_GeneralPageMoreFriendsAndLogin()
	{
		string o = Run("click ButtonPlay\nclick ButtonRANKING\ndump\nclick ButtonMoreGlobal\nscroll ScrollViewGlobal 1520\ndump\n" +
			"click ButtonFacebook\ndump\nclick ButtonLoginFacebook\ndialog ok\nwait 2\ndump");
		// Opening the ranking requests my rank before the general ranking; the first page holds a
		// rank 16 row, my row at 36 and the More button.
		JobRun.Order(Sec(o, "click ButtonRANKING"), "[server] getMyRank ok", "[server] getRank ok");
		string first = Sec(o, "dump", 1);
		Assert.Contains("RankFirstGlobal/TextName \"Gabrielle Petit\"", first);
		Assert.Contains("RankFirstGlobal/TextPoints \"2900 pts\"", first);
		Assert.Contains("PrefabRank/TextRank \"16\"", first);
		Assert.Contains("RankMeGlobal/TextRank \"36\"", first);
		Assert.Contains("RankMeGlobal/TextName \"You\"", first);
		Assert.Contains("ButtonMoreGlobal", first);
		Assert.Contains("[server] getRank ok", Sec(o, "click ButtonMoreGlobal"));
		string more = Sec(o, "dump", 2);
		// More loads the remaining rows up to rank 36 and removes the button.
		Assert.Contains("PrefabRank/TextRank \"30\"", more);
		Assert.Contains("PrefabRank/TextRank \"36\"", more);
		Assert.DoesNotContain("ButtonMoreGlobal", more);
		Assert.Contains("ButtonLoginFacebook/Label \"Login with Facebook\"", Sec(o, "dump", 3));
		string login = Sec(o, "click ButtonLoginFacebook");
		JobRun.Order(login, "[facebook] login 10000", "[server] loginSocial ok");
		// The app asks for the friends ranking on the Facebook reply, while the sign-in it starts
		// at the same time replaces the hash: that request is refused once and its alert retries.
		Assert.Contains("[server] getRank ok", Sec(o, "wait 2"));
		Assert.Contains("RankFirstFacebook/TextName \"David Thomas\"", Sec(o, "dump", 4));
	}

	[Fact]
	public void Job13_BackWalksTheStack_FooterLightsTheCurrentScreen()
	{
		// Back from the rules returns to the profile and back again to the map; back from ranking
		// returns to badges. Each time the footer lights the screen that is shown.
		string o = Run("click ButtonPlay\nclick ButtonPROFIL\nclick _ButtonRule\nclick ButtonBack\ndump\nclick ButtonBack\ndump\n" +
			"click ButtonBADGES\ndump\nclick ButtonRANKING\ndump\nclick ButtonBack\ndump");
		string profile = Sec(o, "dump", 1);
		Assert.Contains("PFProfil/TitleProfil \"My profile\"", profile);
		Assert.DoesNotContain("PFRule", profile);
		JobRun.Lit(profile, "PROFIL");
		string map = Sec(o, "dump", 2);
		JobRun.Row(map, 0);
		Assert.DoesNotContain("PFProfil", map);
		Assert.DoesNotContain("ButtonBack", map);
		JobRun.Lit(map, "MAP");
		JobRun.Lit(Sec(o, "dump", 3), "BADGES");
		string ranking = Sec(o, "dump", 4);
		Assert.Contains("PFRanking/", ranking);
		JobRun.Lit(ranking, "RANKING");
		string back = Sec(o, "dump", 5);
		Assert.Contains("PFBadges/ButtonLocked/Label \"LOCKED\"", back);
		Assert.DoesNotContain("PFRanking", back);
		JobRun.Lit(back, "BADGES");
	}

	[Fact]
	public void Job14_FirstUserLoad_SchedulesRemindersFromRegistration_AndBadgeReset()
	{
		string o = Run("click ButtonPlay\n" + JobRun.Plays(1));
		string play = Sec(o, "click ButtonPlay");
		JobRun.Order(play, "[server] getUser ok", "[notification] scheduled #1 ");
		var m = Regex.Match(play, @"\[notification\] scheduled #1 at (\S+ \S+) UTC ""SocialReward"" Welcome! Your first games are waiting for you\. \(utm utm_source=notification&utm_medium=wp&utm_campaign=WP1");
		Assert.True(m.Success, play);
		// The registration time is reminder #1's time minus ten seconds, and it must fall within
		// about five minutes of now. For example, #1 at 10:00:10 means registration at 10:00:00.
		DateTime registered = DateTime.ParseExact(m.Groups[1].Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).AddSeconds(-10);
		Assert.InRange((DateTime.UtcNow - registered).TotalMinutes, -1, 5);
		// Each tuple is the id, the days after the registration date, and the UTC hour: #3 must be
		// at midnight of the registration day plus 3 days and 9 hours.
		var expected = new[] { (2, 1, 11), (3, 3, 9), (4, 9, 17), (5, 17, 17) };
		foreach (var (id, days, hour) in expected)
			Assert.Contains("[notification] scheduled #" + id + " at " + registered.Date.AddDays(days).AddHours(hour).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
				+ " UTC \"SocialReward\" ", play);
		Assert.Contains("[notification] cancelled #0", play);
		// The user load after a play schedules and cancels nothing.
		Assert.DoesNotContain("[notification]", Sec(o, "web uniwebview://adbxapp"));
	}

	[Fact]
	public void Job15_DeepLink_AfterSignIn_AtOnce_UnknownOpensMap()
	{
		string o = Run("open socialreward://open-operation/op03\ndump\nclick ButtonPlay\nweb uniwebview://adbxapp\n" +
			"open socialreward://open-operation/op05\nweb uniwebview://adbxapp\nclick ButtonPROFIL\nopen socialreward://open-operation/zz99\ndump");
		// A deep link opened on the splash calls no server; it is acted on after getOperations
		// once Play signs in, while a later link opens at once.
		Assert.Contains("PFSplash/ButtonPlay", Sec(o, "dump", 1));
		Assert.DoesNotContain("[server]", Sec(o, "open socialreward://open-operation/op03"));
		string play = Sec(o, "click ButtonPlay");
		JobRun.Order(play, "[server] getOperations ok", "[server] startOperation ok");
		Assert.Matches(@"\[webview\] show http://[^ ]+/operations/op03\?", play);
		string now = Sec(o, "open socialreward://open-operation/op05");
		Assert.Contains("[server] startOperation ok", now);
		Assert.Matches(@"\[webview\] show http://[^ ]+/operations/op05\?", now);
		// An unknown operation id starts nothing and shows the map, even when it is opened from
		// the profile.
		Assert.DoesNotContain("startOperation", Sec(o, "open socialreward://open-operation/zz99"));
		string map = Sec(o, "dump", 2);
		JobRun.Row(map, 0);
		// Rows 2 and 4 carry the best scores of the two finished operations, 100 and 150.
		JobRun.Row(map, 2, "100");
		JobRun.Row(map, 4, "150");
		Assert.DoesNotContain("PFProfil", map);
	}

	[Fact]
	public void Job16_ServerErrorReply_AlertWhoseOkRetries()
	{
		string o = Run("click ButtonPlay\ndialog ok\nwait 3\ndump", fail: "getOperations:1:1");
		string play = Sec(o, "click ButtonPlay");
		JobRun.Order(play, "[server] getOperations error 1", "[dialog] alert \"Error\" An error occurred while loading the games. Please try again. [Retry]");
		// The error also sends a screen view for the error page.
		JobRun.Hit(play, "t=screenview", "dp=%2ferror");
		Assert.Contains("[server] getOperations ok", Sec(o, "wait 3"));
		string dump = Sec(o, "dump");
		JobRun.Row(dump, 0);
		Assert.DoesNotContain("[dialog]", dump);
	}

	[Fact]
	public void Job17_NativeAlert_ShownAnsweredAndShownAgain()
	{
		// Offline, the login click shows no alert, but one appears during wait 3. Cancelling
		// brings the same alert back, and ok after network on completes the login.
		string o = Run("network off\nclick ButtonLogin\nwait 3\ndump\ndialog cancel\nwait 3\nnetwork on\ndialog ok\nwait 3\ndump");
		Assert.DoesNotContain("[dialog]", Sec(o, "click ButtonLogin"));
		const string alert = "[dialog] alert \"No connection\" We could not reach Facebook to sign you in. Please check your internet connection and try again. [Retry]";
		Assert.Contains(alert, Sec(o, "wait 3", 1));
		Assert.Contains("  " + alert, Sec(o, "dump", 1));
		Assert.Contains("[dialog] cancel -> BranonoLibrary_NativeUI.OnAlertViewDidDismiss", Sec(o, "dialog cancel"));
		Assert.Contains(alert, Sec(o, "wait 3", 2));
		Assert.Contains("[dialog] ok -> BranonoLibrary_NativeUI.OnAlertViewDidDismiss", Sec(o, "dialog ok"));
		JobRun.Order(Sec(o, "wait 3", 3), "[facebook] login 10000", "[server] loginSocial ok");
		Assert.DoesNotContain("[dialog]", Sec(o, "dump", 2));
	}

	[Fact]
	public void Job18_Sounds_ClickAndAlertPlayUnlessMuted()
	{
		// Two fail specs are joined by a comma. The badges alert plays a sound before showing, and
		// the ranking alert, after sounds are muted, shows without one.
		string o = Run("click ButtonPlay\nclick ButtonPROFIL\nclick ButtonBack\nclick ButtonBADGES\ndialog ok\nwait 3\n" +
			"click ButtonPROFIL\nclick _ButtonToggleSounds\nclick ButtonBack\nclick ButtonRANKING", fail: "getBadges:1:1,getMyRank:1:1");
		Assert.Contains("[sound] AudioClick", Sec(o, "click ButtonBack", 1));
		JobRun.Order(Sec(o, "click ButtonBADGES"), "[sound] AudioAlert", "[dialog] alert");
		// The second Back follows muting, so it plays no click sound.
		Assert.DoesNotContain("[sound]", Sec(o, "click ButtonBack", 2));
		string muted = Sec(o, "click ButtonRANKING");
		Assert.Contains("[dialog] alert", muted);
		Assert.DoesNotContain("[sound]", muted);
	}

	[Fact]
	public void Job19_SecureStorage_FacebookSessionSurvivesRestart()
	{
		string device = PlayerRun.NewDevice();
		JobRun.Order(Run("click ButtonLogin", device), "[facebook] login 10000", "[server] loginSocial ok");
		string prefs = File.ReadAllText(Path.Combine(device, "playerprefs.json"));
		// The stored preferences must not hold any of these values in readable form.
		foreach (string plain in new[] { "facebook", "social", "10000", "Alex", "alex.martin", "token", "sounds_enable" })
			Assert.DoesNotContain(plain, prefs);
		string o = Run("dump\nclick ButtonPlay\nclick ButtonPROFIL\ndump", device);
		// The restart must reopen the saved session at init and sign in with loginSocial, not
		// anonymously.
		Assert.StartsWith("[facebook] init session 10000\n", o);
		Assert.DoesNotContain("ButtonLogin", Sec(o, "dump", 1));
		Assert.Contains("[server] loginSocial ok", Sec(o, "click ButtonPlay"));
		Assert.DoesNotContain("loginAnonymous", o);
		string profile = Sec(o, "dump", 2);
		Assert.Contains("_ButtonInputFirstName/Input [input \"Alex\"]", profile);
		Assert.Contains("_ButtonInputLastName/Input [input \"Martin\"]", profile);
		Assert.Contains("_ButtonToggleFacebook [on]", profile);
	}

	[Fact]
	public void Job20_Analytics_ScreenAndTagManagerHits()
	{
		string o = Run("click ButtonPlay\nclick ButtonLevel0\nweb uniwebview://adbxapp\nclick ButtonPROFIL\nclick ButtonRANKING\nclick ButtonFacebook\nclick ButtonBADGES");
		// The first screen view, for the root path, must be logged before the first command's
		// echo.
		Assert.Matches(@"(?m)^\[server\] analytics /collect v=1&t=screenview&aid=com\.socialreward\.app&cid=[0-9a-f]+&dp=%2f$", o.Substring(0, o.IndexOf("\n> ")));
		string play = Sec(o, "click ButtonPlay");
		JobRun.Hit(play, "t=screenview", "dp=%2foperations");
		JobRun.Hit(play, "t=event", "virtualPageUrl=%2fhome", "event=openScreen", "pageCategory=homepage");
		JobRun.Hit(Sec(o, "click ButtonLevel0"), "t=screenview", "dp=%2foperations%2f%3aop01");
		string profile = Sec(o, "click ButtonPROFIL");
		JobRun.Hit(profile, "t=screenview", "dp=%2fprofile");
		JobRun.Hit(profile, "t=event", "virtualPageUrl=%2fmyprofile");
		string ranking = Sec(o, "click ButtonRANKING");
		JobRun.Hit(ranking, "t=screenview", "dp=%2franking");
		JobRun.Hit(ranking, "t=event", "virtualPageUrl=%2fgeneralranking");
		JobRun.Hit(Sec(o, "click ButtonFacebook"), "t=event", "virtualPageUrl=%2ffriendsranking");
		JobRun.Hit(Sec(o, "click ButtonBADGES"), "t=screenview", "dp=%2fbadges");
	}

	[Fact]
	public void Job21_PushProfile_SavedAfterEachUserLoad()
	{
		string o = Run("click ButtonPlay\n" + JobRun.Plays(1));
		// Each user load saves the push installation with the count of campaigns played so far: 0
		// at first, then 1 after one play.
		JobRun.Order(Sec(o, "click ButtonPlay"), "[server] getUser ok", "[parse] save installation optin=False, nb_campaigns=0");
		JobRun.Order(Sec(o, "web uniwebview://adbxapp"), "[server] getUser ok", "[parse] save installation optin=False, nb_campaigns=1");
	}
}
