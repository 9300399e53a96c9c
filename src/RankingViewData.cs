/*
 * Carries ranking results: the current user, a list of users, a total and paging values. The three
 * factories fill these in different combinations.
 */
using SocialReward;

public class RankingViewData
{
	public RankingViewData(UserData me, int total)
	{
		Me = me;
		Total = total;
	}
	
	public RankingViewData(UserData[] users, int total)
	{
		Users = users;
		Total = total;
	}
	
	public RankingViewData(UserData me, UserData[] users, int total, int page, int pageLength)
	{
		Me = me;
		Users = users;
		Total = total;
		Page = page;
		PageLength = pageLength;
	}
	
	public UserData Me
	{
		get;
		set;
	}

	public UserData[] Users
	{
		get;
		set;
	}
	
	public int Total
	{
		get;
		set;
	}
	
	public int Page
	{
		get;
		set;
	}
	
	public int PageLength
	{
		get;
		set;
	}
	
	/// <summary>
	/// Leaves Users null and Page and PageLength at 0.
	/// </summary>
	public static RankingViewData CreateMe(UserData me, int total)
	{
		return new RankingViewData(me, total);
	}
	
	/// <summary>
	/// Leaves Me null and Page and PageLength at 0.
	/// </summary>
	public static RankingViewData CreateOthers(UserData[] users, int total)
	{
		return new RankingViewData(users, total);
	}
	
	public static RankingViewData Create(UserData me, UserData[] users, int total, int page, int pageLength)
	{
		return new RankingViewData(me, users, total, page, pageLength);
	}
}
