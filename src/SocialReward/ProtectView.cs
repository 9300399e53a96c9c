/*
 * Shows a loader that fades in over 0.25 s, then fills and empties in alternating one-second
 * passes, flipping its fill direction after each pass until Remove kills its tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SocialReward
{
	public class ProtectView : BasicView
	{
		public const string PREFAB_NAME = "PFProtect";
		public const int DIRECTION_INDEX = -1;
		public const bool AUTO_CREATE = true;

		public Image Loader;

		public ProtectView()
		{
		}

		public override void Register()
		{
			base.Register();

			Loader.DOFade(1, 0.25F);
			_RotateLoader();
		}

		public override void Remove()
		{
			Loader.DOKill();

			base.Remove();
		}

		private void _RotateLoader()
		{
			Loader.DOFillAmount(Loader.fillClockwise?1:0, 1F).OnComplete(_SwapClockwise);
		}

		private void _SwapClockwise()
		{
			Loader.fillClockwise = !Loader.fillClockwise;
			_RotateLoader();
		}
	}
}
