/*
 * Runs Player scripts whose fail argument makes the test server reply with errors, cuts the output
 * into sections per command with Sec, and checks the order and count of the logged server, dialog
 * and webview lines. The assertions expect a spec such as "getOperations:4:2" to give two "error
 * 4" replies for that call before it succeeds.
 */
using Xunit;

/// <summary>
/// ApiCommand's error codes and retries, and OperationView's load retries, through the Player.
/// (The plain error reply -> alert whose OK retries is JobTests.Job16.)
/// </summary>
public class ErrorPathTests
{
	/// <summary>
	/// Both wrappers go through JobRun, so a script also fails when any command logs a "[player] "
	/// line.
	/// </summary>
	static string Run(string script, string device = null, string fail = null) { return JobRun.Run(script, device, fail); }
	static string Sec(string o, string c, int n = 1) { return JobRun.Sec(o, c, n); }

	const string GamesAlert = "[dialog] alert \"Error\" An error occurred while loading the games. Please try again. [Retry]";

	[Fact]
	public void ApiCommand_BadTokenTwice_RebuildsFooterHeaderAndMapWithoutSecondAlert()
	{
		// The first code-4 failure shows under the click together with the alert. The retry from
		// dialog ok meets the second failure, which is followed by getUser and a successful
		// getOperations with no further dialog, and the run ends on the map with MAP lit.
		string o = Run("click ButtonPlay\ndialog ok\nwait 3\ndump", fail: "getOperations:4:2");
		JobRun.Order(Sec(o, "click ButtonPlay"), "[server] getOperations error 4", GamesAlert);
		string retry = Sec(o, "wait 3");
		JobRun.Order(retry, "[server] getOperations error 4", "[server] getUser ok");
		JobRun.Order(retry, "[server] getUser ok", "[server] getOperations ok");
		Assert.DoesNotContain("[dialog]", retry);
		string dump = Sec(o, "dump");
		JobRun.Row(dump, 0);
		JobRun.Lit(dump, "MAP");
		Assert.DoesNotContain("[dialog]", dump);
	}

	[Fact]
	public void ApiCommand_Code7_SignsInAgainThenAlertWhoseOkRetries()
	{
		// Code 7 is followed by loginAnonymous before the badges alert, and the retry from dialog
		// ok completes during wait 3 and fills the unlocked badge.
		string o = Run("click ButtonPlay\nclick ButtonBADGES\ndialog ok\nwait 3\ndump", fail: "getBadges:7:1");
		string badges = Sec(o, "click ButtonBADGES");
		JobRun.Order(badges, "[server] getBadges error 7", "[server] loginAnonymous ok");
		JobRun.Order(badges, "[server] loginAnonymous ok", "[dialog] alert \"Error\" An error occurred while loading your badges. Please try again. [Retry]");
		Assert.Contains("[server] getBadges ok", Sec(o, "wait 3"));
		Assert.Contains("ContainerBadgesUnlocked/Badge1/Label \"Newcomer\"", Sec(o, "dump"));
	}

	[Fact]
	public void ApiCommand_Code9OnLoginSocial_ForgetsTheDeviceAndSignsInAnonymouslyThenAlerts()
	{
		string device = PlayerRun.NewDevice();
		// The first run on this device signs in with Facebook, so the second run starts with
		// loginSocial, which the fail spec makes answer code 9 once.
		Run("click ButtonLogin", device);
		string o = Run("click ButtonPlay\ndialog ok\nwait 3", device, "loginSocial:9:1");
		string play = Sec(o, "click ButtonPlay");
		JobRun.Order(play, "[server] loginSocial error 9", "[server] loginAnonymous ok");
		JobRun.Order(play, "[server] loginAnonymous ok", "[dialog] alert \"Error\" An error occurred while signing you in.");
		Assert.Contains("[server] loginSocial ok", Sec(o, "wait 3"));
	}

