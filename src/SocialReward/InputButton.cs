using UnityEngine;
using UnityEngine.UI;

namespace SocialReward
{
	/// <summary>
	/// A labelled text field whose placeholder (LabelHodler) shows only while the field is empty.
	/// </summary>
	public class InputButton : MonoBehaviour
	{
		public InputField Input;
		public Text labelInput;
		public Text LabelHodler;

		public void AddListeners()
		{
			Input.onValueChanged.AddListener(_OnValueChanged);
			_UpdateHolder();
		}

		public void RemoveAllListeners()
		{
			Input.onValueChanged.RemoveAllListeners();
		}

		void Update()
		{
			// The text may also be set from code, which raises no event.
			_UpdateHolder();
		}

		private void _OnValueChanged(string value)
		{
			_UpdateHolder();
		}

		private void _UpdateHolder()
		{
			if(Input != null && LabelHodler != null)
			{
				LabelHodler.enabled = string.IsNullOrEmpty(Input.text);
			}
		}
	}
}
