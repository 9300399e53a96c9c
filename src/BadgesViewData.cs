/*
 * Carries the full badge list together with its locked and unlocked subsets, as a single payload
 * for a badges view.
 */
using SocialReward;

public class BadgesViewData
{
	public BadgesViewData(BadgeData[] badges, BadgeData[] badgesLocked, BadgeData[] badgesUnlocked)
	{
		Badges = badges;
		BadgesLocked = badgesLocked;
		BadgesUnlocked = badgesUnlocked;
	}
	
	public BadgeData[] Badges
	{
		get;
		set;
	}
	
	public BadgeData[] BadgesUnlocked
	{
		get;
		set;
	}
	
	public BadgeData[] BadgesLocked
	{
		get;
		set;
	}
	
	/// <summary>
	/// Arguments go all, locked, unlocked, which is not the order the properties are declared in.
	/// </summary>
	public static BadgesViewData Create(BadgeData[] badges, BadgeData[] badgesLocked, BadgeData[] badgesUnlocked)
	{
		return new BadgesViewData(badges, badgesLocked, badgesUnlocked);
	}
}