	[Fact]
	public void ApiCommand_NoNetwork_OneSilentRetryThenInternetAlertWhoseOkRetries()
	{
		// Sec with n = 1 and n = 2 picks the two waits: the first must hold exactly one
		// no-connection alert and no server line, the second the sign-in after network on.
		string o = Run("network off\nclick ButtonPlay\nwait 3\nnetwork on\ndialog ok\nwait 3\ndump");
		string play = Sec(o, "click ButtonPlay");
		Assert.DoesNotContain("[dialog]", play);
		Assert.DoesNotContain("[server]", play);
		string wait = Sec(o, "wait 3", 1);
		Assert.Equal(1, JobRun.Count(wait, "[dialog] alert \"No connection\" We could not sign you in. Please check your internet connection and try again. [Retry]"));
		Assert.DoesNotContain("[server]", wait);
		JobRun.Order(Sec(o, "wait 3", 2), "[server] loginAnonymous ok", "[server] getOperations ok");
		JobRun.Row(Sec(o, "dump"), 0);
	}

	[Fact]
	public void ApiCommand_NetworkLostWhenSignedIn_AlertThenSilentRetryThenInternetAlert()
	{
		string o = Run("click ButtonPlay\nnetwork off\nclick ButtonBADGES\ndialog ok\nwait 5\nnetwork on\ndialog ok\nwait 3");
		Assert.Contains("[dialog] alert \"Error\" An error occurred while loading your badges.", Sec(o, "click ButtonBADGES"));
		// The alert is answered while still offline, and its silent retry must show no alert at
		// once; the no-connection alert only comes during wait 5.
		Assert.DoesNotContain("[dialog] alert", Sec(o, "dialog ok", 1));
		Assert.Equal(1, JobRun.Count(Sec(o, "wait 5"), "[dialog] alert \"No connection\" We could not load your badges."));
		Assert.Contains("[server] getBadges ok", Sec(o, "wait 3"));
	}

	[Fact]
	public void OperationView_FailedLoadRetriedThreeTimesThenAlert_OkReturnsToMap()
	{
		string page = JobRun.ServerRoot() + "operations/zz99";
		// An unknown operation page gives four failed loads, the first plus three retries, then
		// one alert; dialog ok reloads user and operations.
		string o = Run("click ButtonPlay\nclick ButtonLevel0\nweb " + page + "\ndialog ok\ndump");
		string load = Sec(o, "web " + page);
		Assert.Equal(4, JobRun.Count(load, "[webview] load failed " + page + " (HTTP 404 Not Found)"));
		Assert.Equal(1, JobRun.Count(load, "[dialog] alert \"Game unavailable\" This game is not available at the moment. Please try again later. [OK]"));
		JobRun.Order(load, "[webview] load failed", "[dialog] alert");
		JobRun.Order(Sec(o, "dialog ok"), "[server] getUser ok", "[server] getOperations ok");
		Assert.DoesNotContain("[webview] shown", Sec(o, "dump"));
	}

	[Fact]
	public void OperationView_NoNetwork_InternetAlertWhoseOkReloads()
	{
		string page = JobRun.ServerRoot() + "operations/op02";
		// The network is off only around the web command, so the single failed load carries the
		// disconnected reason and Retry after network on loads the page.
		string o = Run("click ButtonPlay\nclick ButtonLevel0\nnetwork off\nweb " + page + "\nnetwork on\ndialog ok\ndump");
		string load = Sec(o, "web " + page);
		Assert.Equal(1, JobRun.Count(load, "[webview] load failed " + page + " (net::ERR_INTERNET_DISCONNECTED)"));
		Assert.Contains("[dialog] alert \"No connection\" The game could not be loaded. Please check your internet connection and try again. [Retry]", load);
		string retry = Sec(o, "dialog ok");
		JobRun.Order(retry, "[server] page op02 ok", "[webview] loaded " + page + " (200 OK)");
		string dump = Sec(o, "dump");
		Assert.Contains("[webview] shown " + page, dump);
		Assert.DoesNotContain("PFProtect", dump);	// the loading overlay is gone once the page is back
	}
}
