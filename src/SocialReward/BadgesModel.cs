/*
 * Parses a JSON array of badges into the full list plus locked and unlocked subsets, split on each
 * badge's IsLocked flag.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace SocialReward
{
	public class BadgesModel
	{
		public BadgesModel() {}
		
		public BadgeData[] Badges
		{
			get;
			set;
		}

		public BadgeData[] BadgesLocked
		{
			get;
			set;
		}
		
		public BadgeData[] BadgesUnlocked
		{
			get;
			set;
		}
		
		public void Create(JSONArray o)
		{
			List<BadgeData> badges = new List<BadgeData>();
			List<BadgeData> badgeLocked = new List<BadgeData>();
			List<BadgeData> badgeUnlocked = new List<BadgeData>();
			
			// A null array yields three empty arrays rather than nulls.
			if(o != null)
			{
				int i = o.Length;
				BadgeData badge;
				
				// Walks from the last element to the first, so the results come out reversed: JSON
				// [a, b, c] gives Badges [c, b, a].
				while(i-- > 0)
				{
					badge = BadgeData.FromJSON(o[i].Obj);
					badges.Add(badge);
					
					if(badge.IsLocked)
					{
						badgeLocked.Add(badge);
					}
					else
					{
						badgeUnlocked.Add(badge);
					}
				}
			}
			
			Badges = badges.ToArray();
			BadgesLocked = badgeLocked.ToArray();
			BadgesUnlocked = badgeUnlocked.ToArray();
		}
	}
}
