using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace SocialReward
{
	/// <summary>
	/// An on/off switch. A click flips isOn first and then runs the Button's listeners, so they
	/// read the new state. The label takes the brand colour when on and is dimmed when the state
	/// is unknown.
	/// </summary>
	public class ToggleButton : MonoBehaviour, IPointerClickHandler
	{
		public Text Label;
		public Button Button;
		public bool isOn;
		public bool isUnknow;

		public void OnPointerClick(PointerEventData eventData)
		{
			if(!isActiveAndEnabled)
			{
				return;
			}
			isOn = !isOn;
			isUnknow = false;
			Button.onClick.Invoke();
		}

		void Update()
		{
			if(Label != null)
			{
				Label.color = isUnknow ? new Color(1f, 1f, 1f, .5f) : (isOn ? Config.Instance.Color : Color.white);
			}
		}
	}
}
