/*
 * Shows the player's badges in two scrollable two-column grids, one for locked and one for
 * unlocked, with two tab buttons that switch between them. Register styles the tabs and builds a
 * fixed pool of 12 cells per grid; Refresh takes a BadgesViewData, sizes each scroll content for
 * its full badge count and hooks up the listeners. On scroll, _OnScroll moves the grid's top
 * padding down to the first visible row and refills the same 12 cells with the matching slice of
 * data, so the cell count never grows with the number of badges. Tapping a badge unhooks every
 * listener and dispatches GET_BADGE_DETAILS with that badge's data.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Branono;

namespace SocialReward
{
	public partial class BadgesView : BasicView
	{
		public enum SignalEnum
		{
			GET_BADGE_DETAILS
		}

		public const string PREFAB_NAME = "PFBadges";
		public const int DIRECTION_INDEX = 10;
		public const bool AUTO_CREATE = true;

		public Sprite[] SpritesBadges;
		public Badge PrefabBadgeLocked;
		public Badge PrefabBadgeUnlocked;
		public ScrollRect ScrollViewLocked;
		public ScrollRect ScrollViewUnlocked;
		public RectTransform ScrollContentLocked;
		public RectTransform ScrollContentUnlocked;
		public GridLayoutGroup ContainerBadgesLocked;
		public GridLayoutGroup ContainerBadgesUnlocked;
		public Text TextEmptyLocked;
		public Text TextEmptyUnlocked;
		public TextButton ButtonLocked;
		public TextButton ButtonUnlocked;

		/// <summary>
		/// Static, so every instance shares it and it outlives the view; Register reads it to
		/// decide which tab gets the highlight colour.
		/// </summary>
		private static bool _IsLocked = false;

		private BadgesViewData _DataView;
		private Badge[] _PoolBadgesLocked;
		private Badge[] _PoolBadgesUnlocked;
		/// <summary>
		/// Last content position handled by _OnScroll, shared by both grids, so a scroll event on
		/// either grid is skipped if its content sits exactly where the last one handled was,
		/// unless force is passed.
		/// </summary>
		private Vector3 _LastScrollAnchoredPosition3D;
		/// <summary>
		/// Guards _AddListeners and _RemoveListeners so handlers are attached once and removed
		/// once, whatever the order of Refresh, badge clicks and Remove.
		/// </summary>
		private bool _IsListeners;

		public override void Register()
		{
			ServiceLocator.Instance.GoogleAnalytics.SendGoogleAnalytics(GoogleAnalyticsConst.TITLESCREENBADGE);

			ButtonUnlocked.Label.text = ServiceLocator.Instance.Localization.Get("BUTTON_BADGES_UNLOCKED").ToUpper();
			ButtonLocked.Label.text = ServiceLocator.Instance.Localization.Get("BUTTON_BADGES_LOCKED").ToUpper();
			// The active tab gets the config colour on background, icon and label; the other gets
			// a white icon and label on a fully transparent background.
			if(!_IsLocked)
			{
				ButtonUnlocked.Fond.color = Config.Instance.Color;
				ButtonUnlocked.Picto.color = Config.Instance.Color;
				ButtonUnlocked.Label.color = Config.Instance.Color;
				ButtonLocked.Picto.color = new Color(1f, 1f, 1f, 1f);
				ButtonLocked.Label.color = new Color(1f, 1f, 1f, 1f);
				ButtonLocked.Fond.color = new Color(1f, 1f, 1f, 0f);
			}
			else
			{
				ButtonLocked.Fond.color = Config.Instance.Color;
				ButtonLocked.Picto.color = Config.Instance.Color;
				ButtonLocked.Label.color = Config.Instance.Color;
				ButtonUnlocked.Picto.color = new Color(1f, 1f, 1f, 1f);
				ButtonUnlocked.Label.color = new Color(1f, 1f, 1f, 1f);
				ButtonUnlocked.Fond.color = new Color(1f, 1f, 1f, 0f);
			}

			// Each label is capped at half the stage width minus a 70-unit margin, and the icon
			// sits 10 units left of the label's left edge. Example: Stage.WIDTH 640 gives a cap of
			// 285, and a label preferring 200 puts the icon at x = -110.
			float largeurMaxLabelButton = (Stage.WIDTH - 70f) * .5f;
			float largeurLabelButton = ButtonUnlocked.Label.preferredWidth > largeurMaxLabelButton ? largeurMaxLabelButton : ButtonUnlocked.Label.preferredWidth;
			ButtonUnlocked.Picto.rectTransform.anchoredPosition3D = new Vector3(-largeurLabelButton * .5f - 10f, 0f, 0f);
			largeurLabelButton = ButtonLocked.Label.preferredWidth > largeurMaxLabelButton ? largeurMaxLabelButton : ButtonLocked.Label.preferredWidth;
			ButtonLocked.Picto.rectTransform.anchoredPosition3D = new Vector3(-largeurLabelButton * .5f - 10f, 0f, 0f);

			// Two columns share the width left after 72 + 36 units of margin and spacing; with
			// Stage.WIDTH 640 each cell is 266 wide and 164 tall.
			ContainerBadgesLocked.cellSize = new Vector2((Stage.WIDTH - 72f - 36f) / 2, 164f);
			ContainerBadgesUnlocked.cellSize = new Vector2((Stage.WIDTH - 72f - 36f) / 2, 164f);
			// Twelve cells cover six rows of two, since _OnScroll assigns two data items per row.
			_PoolBadgesLocked = _CreatePool(12, ContainerBadgesLocked, PrefabBadgeLocked);
			_PoolBadgesUnlocked = _CreatePool(12, ContainerBadgesUnlocked, PrefabBadgeUnlocked);
			TextEmptyLocked.text = ServiceLocator.Instance.Localization.Get("BADGES_EMPTY_LOCKED");
			TextEmptyUnlocked.text = ServiceLocator.Instance.Localization.Get("BADGES_EMPTY_UNLOCKED");
			ScrollViewLocked.enabled = false;
			ScrollViewUnlocked.enabled = false;
			base.Register();
		}
		/// <summary>
		/// Listeners go first, then any tweens still running on either scroll content are killed
		/// before the base removal.
		/// </summary>
		public override void Remove()
		{
			_RemoveListeners();
			ScrollContentLocked.DOKill();
			ScrollContentUnlocked.DOKill();
			base.Remove();
		}
		/// <summary>
		/// Lengths stay 0 when the data is not a BadgesViewData or an array is null or empty, which
		/// shows that grid's empty text and sizes its content to the minimum height.
		/// </summary>
		public override void Refresh(object data, bool cache = false)
		{
			base.Refresh(data, cache);
			_DataView = data as BadgesViewData;
			int lengthLocked = 0;
			int lengthUnlocked = 0;
			if(_DataView != null)
			{
				if(_DataView.BadgesLocked != null && _DataView.BadgesLocked.Length > 0)
				{
					lengthLocked = _DataView.BadgesLocked.Length;
				}
				if(_DataView.BadgesUnlocked != null && _DataView.BadgesUnlocked.Length > 0)
				{
					lengthUnlocked = _DataView.BadgesUnlocked.Length;
				}
			}
			TextEmptyLocked.gameObject.SetActive(lengthLocked == 0);
			TextEmptyUnlocked.gameObject.SetActive(lengthUnlocked == 0);
			_UpdateScrollSize(lengthLocked, ContainerBadgesLocked, ScrollContentLocked);
			_UpdateScrollSize(lengthUnlocked, ContainerBadgesUnlocked, ScrollContentUnlocked);
			_ShowBadges(_IsLocked, true);
			// Safe to reach on every Refresh: the flag stops handlers from stacking up.
			_AddListeners();
		}
		private void _AddListeners()
		{
			if(_IsListeners)
			{
				return;
			}
			_AddBadgesListeners(_PoolBadgesLocked);
			_AddBadgesListeners(_PoolBadgesUnlocked);
			// The tab handlers pass false as _ShowBadges' second argument, while Refresh passes
			// true; the scroll handlers ignore the scroll value and re-read the content position
			// in _OnScroll.
			ButtonLocked.Button.onClick.AddListener(() =>
			{
				_ShowBadges(true, false);
			});
			ButtonUnlocked.Button.onClick.AddListener(() =>
			{
				_ShowBadges(false, false);
			});
			ScrollViewLocked.onValueChanged.AddListener((v2) =>
			{
				_OnScroll(true);
			});
			ScrollViewUnlocked.onValueChanged.AddListener((v2) =>
			{
				_OnScroll(false);
			});
			_IsListeners = true;
		}
		private void _RemoveListeners()
		{
			if(!_IsListeners)
			{
				return;
			}
			_RemoveBadgesListeners(_PoolBadgesLocked);
			_RemoveBadgesListeners(_PoolBadgesUnlocked);
			// RemoveAllListeners clears every handler on these events, not only the ones
			// _AddListeners added.
			ButtonLocked.Button.onClick.RemoveAllListeners();
			ButtonUnlocked.Button.onClick.RemoveAllListeners();
			ScrollViewLocked.onValueChanged.RemoveAllListeners();
			ScrollViewUnlocked.onValueChanged.RemoveAllListeners();
			_IsListeners = false;
		}
		private void _AddBadgesListeners(Badge[] badges)
		{
			if(badges == null)
			{
				return;
			}
			int index = badges.Length;
			// badge is declared inside the loop, so each lambda captures its own cell rather than
			// the last one visited; null slots get no handler.
			while(index-- > 0)
			{
				Badge badge = badges[index];
				if(badge != null)
				{
					badge.Button.onClick.AddListener(() =>
					{
						_OnClickDetails(badge);
					});
				}
			}
		}
		private void _RemoveBadgesListeners(Badge[] badges)
		{
			if(badges == null)
			{
				return;
			}
			int index = badges.Length;
			while(index-- > 0)
			{
				Badge badge = badges[index];
				if(badge != null)
				{
					badge.Button.onClick.RemoveAllListeners();
				}
			}
		}
		/// <summary>
		/// badge.Data must be a BadgeData, since the as-cast gives null otherwise and reading Id
		/// then throws.
		/// </summary>
		private void _OnClickDetails(Badge badge)
		{
			ServiceLocator.Instance.GoogleAnalytics.SendGoogleAnalytics("/badges/:"+ (badge.Data as BadgeData).Id);
			
			// Listeners are removed before dispatching so further taps cannot send a second
			// details request; they return only when Refresh runs again.
			_RemoveListeners();
			dispatcher.Dispatch(SignalEnum.GET_BADGE_DETAILS, badge.Data);
		}
		/// <summary>
		/// Starts from the unlocked grid's content, pool and data and swaps all four for the locked
		/// one; _DataView and the chosen array must be non-null because datas.Length is read.
		/// </summary>
		private void _OnScroll(bool isLocked, bool force = false)
		{
			RectTransform scrollContent = ScrollContentUnlocked;
			GridLayoutGroup container = ContainerBadgesUnlocked;
			Badge[] pool = _PoolBadgesUnlocked;
			BadgeData[] datas = _DataView.BadgesUnlocked;
			if(isLocked)
			{
				scrollContent = ScrollContentLocked;
				container = ContainerBadgesLocked;
				pool = _PoolBadgesLocked;
				datas = _DataView.BadgesLocked;
			}
			// Skips the refill when the content has not moved, unless force is set.
			if(!force && _LastScrollAnchoredPosition3D.Equals(scrollContent.anchoredPosition3D))
			{
				return;
			}
			_LastScrollAnchoredPosition3D = scrollContent.anchoredPosition3D;
			// Positions less than 90 would give a negative offset, so they are clamped to 0 and
			// show row 0.
			float offset = _LastScrollAnchoredPosition3D.y - 90f;
			if(offset < 0f)
			{
				offset = 0f;
			}

			// Rows are treated as 250 units tall below a 90-unit top offset. Example: y = 600
			// gives offset 510, line 2, top padding 590, and the first shown item is data index 4.
			int line = (int)(offset / 250f);
			container.enabled = false; // disable le container
			// The padding pushes the first pooled cell down to the visible row's place, so the 12
			// cells always sit around the viewport.
			container.padding.top = 90 + 250 * line;
			int length = datas.Length;
			int iLeft = 2 * line; // permet de démarrer à l'index de la ligne visible
			int index;
			// Cell i shows data index 2 * line + i; cells past the end of the data get null.
			// Layout stays off while padding and cells change and comes back on after, so the grid
			// is laid out with the new padding.
			int i = pool.Length;
			while(i-- > 0)
			{
				index = iLeft + i;
				pool[i].Refresh(index < length ? datas[index] : null);
			}
			container.enabled = true; // ré-active le container
		}
		private void _UpdateScrollSize(int length, GridLayoutGroup layout, RectTransform scrollContent)
		{
			int lastIndex = length - 1;
			// This is the row count, i.e. length/2 rounded up. Example: 5 badges give lastIndex 4,
			// so 3 rows. With 0 badges, -0.5 truncates to 0, so one row is still counted.
			int line = (int)(lastIndex / 2.0f) + 1;
			// Height is top padding plus rows times (cell height + row spacing) plus the footer
			// height. Example: padding 90, cell 164, spacing 0 and footer 0 give 3 rows = 582,
			// which is then raised to 745.
			Vector2 size = new Vector2(0f, layout.padding.top + (layout.cellSize.y + layout.spacing.y) * line + Stage.FOOTER_HEIGHT);
			if(size.y < 745)
			{
				size.y = 745;
			}
			scrollContent.sizeDelta = size;
			// Resets the content to the top.
			scrollContent.anchoredPosition3D = Vector3.zero;
		}
		private Badge[] _CreatePool(int length, GridLayoutGroup container, Badge prefab)
		{
			Badge[] pool = new Badge[length];
			Badge badge;
			int i = 0;
			// length counts down while i counts up, so pool[0] is the first child added under the
			// grid, matching the grid's layout order.
			while(length-- > 0)
			{
				badge = Instantiate<Badge>(prefab);
				// Every cell gets the same sprite array from the view.
				badge.Sprites = SpritesBadges;
				RectTransform rectTransform = badge.GetComponent<RectTransform>();
				// After parenting, scale, rotation and position are reset so the cell takes only
				// the grid's placement.
				rectTransform.SetParent(container.transform);
				rectTransform.localScale = Vector3.one;
				rectTransform.localRotation = Quaternion.Euler(Vector3.zero);
				rectTransform.anchoredPosition3D = Vector3.zero;
				pool[i] = badge;
				i++;
			}
			return pool;
		}
	}
}
