/*
 * Wraps one BadgeData as the payload object for the badge details view.
 */
using SocialReward;

public class BadgeDetailsViewData
{
	public BadgeDetailsViewData(BadgeData badge)
	{
		Badge = badge;
	}
	
	public BadgeData Badge
	{
		get;
		set;
	}
	
	public static BadgeDetailsViewData Create(BadgeData badge)
	{
		return new BadgeDetailsViewData(badge);
	}
}
