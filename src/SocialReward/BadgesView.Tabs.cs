using UnityEngine;

namespace SocialReward
{
	public partial class BadgesView
	{
		/// <summary>
		/// Shows the unlocked or locked tab: lights its button, shows its list (and its empty
		/// text) with scrolling on, and refills its pool. Without force, the tab already shown is
		/// left as it is.
		/// </summary>
		private void _ShowBadges(bool isLocked, bool force)
		{
			if(!force && _IsLocked == isLocked)
			{
				return;
			}
			_IsLocked = isLocked;

			_SetTab(ButtonLocked, isLocked);
			_SetTab(ButtonUnlocked, !isLocked);

			ScrollViewLocked.gameObject.SetActive(isLocked);
			ScrollViewUnlocked.gameObject.SetActive(!isLocked);
			ScrollViewLocked.enabled = isLocked;
			ScrollViewUnlocked.enabled = !isLocked;

			if(_DataView != null)
			{
				_OnScroll(isLocked, true);
			}
		}

		private void _SetTab(TextButton button, bool isOn)
		{
			button.Fond.color = isOn ? Config.Instance.Color : new Color(1f, 1f, 1f, 0f);
			button.Picto.color = isOn ? Config.Instance.Color : new Color(1f, 1f, 1f, 1f);
			button.Label.color = isOn ? Config.Instance.Color : new Color(1f, 1f, 1f, 1f);
		}
	}
}
