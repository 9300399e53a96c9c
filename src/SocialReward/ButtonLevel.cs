using UnityEngine;
using UnityEngine.UI;
using Branono;

namespace SocialReward
{
	/// <summary>
	/// One operation row of the map: name, lock and points.
	/// </summary>
	public class ButtonLevel : MonoBehaviour
	{
		public Button Button;
		public Text Label;
		public Text TextPoints;
		public Image ImageLock;

		public object Data;

		/// <summary>
		/// The row is named after the operation's index in the list (e.g. "ButtonLevel0").
		/// </summary>
		public void Refresh(int index, OperationData data)
		{
			Data = data;
			gameObject.name = "ButtonLevel" + index;
			Button.enabled = true;

			Label.text = data.Name;
			ImageLock.gameObject.SetActive(data.IsLocked);
			if(data.IsLocked)
			{
				TextPoints.text = ServiceLocator.Instance.Localization.Get(Traduction.MAP_LOCK);
			}
			else
			{
				TextPoints.text = ServiceLocator.Instance.Localization.Get(Traduction.MAP_SCORE) + ": " + data.Points
					+ " - " + ServiceLocator.Instance.Localization.Get(Traduction.MAP_BEST_SCORE) + ": " + data.BestPoints;
			}
		}
	}
}
