using UnityEngine;
using SocialReward;

/// <summary>
/// Rank data.
/// </summary>
public class RankData
{
	/// <summary>
	/// Default page size for rankings.
	/// </summary>
	public const int LIMIT = 25;


	// PUBLIC PROPERTIES


	public RankPeriod Period { get; set; }
	
	
	public bool IsFriends { get; set; }
	
	
	public int Limit { get; set; }
	
	
	public int Offset { get; set; }
	
	
	/// <summary>
	/// Create the specified period and isFriends.
	/// </summary>
	/// <param name="period">Period.</param>
	/// <param name="isFriends">If set to <c>true</c> is friends.</param>
	public static RankData Create(RankPeriod period, bool isFriends)
	{
		// An offset of -1 is passed when no offset is chosen; how it is read depends on the
		// receiver.
		return RankData.Create(period, isFriends, RankData.LIMIT, -1);
	}
	
	
	/// <summary>
	/// Create the specified period, isFriends, limit and offset.
	/// </summary>
	/// <param name="period">Period.</param>
	/// <param name="isFriends">If set to <c>true</c> is friends.</param>
	/// <param name="limit">Limit.</param>
	/// <param name="offset">Offset.</param>
	public static RankData Create(RankPeriod period, bool isFriends, int limit, int offset)
	{
		return new RankData(period, isFriends, limit, offset);
	}
	
	
	/// <summary>
	/// Gets the string period.
	/// </summary>
	/// <returns>The string period.</returns>
	public string GetStringPeriod ()
	{
		// These strings are the period names sent to the server; any unknown period falls back to
		// "all".
		switch (Period)
		{
			case RankPeriod.ALL:
				return "all";
			
			case RankPeriod.MONTH:
				return "month";
			
			case RankPeriod.WEEK:
				return "week";
			
			case RankPeriod.DAY:
				return "day";
			
			default:
				return "all";
		}
	}
	
	
	// CONSTRUCTOR
	
	
	public RankData (RankPeriod period, bool isFriends, int limit, int offset)
	{
		Period = period;
		IsFriends = isFriends;
		Limit = limit;
		Offset = offset;
	}
}
