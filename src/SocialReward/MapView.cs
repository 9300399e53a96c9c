/*
 * Shows a scrolling list of operations by recycling a fixed pool of ten ButtonLevel instances
 * rather than creating one per operation. Register sizes the grid cells and builds the pool.
 * Refresh sets the scroll content height from the operation count, forces a redraw and hooks the
 * listeners once. On each scroll change, the pool is rebound to the rows under the viewport by
 * raising the grid's top padding, so the pooled buttons move down with the content. A click on an
 * unlocked operation is sent as analytics and through the CLICK_OPERATION signal.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SocialReward
{
	public class MapView : BasicView
	{
		public enum SignalEnum
		{
			CLICK_OPERATION
		}

		public const string PREFAB_NAME = "PFMap";
		public const int DIRECTION_INDEX = 1;
		public const bool AUTO_CREATE = true;

		private const int REF_WIDTH = 620;
		private const int REF_HEIGHT = 200;

		public ButtonLevel PrefabButton;
		public ScrollRect ScrollView;
		public RectTransform ScrollContent;
		public GridLayoutGroup Content;

		private MapData _DataView;
		private ButtonLevel[] _PoolButtons;
		private Vector3 _LastScrollAnchoredPosition3D;
		private int _CountOperations;
		private int _CountPositions;
		private bool _IsListeners;

		public MapView()
		{
		}

		public override void Register()
		{
			Branono.ServiceLocator.Instance.GoogleAnalytics.SendGoogleAnalytics(GoogleAnalyticsConst.TITLESCREENHOME);
			Branono.ServiceLocator.Instance.GoogleAnalytics.SendGoogleTagManager(GoogleTagManager.BRAND, GoogleTagManager.VIRTUALPAGEURL_HOME, GoogleTagManager.EVENT, GoogleTagManager.SITETYPELEVEL1+"/"+GoogleTagManager.SITETYPELEVEL2+"/"+GoogleTagManager.SITEFAMILY+"/"+GoogleTagManager.SITETARGET+"/"+GoogleTagManager.SITEOWNER+"/mobile"+GoogleTagManager.VIRTUALPAGEURL_HOME, GoogleTagManager.SITETYPELEVEL1, GoogleTagManager.SITETYPELEVEL2, GoogleTagManager.SITEOWNER, GoogleTagManager.SITETARGET, GoogleTagManager.SITEFAMILY, GoogleTagManager.PAGECATEGORYHOME);
			float width = Stage.WIDTH - Content.padding.left - Content.padding.right;
			// Cell width fills the stage minus the grid's side padding, and the height keeps the
			// 620:200 ratio. A 620-wide cell is 200 high; a 310-wide one is 100.
			Content.cellSize = new Vector2(width, width * REF_HEIGHT / REF_WIDTH);

			// Only these ten buttons ever exist, however many operations there are. The pool must
			// be built before Refresh, since _OnScroll and _AddListeners index it.
			_PoolButtons = _CreatePool(10, Content, PrefabButton);
			_LastScrollAnchoredPosition3D = Vector3.zero;

			base.Register();
		}

		public override void Remove()
		{
			_RemoveListeners();
			// Stops any tween still targeting ScrollContent before the view goes away.
			ScrollContent.DOKill();
			base.Remove();
		}

		public override void Refresh(object data, bool cache = false)
		{
			base.Refresh(data, cache);

			_DataView = data as MapData;
			_UpdateScrollSize(_DataView.Operations.Length, Content, ScrollContent);
			// _UpdateScrollSize has just reset the content to the top, which can equal the stored
			// last position and make _OnScroll return early, so the update is forced.
			_OnScroll(true);
			// Guarded by _IsListeners, so repeated Refresh calls do not stack duplicate handlers.
			_AddListeners();
		}

		private void _AddListeners()
		{
			if (_IsListeners)
			{
				return;
			}

			int i = _PoolButtons.Length;
			while (i-- > 0)
			{
				// Declared inside the loop, so each lambda captures its own button rather than one
				// shared variable.
				ButtonLevel button = _PoolButtons[i];
				button.Button.onClick.AddListener(() =>
				{
					_OnClickButton(button);
				});
			}

			ScrollView.onValueChanged.AddListener((Vector2 v2) =>
			{
				_OnScroll();
			});

			_IsListeners = true;
		}

		private void _RemoveListeners()
		{
			if (!_IsListeners)
			{
				return;
			}

			int i = _PoolButtons.Length;
			while (i-- > 0)
			{
				_PoolButtons[i].Button.onClick.RemoveAllListeners();
			}

			ScrollView.onValueChanged.RemoveAllListeners();

			_IsListeners = false;
		}

		private void _OnClickButton(ButtonLevel button)
		{
			OperationData data = button.Data as OperationData;
			// Clicks on a button with no OperationData, or on a locked operation, send nothing.
			if (data != null && !data.IsLocked)
			{
				Branono.ServiceLocator.Instance.GoogleAnalytics.SendGoogleAnalytics("/operations/:"+data.AdbxId);
				dispatcher.Dispatch(SignalEnum.CLICK_OPERATION, data);
			}
		}

		private void _OnScroll(bool force = false)
		{
			ButtonLevel[] pool = _PoolButtons;
			OperationData[] dataArr = _DataView.Operations;

			// Tester si on a besoin de faire un update.
			if (!force && _LastScrollAnchoredPosition3D.Equals(ScrollContent.anchoredPosition3D))
			{
				return;
			}
			// Remembered so the next call with an unchanged content position returns early without
			// rebinding.
			_LastScrollAnchoredPosition3D = ScrollContent.anchoredPosition3D;

			// L'index de ligne du tableau de mission.
			float offset = ScrollContent.anchoredPosition3D.y - 135;
			if (offset < 0)
			{
				offset = 0;
			}
			// Negative offsets are clamped, so row is never below 0. Example: content y 535 gives
			// offset 400; with a cell height of 100 the first row is 4, and padding.top becomes
			// 135 + 400 = 535.
			int row = (int)(offset/(int)Content.cellSize.y);

			// On permet la redefinition du tableau
			Content.enabled = false;

			// On met a jour le header padding de l'ecran
			Content.padding.top = 135 + (int)Content.cellSize.y * row;

			int length = dataArr.Length;
			int n;
			int i = pool.Length;
			// Pool slot i shows operation row + i, and slots past the end of the array are hidden
			// with their Button disabled. Example: 12 operations at row 4 put operations 4 to 11
			// in slots 0 to 7 and hide slots 8 and 9.
			while (i-- > 0)
			{
				n = row+i;
				if (n < length)
				{
					pool[i].Refresh(n, dataArr[n]);
					pool[i].gameObject.SetActive(true);
				}
				else
				{
					pool[i].gameObject.SetActive(false);
					pool[i].Button.enabled = false;
				}
			}

			// On permet l'upadte du composant
			Content.enabled = true;
		}

		private void _UpdateScrollSize(int length, GridLayoutGroup layout, RectTransform scrollContent)
		{
			int lastIndex = length-1;
			// The grid is treated as one column, so rows equals length; an empty list gives -1/1 +
			// 1 = 0 rows.
			int rows = lastIndex/1 + 1;
			// Example: padding.top 135, cell height 100, spacing 10 and 5 operations give 135 +
			// 550 + FOOTER_HEIGHT.
			Vector2 size = new Vector2(0, (layout.padding.top + (layout.cellSize.y + layout.spacing.y) * rows + Stage.FOOTER_HEIGHT));
			// Content height is never less than the stage height, and the scroll returns to the top.
			if (size.y < Stage.HEIGHT)
			{
				size.y = Stage.HEIGHT;
			}
			scrollContent.sizeDelta = size;
			scrollContent.anchoredPosition3D = Vector3.zero;
		}

		// Private
		private ButtonLevel[] _CreatePool(int length, GridLayoutGroup container, ButtonLevel prefab)
		{
			ButtonLevel[] pool = new ButtonLevel[length];

			ButtonLevel button;
			RectTransform rectTransform;
			int n = 0;
			while (length-- > 0)
			{
				button = Object.Instantiate<ButtonLevel>(prefab);
				rectTransform = button.GetComponent<RectTransform>();
				rectTransform.SetParent(container.transform);
				// Scale, rotation and position are reset after SetParent, which by default keeps
				// world placement and can change these local values. This way each button enters
				// the grid at its prefab size.
				rectTransform.localScale = Vector3.one;
				rectTransform.localRotation = Quaternion.Euler(Vector3.zero);
				rectTransform.anchoredPosition3D = Vector3.zero;
				pool[n] = button;
				n++;
			}

			return pool;
		}
	}
}
