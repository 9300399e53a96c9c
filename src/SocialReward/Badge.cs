using UnityEngine;
using UnityEngine.UI;

namespace SocialReward
{
	/// <summary>
	/// One badge of the badges grid: its picture and label, clickable for its details.
	/// </summary>
	public class Badge : MonoBehaviour
	{
		public Button Button;
		public Text Label;
		public Image Picto;
		public Sprite[] Sprites;

		public object Data;

		/// <summary>
		/// Null hides the badge. A shown badge is named after its id (e.g. "Badge3").
		/// </summary>
		public void Refresh(BadgeData data)
		{
			Data = data;
			if(data == null)
			{
				gameObject.SetActive(false);
				return;
			}
			gameObject.name = "Badge" + data.Id;
			Label.text = data.Label;
			Picto.sprite = _GetSprite(data);
			Button.enabled = true;
			gameObject.SetActive(true);
		}

		/// <summary>
		/// The view's sprites are looked up by the badge's image name first, then the resources.
		/// </summary>
		private Sprite _GetSprite(BadgeData data)
		{
			string spriteName = data.Image + (data.IsLocked ? "-locked" : string.Empty);
			if(Sprites != null)
			{
				foreach(Sprite sprite in Sprites)
				{
					if(sprite != null && sprite.name == spriteName)
					{
						return sprite;
					}
				}
			}
			return Resources.Load<Sprite>("Sprites/Badges/" + spriteName);
		}
	}
}
