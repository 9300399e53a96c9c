using System.Text.RegularExpressions;

namespace SocialReward
{
	public class RegexUtilities
	{
		/// <summary>
		/// One "@" between a non-empty local part and a dotted domain, no spaces.
		/// </summary>
		public static bool IsValidEmail(string email)
		{
			if(string.IsNullOrEmpty(email))
			{
				return false;
			}
			return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s.]+$");
		}
	}
}
