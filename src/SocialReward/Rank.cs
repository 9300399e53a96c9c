using UnityEngine;
using UnityEngine.UI;
using Branono;

namespace SocialReward
{
	/// <summary>
	/// One row of a ranking: rank, name, points and Facebook picture.
	/// </summary>
	public class Rank : MonoBehaviour
	{
		public Text TextRank;
		public Text TextName;
		public Text TextPoints;
		public LoaderImage ImageAvatar;

		/// <summary>
		/// Null hides the row. The player's own row reads "You"; a player without a name reads
		/// "Anonymous".
		/// </summary>
		public void Refresh(UserData user)
		{
			if(user == null)
			{
				gameObject.SetActive(false);
				return;
			}

			string name = (user.FirstName + " " + user.LastName).Trim();
			if(user.IsMe)
			{
				name = ServiceLocator.Instance.Localization.Get(Traduction.RANKING_YOU);
			}
			else if(string.IsNullOrEmpty(name))
			{
				name = ServiceLocator.Instance.Localization.Get(Traduction.RANKING_ANONYMOUS);
			}

			TextRank.text = user.Rank.ToString();
			TextName.text = name;
			TextPoints.text = user.Points + " " + ServiceLocator.Instance.Localization.Get(Traduction.RANKING_PTS);

			if(string.IsNullOrEmpty(user.FacebookId))
			{
				ImageAvatar.Clear();
			}
			else
			{
				ImageAvatar.LoadFacebook(user.FacebookId, 60, 60, true);
			}

			gameObject.SetActive(true);
		}
	}
}
