/*
 * Wraps the user data that a footer view is built from.
 */
using SocialReward;

public class FooterViewData
{
	public FooterViewData(UserData user)
	{
		User = user;
	}
	
	public UserData User
	{
		get;
		set;
	}
	
	public static FooterViewData Create(UserData user)
	{
		return new FooterViewData(user);
	}
}
