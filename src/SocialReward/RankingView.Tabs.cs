using UnityEngine;
using DG.Tweening;

namespace SocialReward
{
	public partial class RankingView
	{
		/// <summary>
		/// Shows the friends or the general list with scrolling on and refills its pool from the
		/// current scroll position. The tab colours fade in _RefreshRanks; on the first data they
		/// are set at once instead.
		/// </summary>
		private void _ShowRanks(bool isFriends, bool first)
		{
			ScrollViewFacebook.gameObject.SetActive(isFriends);
			ScrollViewGlobal.gameObject.SetActive(!isFriends);
			ScrollViewFacebook.enabled = isFriends;
			ScrollViewGlobal.enabled = !isFriends;

			if(first)
			{
				_SetTab(ButtonFacebook, isFriends);
				_SetTab(ButtonGlobal, !isFriends);
			}

			_OnScroll(isFriends, true);
		}

		private void _SetTab(TextButton button, bool isOn)
		{
			Color colorInactive = Config.Instance.Color;
			colorInactive.a = 0;

			button.Fond.DOKill();
			button.Picto.DOKill();
			button.Label.DOKill();
			button.Fond.color = isOn ? Config.Instance.Color : colorInactive;
			button.Picto.color = isOn ? Config.Instance.Color : new Color(1, 1, 1, 1);
			button.Label.color = isOn ? Config.Instance.Color : new Color(1, 1, 1, 1);
		}
	}
}
