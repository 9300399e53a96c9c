/// <summary>
/// Analytics string constants. This class holds screen paths, and GoogleTagManager holds the
/// virtual page URLs and fixed site descriptors for the openScreen event.
/// </summary>
public class GoogleAnalyticsConst
{
    public GoogleAnalyticsConst() {}
	
	public static string TITLESCREENPREHOME = "/";
	public static string TITLESCREENHOME = "/operations";
    public static string TITLESCREENBADGE = "/badges";
    public static string TITLESCREENPROFIL = "/profile";
	public static string TITLESCREENRANKING = "/ranking";
	public static string TITLESCREENERROR = "/error";
}

/// <summary>
/// Holds brand and site classification values plus one virtual page URL per screen; prehome and
/// home share the homepage category.
/// </summary>
public class GoogleTagManager
{
	public GoogleTagManager() {}
	
	public static string BRAND = "tordavik";
	public static string VIRTUALPAGEURL_PREHOME = "/prehome";
	public static string VIRTUALPAGEURL_HOME = "/home";
	/// <summary>
	/// Badges and ranking each get two URLs: unlocked and locked, general and friends.
	/// </summary>
	public static string VIRTUALPAGEURL_BADGEUNLOCKED = "/badgesunlocked";
	public static string VIRTUALPAGEURL_BADGELOCKED = "/badgeslocked";
	public static string VIRTUALPAGEURL_MYPROFILE = "/myprofile";
	public static string VIRTUALPAGEURL_GENERALRANKING = "/generalranking";
	public static string VIRTUALPAGEURL_FRIENDSRANKING = "/friendsranking";
	public static string EVENT = "openScreen";
	public static string SITETYPELEVEL1 = "tennis by tordavik";
	public static string SITETYPELEVEL2 = "game";
	public static string SITEOWNER = "central";
	public static string SITETARGET = "B2C";
	public static string SITEFAMILY = "brand";
	public static string PAGECATEGORYPREHOME = "homepage";
	public static string PAGECATEGORYHOME = "homepage";
}
