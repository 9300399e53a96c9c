using UnityEngine;
using Parse;

namespace SocialReward
{
	/// <summary>
	/// Keeps the push installation in step with the user: newsletter opt-in and number of
	/// campaigns played.
	/// </summary>
	public class ParsePushNotif : MonoBehaviour
	{
		public const string KEY_OPTIN = "optin";
		public const string KEY_NB_CAMPAIGNS = "nb_campaigns";

		// ---

		public void setUserInfo(bool newsletter, int campaigns)
		{
			ParseInstallation installation = ParseInstallation.CurrentInstallation;
			installation[KEY_OPTIN] = newsletter;
			installation[KEY_NB_CAMPAIGNS] = campaigns;
			installation.SaveAsync();
		}
	}
}
