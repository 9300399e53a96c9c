// Stand-in for DOTween (DG.Tweening): the shortcut tweens the app calls (DOFade, DOColor,
// DOAnchorPos, DOFillAmount, DOKill), SetDelay and OnComplete. Tweens advance on
// UnityEngine.Engine.OnFrame with DOTween's default ease (out-quad), from the value found when the
// tween starts (after its delay) to the target; the end value is set exactly, then OnComplete runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal Object target;
		internal float delay;
		internal float duration;
		internal float elapsed;
		internal bool started;
		internal bool killed;
		internal TweenCallback onComplete;

		internal abstract void Begin();
		internal abstract void Apply(float t);
	}

	public class Tweener : Tween
	{
		private readonly Action _begin;
		private readonly Action<float> _apply;

		internal Tweener(Object target, float duration, Action begin, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			_begin = begin;
			_apply = apply;
			TweenManager.Add(this);
		}

		internal override void Begin() { _begin(); }
		internal override void Apply(float t) { _apply(t); }
	}

	public static class TweenSettingsExtensions
	{
		/// Waits this many seconds before the tween reads its start value and begins to move.
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		/// Runs once the end value is set; never inside the call that starts the tween.
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			float from = 0;
			return new Tweener(target, duration, () => from = target.color.a, t =>
			{
				Color c = target.color;
				target.color = new Color(c.r, c.g, c.b, TweenManager.Lerp(from, endValue, t));
			});
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			Color from = endValue;
			return new Tweener(target, duration, () => from = target.color, t =>
			{
				target.color = new Color(TweenManager.Lerp(from.r, endValue.r, t), TweenManager.Lerp(from.g, endValue.g, t),
					TweenManager.Lerp(from.b, endValue.b, t), TweenManager.Lerp(from.a, endValue.a, t));
			});
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			Vector2 from = endValue;
			return new Tweener(target, duration, () => from = target.anchoredPosition, t =>
			{
				target.anchoredPosition = new Vector2(TweenManager.Lerp(from.x, endValue.x, t), TweenManager.Lerp(from.y, endValue.y, t));
			});
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			float from = 0;
			return new Tweener(target, duration, () => from = target.fillAmount, t =>
			{
				target.fillAmount = TweenManager.Lerp(from, endValue, t);
			});
		}

		/// Removes the tweens of this target without completing them; returns how many.
		public static int DOKill(this Component target)
		{
			return TweenManager.Kill(target);
		}
	}

	internal static class TweenManager
	{
		private static readonly List<Tween> _Tweens = new List<Tween>();
		private static bool _Hooked;

		internal static void Add(Tween tween)
		{
			if (!_Hooked)
			{
				_Hooked = true;
				Engine.OnFrame += _Step;
			}
			_Tweens.Add(tween);
		}

		internal static int Kill(Object target)
		{
			int count = 0;
			foreach (Tween tween in _Tweens)
			{
				if (!tween.killed && ReferenceEquals(tween.target, target))
				{
					tween.killed = true;
					count++;
				}
			}
			_Tweens.RemoveAll(t => t.killed);
			return count;
		}

		internal static float Lerp(float from, float to, float t)
		{
			// The end value exactly, not a rounded sum.
			if (t >= 1)
				return to;
			return from + (to - from) * t;
		}

		private static void _Step(float deltaTime)
		{
			// A copy: callbacks may start or kill tweens; new ones move from the next frame.
			foreach (Tween tween in _Tweens.ToArray())
			{
				if (tween.killed)
					continue;
				if (tween.target == null)
				{
					// The target was destroyed: dropped without completing.
					tween.killed = true;
					continue;
				}
				float dt = deltaTime;
				if (!tween.started)
				{
					if (tween.delay > dt)
					{
						tween.delay -= dt;
						continue;
					}
					dt -= tween.delay;
					tween.delay = 0;
					tween.started = true;
					tween.Begin();
				}
				tween.elapsed += dt;
				if (tween.elapsed < tween.duration)
				{
					float t = tween.elapsed / tween.duration;
					tween.Apply(1 - (1 - t) * (1 - t));
					continue;
				}
				tween.killed = true;
				tween.Apply(1);
				if (tween.onComplete != null)
				{
					try
					{
						tween.onComplete();
					}
					catch (Exception e)
					{
						Debug.LogError("DOTween: error in an OnComplete callback: " + e);
					}
				}
			}
			_Tweens.RemoveAll(t => t.killed);
		}
	}
}
