/*
 * Wraps the user a profile view is built from.
 */
using SocialReward;

public class ProfilViewData
{
	public ProfilViewData(UserData user)
	{
		User = user;
	}
	
	public UserData User
	{
		get;
		set;
	}
	
	public static ProfilViewData Create(UserData user)
	{
		return new ProfilViewData(user);
	}
	
	/// <summary>
	/// Throws if User is null, since User.ToString is called directly.
	/// </summary>
	public override string ToString ()
	{
		return "User: " + User.ToString();
	}
}
