using UnityEngine;
using UnityEngine.UI;

namespace SocialReward
{
	/// <summary>
	/// A button with a label, a picto and a background, carrying the data of what it opens; its
	/// Loader image shows while that is loading.
	/// </summary>
	public class TextButton : MonoBehaviour
	{
		public Text Label;
		public Image Picto;
		public Image Fond;
		public Button Button;
		public Image Loader;

		private object _Data;

		/// <summary>
		/// A button made from a template is named after the data it is given (e.g. "ButtonMAP"),
		/// so each one can be told apart.
		/// </summary>
		public object Data
		{
			get { return _Data; }
			set
			{
				_Data = value;
				if(value != null && gameObject.name.StartsWith("Prefab"))
				{
					gameObject.name = "Button" + value;
				}
			}
		}

		void Awake()
		{
			StopLoader();
		}

		public void StartLoader()
		{
			if(Loader != null)
			{
				Loader.gameObject.SetActive(true);
			}
		}

		public void StopLoader()
		{
			if(Loader != null)
			{
				Loader.gameObject.SetActive(false);
			}
		}
	}
}
