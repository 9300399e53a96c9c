/// <summary>
/// Holds error message keys, each string equal to its own field name. They are grouped into
/// connectivity, API and operation failures, with a title key and a confirm-button key for each
/// group.
/// </summary>
public class NativeUIError
{
	public NativeUIError() {}
	
	/// <summary>
	/// These fields are static but not readonly, so any code can reassign them at runtime.
	/// </summary>
	public static string INTERNET_TITLE = "INTERNET_TITLE";
	public static string INTERNET_BUTTON_CONFIRM = "INTERNET_BUTTON_CONFIRM";
	
	/// <summary>
	/// One connectivity key per API call, matching the API_ keys below name for name.
	/// </summary>
	public static string INTERNET_API_LOGIN = "INTERNET_API_LOGIN";
	public static string INTERNET_API_GET_OPERATIONS = "INTERNET_API_GET_OPERATIONS";
	public static string INTERNET_API_START_OPERATION = "INTERNET_API_START_OPERATION";
	public static string INTERNET_API_GET_USER = "INTERNET_API_GET_USER";
	public static string INTERNET_API_SET_USER = "INTERNET_API_SET_USER";
	public static string INTERNET_API_GET_MY_RANK = "INTERNET_API_GET_MY_RANK";
	public static string INTERNET_API_GET_RANK = "INTERNET_API_GET_RANK";
	public static string INTERNET_API_GET_BADGES = "INTERNET_API_GET_BADGES";
	public static string INTERNET_API_GET_BADGE_DETAILS = "INTERNET_API_GET_BADGE_DETAILS";
	
	/// <summary>
	/// Connectivity keys for the two Facebook actions, which have no API_ counterpart.
	/// </summary>
	public static string INTERNET_FACEBOOK_LOGIN = "INTERNET_FACEBOOK_LOGIN";
	public static string INTERNET_FACEBOOK_LOGOUT = "INTERNET_FACEBOOK_LOGOUT";
	
	public static string INTERNET_OPERATION = "INTERNET_OPERATION";
	
	/// <summary>
	/// The API group has its own title and confirm keys, followed by the same per-call list as the
	/// connectivity group.
	/// </summary>
	public static string API_TITLE = "API_TITLE";
	public static string API_BUTTON_CONFIRM = "API_BUTTON_CONFIRM";

	public static string API_LOGIN = "API_LOGIN";
	public static string API_GET_OPERATIONS = "API_GET_OPERATIONS";
	public static string API_START_OPERATION = "API_START_OPERATION";
	public static string API_GET_USER = "API_GET_USER";
	public static string API_SET_USER = "API_SET_USER";
	public static string API_GET_MY_RANK = "API_GET_MY_RANK";
	public static string API_GET_RANK = "API_GET_RANK";
	public static string API_GET_BADGES = "API_GET_BADGES";
	public static string API_GET_BADGE_DETAILS = "API_GET_BADGE_DETAILS";
	
	/// <summary>
	/// The operation group has a single error key besides its title and button keys.
	/// </summary>
	public static string OPERATION_TITLE = "OPERATION_TITLE";
	public static string OPERATION_BUTTON_CONFIRM = "OPERATION_BUTTON_CONFIRM";

	public static string OPERATION_ERROR = "OPERATION_ERROR";
}
