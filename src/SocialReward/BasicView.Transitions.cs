using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace SocialReward
{
	/// <summary>
	/// What the build commands and the views' listeners know of a view.
	/// </summary>
	public interface IBasicView
	{
		string PrefabName { get; }
		void Build(object data, bool cache);
	}

	/// <summary>
	/// Registration and the slides in and out. A view slides in from the side named by its
	/// BuildViewData.Direction and leaves towards the opposite side; NONE shows or hides it in
	/// place.
	/// </summary>
	public partial class BasicView
	{
		private const float TWEEN_DURATION = 0.5f;

		/// <summary>
		/// Where the view rests once shown, read when it registers.
		/// </summary>
		private Vector2 _Position;

		/// <summary>
		/// Called once by the mediator when the view has registered with the context. Overrides do
		/// their own set-up and then call this.
		/// </summary>
		public virtual void Register()
		{
			_Registered = true;

			// The data built before registration is shown now.
			if(_NeedRefresh)
			{
				_NeedRefresh = false;
				_Refresh();
			}

			TweenDirection direction = _DataBuildView != null ? _DataBuildView.Direction : TweenDirection.NONE;

			// A new screen pushes the screens still shown out the same way it comes in.
			_HideOtherScreens(direction);

			RectTransform stage = _GetStage();
			_Position = stage.anchoredPosition;

			if(direction == TweenDirection.NONE)
			{
				_OnCompleteFadeIn();
				return;
			}

			AudioEngine.Instance.PlayTransitionShow();
			stage.anchoredPosition = _Position + _GetOffset(direction);
			stage.DOAnchorPos(_Position, TWEEN_DURATION).OnComplete(_OnCompleteFadeIn);
		}

		/// <summary>
		/// Takes the view out of use at once (renamed "delete", so a new one of the same prefab can
		/// be built, and its listeners removed), then slides it out towards the side opposite to
		/// the one a view with this direction comes from. A view not registered yet has nothing on
		/// screen and ends at once.
		/// </summary>
		public virtual void Hide(TweenDirection direction, bool autoDestruct = true)
		{
			gameObject.name = "delete";
			Remove();

			RectTransform stage = _GetStage();
			stage.DOKill();

			if(direction == TweenDirection.NONE || !_Registered)
			{
				_OnCompleteFadeOut(autoDestruct);
				return;
			}

			AudioEngine.Instance.PlayTransitionHide();
			stage.DOAnchorPos(_Position - _GetOffset(direction), TWEEN_DURATION).OnComplete(() =>
			{
				_OnCompleteFadeOut(autoDestruct);
			});
		}

		private void _HideOtherScreens(TweenDirection direction)
		{
			Main main = _GetMain();
			Transform layer = transform.parent;
			if(main == null || layer == null || layer != main.Screen)
			{
				return;
			}

			List<BasicView> others = new List<BasicView>();
			foreach(Transform child in layer)
			{
				BasicView view = child.GetComponent<BasicView>();
				if(view != null && view != this && child.gameObject.name != "delete")
				{
					others.Add(view);
				}
			}
			foreach(BasicView view in others)
			{
				view.Hide(direction, true);
			}
		}

		private Main _GetMain()
		{
			for(Transform t = transform.parent; t != null; t = t.parent)
			{
				Main main = t.GetComponent<Main>();
				if(main != null)
				{
					return main;
				}
			}
			return null;
		}

		private RectTransform _GetStage()
		{
			if(_Stage == null)
			{
				_Stage = gameObject.GetComponent<RectTransform>();
			}
			return _Stage;
		}

		/// <summary>
		/// The offset from its resting place where a view coming in this direction starts; a view
		/// leaving this way ends at the opposite offset.
		/// </summary>
		private Vector2 _GetOffset(TweenDirection direction)
		{
			switch(direction)
			{
				case TweenDirection.LEFT_TO_RIGHT:	return new Vector2(-Stage.WIDTH, 0);
				case TweenDirection.RIGHT_TO_LEFT:	return new Vector2(Stage.WIDTH, 0);
				case TweenDirection.TOP_TO_BOTTOM:	return new Vector2(0, Stage.HEIGHT);
				case TweenDirection.BOTTOM_TO_TOP:	return new Vector2(0, -Stage.HEIGHT);
			}
			return Vector2.zero;
		}
	}
}
