/// <summary>
/// Text keys used across the screens, grouped by screen, with each value equal to its constant
/// name.
/// </summary>
public class Traduction
{
	/// <summary>
	/// Unlike the other constant classes, these are const. They can serve as switch case labels,
	/// and their values are copied into calling code at compile time.
	/// </summary>
	public const string LOADING = "LOADING";
	
	/// <summary>
	/// App name and button keys, including one per footer button and the two ranking filters.
	/// </summary>
	public const string APP_NAME = "APP_NAME";
	public const string BUTTON_PLAY = "BUTTON_PLAY";
	public const string BUTTON_LOGIN_FACEBOOK = "BUTTON_LOGIN_FACEBOOK";
	public const string BUTTON_LOGOUT_FACEBOOK = "BUTTON_LOGOUT_FACEBOOK";
	public const string BUTTON_BADGES_UNLOCKED = "BUTTON_BADGES_UNLOCKED";
	public const string BUTTON_BADGES_LOCKED = "BUTTON_BADGES_LOCKED";
	public const string BUTTON_FOOTER_MAP = "BUTTON_FOOTER_MAP";
	public const string BUTTON_FOOTER_BADGES = "BUTTON_FOOTER_BADGES";
	public const string BUTTON_FOOTER_PROFIL = "BUTTON_FOOTER_PROFIL";
	public const string BUTTON_FOOTER_RANKING = "BUTTON_FOOTER_RANKING";
	public const string BUTTON_GENERAL_RANKING = "BUTTON_GENERAL_RANKING";
	public const string BUTTON_FRIENDS_RANKING = "BUTTON_FRIENDS_RANKING";

	/// <summary>
	/// Splash, map and badges keys; the badges pair covers an empty locked list and an empty
	/// unlocked list.
	/// </summary>
	public const string SPLASH_LEGAL = "SPLASH_LEGAL";

	public const string MAP_LOCK = "MAP_LOCK";
	public const string MAP_SCORE = "MAP_SCORE";
	public const string MAP_BEST_SCORE = "MAP_BEST_SCORE";
	
	public const string BADGES_EMPTY_LOCKED = "BADGES_EMPTY_LOCKED";
	public const string BADGES_EMPTY_UNLOCKED = "BADGES_EMPTY_UNLOCKED";

	/// <summary>
	/// Profile keys; the LABEL_ keys and the plain field keys such as PROFIL_LASTNAME are separate
	/// entries.
	/// </summary>
	public const string PROFIL_TITLE_PROFIL = "PROFIL_TITLE_PROFIL";
	public const string PROFIL_MY_POINTS = "PROFIL_MY_POINTS";
	public const string PROFIL_TITLE_PARAMETERS = "PROFIL_TITLE_PARAMETERS";
	public const string PROFIL_LABEL_LASTNAME = "PROFIL_LABEL_LASTNAME";
	public const string PROFIL_LABEL_FIRSTNAME = "PROFIL_LABEL_FIRSTNAME";
	public const string PROFIL_LABEL_EMAIL = "PROFIL_LABEL_EMAIL";
	public const string PROFIL_LABEL_PHONE = "PROFIL_LABEL_PHONE";
	public const string PROFIL_LASTNAME = "PROFIL_LASTNAME";
	public const string PROFIL_FIRSTNAME = "PROFIL_FIRSTNAME";
	public const string PROFIL_EMAIL = "PROFIL_EMAIL";
	public const string PROFIL_PHONE = "PROFIL_PHONE";
	public const string PROFIL_LOCAL_NOTIFICATIONS = "PROFIL_LOCAL_NOTIFICATIONS";
	public const string PROFIL_SOUNDS = "PROFIL_SOUNDS";
	public const string PROFIL_FACEBOOK = "PROFIL_FACEBOOK";
	public const string PROFIL_RULE = "PROFIL_RULE";

	/// <summary>
	/// Ranking screen keys, six in total.
	/// </summary>
	public const string RANKING_CLIMBED_TO_THE_TOP = "RANKING_CLIMBED_TO_THE_TOP";
	public const string RANKING_CHALLENGE_YOUR_FACEBOOK_FRIENDS = "RANKING_CHALLENGE_YOUR_FACEBOOK_FRIENDS";
	public const string RANKING_CHALLENGE_OTHER_PLAYERS = "RANKING_CHALLENGE_OTHER_PLAYERS";
	public const string RANKING_PTS = "RANKING_PTS";
	public const string RANKING_YOU = "RANKING_YOU";
	public const string RANKING_ANONYMOUS = "RANKING_ANONYMOUS";

	/// <summary>
	/// Five numbered local notification keys, PW1 to PW5.
	/// </summary>
	public const string LOCAL_NOTIF_PW1 = "LOCAL_NOTIF_PW1";
	public const string LOCAL_NOTIF_PW2 = "LOCAL_NOTIF_PW2";
	public const string LOCAL_NOTIF_PW3 = "LOCAL_NOTIF_PW3";
	public const string LOCAL_NOTIF_PW4 = "LOCAL_NOTIF_PW4";
	public const string LOCAL_NOTIF_PW5 = "LOCAL_NOTIF_PW5";

	/// <summary>
	/// Rule text keys, one per mobile platform.
	/// </summary>
	public const string RULE_IOS = "RULE_IOS";
	public const string RULE_ANDROID = "RULE_ANDROID";
}
