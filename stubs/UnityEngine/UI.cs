// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the
// components and events the app's views use; nothing is drawn, the host reads texts and states.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	/// <summary>
	/// UnityEvent keeps plain listener lists and Invoke runs a snapshot, so listeners added or
	/// removed during a call only count from the next Invoke; the UI components just hold state for
	/// the host to read and set.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		private readonly List<UnityAction> _Listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { _Listeners.Add(call); }
		public void RemoveListener(UnityAction call) { _Listeners.Remove(call); }
		public void RemoveAllListeners() { _Listeners.Clear(); }
		public void Invoke() { foreach (var l in _Listeners.ToList()) l(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		private readonly List<UnityAction<T0>> _Listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { _Listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { _Listeners.Remove(call); }
		public void RemoveAllListeners() { _Listeners.Clear(); }
		public void Invoke(T0 arg0) { foreach (var l in _Listeners.ToList()) l(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }

	public class PointerEventData
	{
		public PointerEventData() { }
		public PointerEventData(EventSystem eventSystem) { }
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1;
		public bool fillClockwise { get; set; } = true;

		public void SetNativeSize()
		{
			if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	/// <summary>Preferred sizes come from a simple estimate: half the font size per character,
	/// 1.2 font sizes per line, lines wrapped at the rect's width when it has one.</summary>
	public class Text : Graphic
	{
		public string text { get; set; } = string.Empty;
		public int fontSize { get; set; } = 24;

		public float preferredWidth
		{
			get { return (text ?? string.Empty).Split('\n').Max(l => l.Length) * fontSize * 0.5f; }
		}

		public float preferredHeight
		{
			get
			{
				float width = rectTransform.sizeDelta.x;
				int perLine = width > 0 ? Math.Max(1, (int)(width / (fontSize * 0.5f))) : int.MaxValue;
				int lines = (text ?? string.Empty).Split('\n').Sum(l => Math.Max(1, (l.Length + perLine - 1) / perLine));
				return lines * fontSize * 1.2f;
			}
		}
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable) onClick.Invoke();
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		private RectTransform _Content;

		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		public bool vertical { get; set; } = true;
		public bool horizontal { get; set; }

		/// <summary>Defaults to the first child's RectTransform.</summary>
		public RectTransform content
		{
			// Unity returns null here until content is assigned; this stub falls back to the first
			// child and gives null only when there are no children.
			get { return _Content != null ? _Content : transform.childCount > 0 ? (RectTransform)transform.GetChild(0) : null; }
			set { _Content = value; }
		}
	}

	public abstract class LayoutGroup : MonoBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		public Vector2 spacing { get; set; }
	}

	public class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }

		/// <summary>
		/// Setting text here raises no event, unlike Unity's InputField, whose text setter invokes
		/// onValueChanged.
		/// </summary>
		public string text { get; set; } = string.Empty;
		public ContentType contentType { get; set; }
		public TouchScreenKeyboardType keyboardType { get; set; }
		public int characterLimit { get; set; }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
	}
}
