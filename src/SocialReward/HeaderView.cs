/*
 * Header whose back button dispatches HeaderEnum.CLICK_BACK with a click sound. The static
 * BACK_IS_ACTIVE mirrors whether the button is shown: OnViewBuilt hides it only for the map view,
 * and Register, Remove and Hide reset it to false. _INSTANCE points at the header while
 * registered.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SocialReward
{
	public class HeaderView : BasicView
	{
		public const string PREFAB_NAME = "PFHeader";
		public const int DIRECTION_INDEX = -1;
		public const bool AUTO_CREATE = true;
		public static bool BACK_IS_ACTIVE = false;
		private static HeaderView _INSTANCE;

		public Button ButtonBack;
		private bool _IsListeners;

		public override void Register()
		{
			BACK_IS_ACTIVE = false;
			_INSTANCE = this;
			_AddListeners();
			base.Register();
		}
		public override void Remove()
		{
			BACK_IS_ACTIVE = false;
			_INSTANCE = null;
			_RemoveListeners();
			base.Remove();
		}
		public override void Hide(TweenDirection direction, bool autoDestruct = true)
		{
			BACK_IS_ACTIVE = false;
			base.Hide(direction, autoDestruct);
		}
		/// <summary>
		/// Any prefab name other than "PFMap" shows the back button.
		/// </summary>
		public void OnViewBuilt(string prefabName)
		{
			bool active = true;
			if(prefabName == "PFMap")
			{
				active = false;
			}
			BACK_IS_ACTIVE = active;
			ButtonBack.gameObject.SetActive(active);
		}
		private void _AddListeners()
		{
			if(_IsListeners)
			{
				return;
			}
			ButtonBack.onClick.AddListener(() =>
			{
				_OnClickBack();
			});
			_IsListeners = true;
		}
		private void _RemoveListeners()
		{
			if(!_IsListeners)
			{
				return;
			}
			ButtonBack.onClick.RemoveAllListeners();
			_IsListeners = false;
		}
		private void _OnClickBack()
		{
			AudioEngine.Instance.PlayClick();
			dispatcher.Dispatch(HeaderEnum.CLICK_BACK);
		}
	}
}
