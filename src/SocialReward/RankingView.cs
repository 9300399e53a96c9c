/*
 * Shows two leaderboards, one for Facebook friends and one for all players, each in its own scroll
 * view, and turns clicks into signals sent through the dispatcher. Register localizes labels,
 * sizes the grid cells and builds a fixed pool of 15 rank rows per list. Each Refresh with a
 * RankingViewData redraws the header rows, sizes the scroll content and re-attaches listeners.
 * Most click handlers remove every listener before dispatching, so further clicks are ignored
 * until a later Refresh, or some paths of OnLoginFacebook, add them back. While scrolling,
 * _OnScroll reuses the pooled rows by shifting the grid's top padding and giving each row the user
 * at the matching index.
 */
using UnityEngine;
using System;
using strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using Facebook.Unity;
using Branono;

namespace SocialReward {
	public partial class RankingView : BasicView {
		/// <summary>
		/// Signals sent through dispatcher: LOGIN from the Facebook login button, GET_RANKING with
		/// a RankData request, and CLICK_PLAY from either play button.
		/// </summary>
		public enum SignalEnum : int {
			LOGIN = 0,
			GET_RANKING,
			CLICK_PLAY,
		};
		
		// Const ==============================================================================================
		public const string PREFAB_NAME  = "PFRanking";
		public const int DIRECTION_INDEX = 40;
		public const bool AUTO_CREATE    = true;
		
		/// <summary>
		/// Height of one row; it sets the grid cell height, the row-index math in _OnScroll, the
		/// height added for the player's own row, and the tab label width cap in Register.
		/// </summary>
		private const float sizeCell     = 70;

		// Parameters ================================================================================================-
		public Rank PrefabRank;
		
		// Component =================================================================================================
		public TextButton ButtonFacebook;
		public TextButton ButtonGlobal;
		
		public ScrollRect ScrollViewFacebook;
		public ScrollRect ScrollViewGlobal;
		
		public RectTransform ScrollContentFacebook;
		public RectTransform ScrollContentGlobal;
		
		public GridLayoutGroup ContainerFacebook;
		public GridLayoutGroup ContainerGlobal;
		
		public TextButton ButtonRankFacebook;
		public TextButton ButtonRankGlobal;
		
		public GameObject InformationFacebook;
		public GameObject InformationGlobal;
		public TextButton ButtonLoginFacebook;
		public TextButton ButtonPlayFacebook;
		public TextButton ButtonPlayGlobal;
		public Text TextInformationFacebook;
		public Text TextInformationGlobal;
			
		public Rank RankFirstFacebook;
		public Rank RankFirstGlobal;
		
		public Rank RankMeFacebook;
		public Rank RankMeGlobal;
		
		public TextButton ButtonMoreFacebook;
		public TextButton ButtonMoreGlobal;
		
		// Attributes ================================================================================================
		private RankingViewData _DataView;
		
		/// <summary>
		/// Fixed sets of 15 row instances, created once in Register; _OnScroll refills them instead
		/// of creating one row per user.
		/// </summary>
		private Rank[] _PoolGlobal;
		private Rank[] _PoolFacebook;
		
		/// <summary>
		/// Last content position handled by _OnScroll, shared by both lists; it lets scroll events
		/// with no movement be skipped.
		/// </summary>
		private Vector3 _LastScrollAnchoredPosition3D;
		
		/// <summary>
		/// True when the friends tab is selected; it starts false, so the global list is the first
		/// one drawn.
		/// </summary>
		private bool _IsFriends;
		/// <summary>
		/// Guards against adding the same handlers twice, since Refresh, OnLoginFacebook and
		/// several filter paths all call _AddListeners.
		/// </summary>
		private bool _IsListeners = false;

		/// <summary>
		/// Period sent with every ranking request; _OnClickFilter resets it to ALL whenever the tab
		/// changes.
		/// </summary>
		private RankPeriod _Period = RankPeriod.ALL;
		
		
		//============================================================================================================
		// Methods
		//============================================================================================================
		public RankingView () {}
		
		/// <summary>
		/// Sends analytics page views, localizes texts, styles the global tab as selected with the
		/// friends tab background transparent, and builds both row pools. No click handlers are
		/// attached here; the first Refresh adds them.
		/// </summary>
		public override void Register () {
			// On envoie un Google Analytics
			ServiceLocator.Instance.GoogleAnalytics.SendGoogleAnalytics(GoogleAnalyticsConst.TITLESCREENRANKING);
			
			ServiceLocator.Instance.GoogleAnalytics.SendGoogleTagManager(
				GoogleTagManager.BRAND, 
				GoogleTagManager.VIRTUALPAGEURL_GENERALRANKING,
				GoogleTagManager.EVENT,
				GoogleTagManager.SITETYPELEVEL1 + "/" + GoogleTagManager.SITETYPELEVEL2 + "/" + GoogleTagManager.SITEFAMILY + "/" + GoogleTagManager.SITETARGET + "/" + GoogleTagManager.SITEOWNER + "/"  + "mobile" + GoogleTagManager.VIRTUALPAGEURL_GENERALRANKING, 
				GoogleTagManager.SITETYPELEVEL1,
				GoogleTagManager.SITETYPELEVEL2, 
				GoogleTagManager.SITEOWNER, 
				GoogleTagManager.SITETARGET, 
				GoogleTagManager.SITEFAMILY, 
				string.Empty);

			
			ButtonGlobal.Label.text = ServiceLocator.Instance.Localization.Get("BUTTON_GENERAL_RANKING");
			ButtonFacebook.Label.text = ServiceLocator.Instance.Localization.Get("BUTTON_FRIENDS_RANKING");
			ButtonFacebook.Fond.color = new Color(1, 1, 1, 0);
			ButtonGlobal.Fond.color = Config.Instance.Color;
			ButtonGlobal.Label.color = Config.Instance.Color;
			ButtonGlobal.Picto.color = Config.Instance.Color;
			
			// Caps each tab label's width at half of the stage width minus one row, then places
			// the tab icon 10 units left of the label's left edge. Example: with Stage.WIDTH 640,
			// size is (640 - 70) * 0.5 = 285, and a label preferring 200 puts its icon at x =
			// -110.
			float size = (Stage.WIDTH - sizeCell) * 0.5f;
			float width = ButtonGlobal.Label.preferredWidth > size ? size : ButtonGlobal.Label.preferredWidth;
			ButtonGlobal.Picto.rectTransform.anchoredPosition3D = new Vector3(-width * 0.5f - 10, 0, 0);
			width = ButtonFacebook.Label.preferredWidth > size ? size : ButtonFacebook.Label.preferredWidth;
			ButtonFacebook.Picto.rectTransform.anchoredPosition3D = new Vector3(-width * 0.5f - 10, 0, 0);
			
			
			ButtonRankFacebook.Label.text = ServiceLocator.Instance.Localization.Get("RANKING_CLIMBED_TO_THE_TOP");
			ButtonRankGlobal.Label.text = ServiceLocator.Instance.Localization.Get("RANKING_CLIMBED_TO_THE_TOP");
			
			// Avatars are loaded at 78x78 only when the stored social type is "facebook", using
			// the stored social id.
			if (LocalSecurity.GetString("social_type") == "facebook") {
				ButtonRankFacebook.Picto.transform.FindChild("ImageAvatar").GetComponent<LoaderImage>().LoadFacebook(LocalSecurity.GetString("social_id"), 78, 78);
				
				ButtonRankGlobal.Picto.transform.FindChild("ImageAvatar").GetComponent<LoaderImage>().LoadFacebook(LocalSecurity.GetString("social_id"), 78, 78);
			}
			
			TextInformationFacebook.text = ServiceLocator.Instance.Localization.Get("RANKING_CHALLENGE_YOUR_FACEBOOK_FRIENDS");
			TextInformationGlobal.text = ServiceLocator.Instance.Localization.Get("RANKING_CHALLENGE_OTHER_PLAYERS");
			ButtonLoginFacebook.Label.text = ServiceLocator.Instance.Localization.Get("BUTTON_LOGIN_FACEBOOK");
			ButtonPlayFacebook.Label.text = ServiceLocator.Instance.Localization.Get("BUTTON_PLAY").ToUpper();
			ButtonPlayGlobal.Label.text = ServiceLocator.Instance.Localization.Get("BUTTON_PLAY").ToUpper();
			
			// Rows span the stage width minus 20 and are sizeCell tall; _CreatePool reads this
			// size, so it must be set first.
			ContainerFacebook.cellSize = new Vector2(Stage.WIDTH - 20f, sizeCell);
			ContainerGlobal.cellSize = new Vector2(Stage.WIDTH - 20f, sizeCell);
			
			_PoolFacebook = _CreatePool(15, ContainerFacebook, PrefabRank);
			_PoolGlobal = _CreatePool(15, ContainerGlobal, PrefabRank);
			
			
			ScrollViewFacebook.enabled = false;
			ScrollViewGlobal.enabled = false;

			
			base.Register();
		}
		
		
		public override void Remove () {
			_RemoveListeners();
			base.Remove();
		}
		
		
		/// <summary>
		/// Any data that is not a RankingViewData becomes null here, and the following steps read
		/// its members, so callers must pass one. first is true only on the first call, because
		/// _DataView starts null, and it is handed to _ShowRanks. Listeners are re-added last,
		/// since most click handlers removed them before dispatching.
		/// </summary>
		public override void Refresh (object data, bool cache = false) {
			base.Refresh(data, cache);
			
			bool first = _DataView == null;

			_DataView = data as RankingViewData;
			
			ScrollViewFacebook.gameObject.SetActive(true);
			ScrollViewGlobal.gameObject.SetActive(true);
			
			_RefreshRanks(_IsFriends);
			_ShowRanks(_IsFriends, first);
			
			_AddListeners();
		}
		
		
		/// <summary>
		/// Updates the login and play buttons from the current Facebook state. When logged in with
		/// player data it requests the ranking again for the current period and tab and leaves the
		/// listeners as they are. When logged in without player data it shows the friends play
		/// button. Otherwise it re-adds listeners.
		/// </summary>
		public void OnLoginFacebook () {
			bool isLogged = FB.IsInitialized && FB.IsLoggedIn;
			
			ButtonLoginFacebook.gameObject.SetActive(!isLogged);
			ButtonPlayFacebook.gameObject.SetActive(false);
			
			if (isLogged) {
				if (LocalSecurity.GetString("social_type") == "facebook") {
					ButtonRankFacebook.Picto.transform.FindChild("ImageAvatar").GetComponent<LoaderImage>().LoadFacebook(LocalSecurity.GetString("social_id"), 78, 78);
					
					ButtonRankGlobal.Picto.transform.FindChild("ImageAvatar").GetComponent<LoaderImage>().LoadFacebook(LocalSecurity.GetString("social_id"), 78, 78);
				}
				
				if (_DataView.Me != null) {
					dispatcher.Dispatch(SignalEnum.GET_RANKING, RankData.Create(_Period, _IsFriends));
				}
				else {
					ButtonPlayFacebook.gameObject.SetActive(true);
					
					_AddListeners();
				}
			}
			else
				_AddListeners();
		}
		
		
		//============================================================================================================
		// Click
		//============================================================================================================
		private void _AddListeners () {
			// Makes repeated calls harmless while handlers are attached.
			if (_IsListeners)
                return;
			
			// Button
			ButtonFacebook.Button.onClick.AddListener(delegate() { _OnClickFilter(true); });
			ButtonGlobal.Button.onClick.AddListener(delegate() { _OnClickFilter(false); });
			
			ButtonRankFacebook.Button.onClick.AddListener(delegate() { _OnClickRank(true); });
			ButtonRankGlobal.Button.onClick.AddListener(delegate() { _OnClickRank(false); });
			
			ButtonLoginFacebook.Button.onClick.AddListener(delegate() { _OnClickLogin(); });
			ButtonPlayFacebook.Button.onClick.AddListener(delegate() { _OnClickPlay(true); });
			ButtonPlayGlobal.Button.onClick.AddListener(delegate() { _OnClickPlay(false); });
			
			ButtonMoreFacebook.Button.onClick.AddListener(delegate() { _OnClickMore(true); });
			ButtonMoreGlobal.Button.onClick.AddListener(delegate() { _OnClickMore(false); });
			
			// ScrollView
			ScrollViewFacebook.onValueChanged.AddListener(delegate(Vector2 v2) { _OnScroll(true); });
			ScrollViewGlobal.onValueChanged.AddListener(delegate(Vector2 v2) { _OnScroll(false); });
			
			_IsListeners = true;
		}
		
		
		/// <summary>
		/// RemoveAllListeners clears every handler on these events, not only the ones added by
		/// _AddListeners.
		/// </summary>
		private void _RemoveListeners () {
			if (!_IsListeners)
				return ;
			
			ButtonFacebook.Button.onClick.RemoveAllListeners();
			ButtonGlobal.Button.onClick.RemoveAllListeners();
			
			ButtonRankFacebook.Button.onClick.RemoveAllListeners();
			ButtonRankGlobal.Button.onClick.RemoveAllListeners();
			
			ButtonLoginFacebook.Button.onClick.RemoveAllListeners();
			ButtonPlayFacebook.Button.onClick.RemoveAllListeners();
			ButtonPlayGlobal.Button.onClick.RemoveAllListeners();
			
			ButtonMoreFacebook.Button.onClick.RemoveAllListeners();
			ButtonMoreGlobal.Button.onClick.RemoveAllListeners();
			
			ScrollViewFacebook.onValueChanged.RemoveAllListeners();
			ScrollViewGlobal.onValueChanged.RemoveAllListeners();
			
			_IsListeners = false;
		}
		
		
		/// <summary>
		/// Switches tabs; clicking the tab already selected does nothing. Listeners are cleared and
		/// the period is reset to ALL. Selecting global always requests the global ranking.
		/// Selecting friends requests it only when there is player data and Facebook is logged in.
		/// Each tab sends its own analytics page view.
		/// </summary>
		private void _OnClickFilter (bool isFriends) {
			// Si non change rien
			if (_IsFriends.Equals(isFriends))
				return;
			
			// On enleve tout
			_RemoveListeners();
			
			// On remet le filtre par defaut
			_Period = RankPeriod.ALL;
			
			// On affiche les bons Ranking en fond du tableau
			_IsFriends = isFriends;
			
			if (isFriends) {
				// Without player data or a Facebook login, the view refreshes locally with the
				// current player and no users. This shows the login or play prompts and, through
				// Refresh, re-attaches the listeners.
				if (_DataView.Me == null || !FB.IsLoggedIn) {
					Refresh(RankingViewData.Create(_DataView.Me, null, 0, 0, 0));
				}
				else {
					dispatcher.Dispatch(SignalEnum.GET_RANKING, RankData.Create(_Period, _IsFriends));
				}
				
				ServiceLocator.Instance.GoogleAnalytics.SendGoogleTagManager(
					GoogleTagManager.BRAND, 
					GoogleTagManager.VIRTUALPAGEURL_FRIENDSRANKING,
					GoogleTagManager.EVENT,
					GoogleTagManager.SITETYPELEVEL1 + "/" + GoogleTagManager.SITETYPELEVEL2 + "/" + GoogleTagManager.SITEFAMILY + "/" + GoogleTagManager.SITETARGET + "/" + GoogleTagManager.SITEOWNER + "/"  + "mobile" + GoogleTagManager.VIRTUALPAGEURL_FRIENDSRANKING, 
					GoogleTagManager.SITETYPELEVEL1,
					GoogleTagManager.SITETYPELEVEL2, 
					GoogleTagManager.SITEOWNER, 
					GoogleTagManager.SITETARGET, 
					GoogleTagManager.SITEFAMILY, 
					string.Empty);
			}
			else {
				ServiceLocator.Instance.GoogleAnalytics.SendGoogleTagManager(
					GoogleTagManager.BRAND, 
					GoogleTagManager.VIRTUALPAGEURL_GENERALRANKING,
					GoogleTagManager.EVENT,
					GoogleTagManager.SITETYPELEVEL1 + "/" + GoogleTagManager.SITETYPELEVEL2 + "/" + GoogleTagManager.SITEFAMILY + "/" + GoogleTagManager.SITETARGET + "/" + GoogleTagManager.SITEOWNER + "/"  + "mobile" + GoogleTagManager.VIRTUALPAGEURL_GENERALRANKING, 
					GoogleTagManager.SITETYPELEVEL1,
					GoogleTagManager.SITETYPELEVEL2, 
					GoogleTagManager.SITEOWNER, 
					GoogleTagManager.SITETARGET, 
					GoogleTagManager.SITEFAMILY, 
					string.Empty);


                dispatcher.Dispatch(SignalEnum.GET_RANKING, RankData.Create(_Period, _IsFriends));
			}
		}
		
		
		private void _OnClickRank (bool isFriends) {
		}
		
		
		/// <summary>
		/// Listeners stay off after the LOGIN signal is sent.
		/// </summary>
		private void _OnClickLogin () {
			_RemoveListeners();
			
			dispatcher.Dispatch(SignalEnum.LOGIN);
		}
		
		
		private void _OnClickPlay (bool isFriends) {
			_RemoveListeners();
			
			dispatcher.Dispatch(SignalEnum.CLICK_PLAY);
		}
		
		
		/// <summary>
		/// Requests the page after the current one, using the tab of the clicked button. Example:
		/// on page 2 the offset is 3 * RankData.LIMIT.
		/// </summary>
		private void _OnClickMore (bool isFriends) {
			_RemoveListeners();
			
			int offset = (_DataView.Page + 1) * RankData.LIMIT;
			
			dispatcher.Dispatch(SignalEnum.GET_RANKING, RankData.Create(_Period, isFriends, RankData.LIMIT, offset));
		}
		
		
		//============================================================================================================
		// Scroll
		//============================================================================================================
		private void _OnScroll (bool isFriends, bool force = false) {
			RectTransform scrollContent = ScrollContentGlobal;
			GridLayoutGroup container = ContainerGlobal;
			Rank[] pool = _PoolGlobal;
			UserData[] all = _DataView.Users;
			
			if (isFriends) {
				scrollContent = ScrollContentFacebook;
				container = ContainerFacebook;
				pool = _PoolFacebook;
			}
			
			if (!force && _LastScrollAnchoredPosition3D.Equals(scrollContent.anchoredPosition3D))
				return;
			
			_LastScrollAnchoredPosition3D = scrollContent.anchoredPosition3D;
			
			// 120 is the height of the top area, the same value added in _RefreshRanks; offsets
			// inside it clamp to row 0. Example: y 330 gives position 210, beginIndex 3 and top
			// padding 210.
			float position = _LastScrollAnchoredPosition3D.y - 120;
			
			if (position < 0)
				position = 0;
			
			int beginIndex = (int)(position / sizeCell);
			
			container.enabled = false;
			
			container.padding.top = (int)(sizeCell * beginIndex);
			
			int length = all == null ? 0 : all.Length;
			// Skips Users[0], which the separate first-place row shows. With beginIndex 3, slot 0
			// shows Users[4] and slot 14 shows Users[18].
			int index = beginIndex + 1;
			int j = pool.Length;
            
			// Counts j down from pool.Length - 1 to 0, so every pooled row is refreshed.
			while (j-- > 0) {
				int i = index + j;
				
				pool[j].Refresh(i < length ? all[i] : null);
			}
			
			container.enabled = true;
		}
		
		
		//============================================================================================================
		// Display
		//============================================================================================================
		private void _RefreshRanks (bool isFriends) {
			// showMe is true only when at least two users are loaded and the player's rank is
			// beyond the loaded count, so the player is not already in the list. The more button
			// shows while Page is below PageLength - 1. Example: PageLength 3 shows it on page 1
			// and hides it on page 2.
			int rankLength = _DataView.Users != null ? _DataView.Users.Length : 0;
			int meScore = _DataView.Me != null ? _DataView.Me.Points : 0;
			bool showMe = rankLength > 1 && _DataView.Me != null && _DataView.Me.Rank > rankLength;
			bool showFriendsMore = _DataView.Page < (_DataView.PageLength - 1) && !(_DataView.Page == 0 && _DataView.Page == 1);
			
			GridLayoutGroup container = ContainerGlobal;
			RectTransform scrollContent = ScrollContentGlobal;
			TextButton buttonRank = ButtonRankGlobal;
			GameObject information = InformationGlobal;
			TextButton buttonPlay = ButtonPlayGlobal;
			Rank rankFirst = RankFirstGlobal;
			Rank rankMe = RankMeGlobal;
			TextButton buttonMore = ButtonMoreGlobal;
			// Configured color with alpha 0, used to fade out the background of the unselected
			// tab.
			Color colorInactive = Config.Instance.Color;
			
			colorInactive.a = 0;
			
			if (isFriends) {
				container = ContainerFacebook;
				scrollContent = ScrollContentFacebook;
				buttonRank = ButtonRankFacebook;
				information = InformationFacebook;
				buttonPlay = ButtonPlayFacebook;
				rankFirst = RankFirstFacebook;
				rankMe = RankMeFacebook;
				buttonMore = ButtonMoreFacebook;
				
				// The login button shows when Facebook is not logged in, and the play button shows
				// when logged in without player data. The top button and the information panel
				// show whenever either of those is visible. The tab colors tween over 0.5 seconds:
				// the selected tab takes the configured color, and the other turns white with a
				// transparent background.
				bool isLogged = FB.IsInitialized && FB.IsLoggedIn;
				
				ButtonLoginFacebook.gameObject.SetActive(!isLogged);
				buttonPlay.gameObject.SetActive(_DataView.Me == null && isLogged);
				buttonRank.gameObject.SetActive(ButtonLoginFacebook.gameObject.activeSelf || buttonPlay.gameObject.activeSelf);
				information.gameObject.SetActive(ButtonLoginFacebook.gameObject.activeSelf || buttonPlay.gameObject.activeSelf);
				
				
				ButtonGlobal.Fond.DOColor(colorInactive, 0.5f);
					ButtonGlobal.Picto.DOColor(new Color(1, 1, 1, 1), 0.5f);
					ButtonGlobal.Label.DOColor(new Color(1, 1, 1, 1), 0.5f);
					
					ButtonFacebook.Fond.DOColor(Config.Instance.Color, 0.5f);
					ButtonFacebook.Picto.DOColor(Config.Instance.Color, 0.5f);
					ButtonFacebook.Label.DOColor(Config.Instance.Color, 0.5f);
			}
			else {
				// On the global tab, the prompts show only when there is no player data.
				buttonRank.gameObject.SetActive(_DataView.Me == null);
				
				information.gameObject.SetActive(_DataView.Me == null);
					buttonPlay.gameObject.SetActive(_DataView.Me == null);
					
					ButtonFacebook.Fond.DOColor(colorInactive, 0.5f);
					ButtonFacebook.Picto.DOColor(new Color(1, 1, 1, 1), 0.5f);
					ButtonFacebook.Label.DOColor(new Color(1, 1, 1, 1), 0.5f);
					
					ButtonGlobal.Fond.DOColor(Config.Instance.Color, 0.5f);
					ButtonGlobal.Picto.DOColor(Config.Instance.Color, 0.5f);
					ButtonGlobal.Label.DOColor(Config.Instance.Color, 0.5f);
				}
			
			// The first-place row gets Users[0], or null when the list is empty.
			rankFirst.Refresh(rankLength > 0 ? _DataView.Users[0] : null);
			if (showMe)
				rankMe.Refresh(_DataView.Me);
			
			rankMe.gameObject.SetActive(showMe);
			buttonMore.gameObject.SetActive(showFriendsMore);
			
			// Content height is 120 for the top area plus one cell and its spacing for each user
			// after the first. Example: 11 users with cell height 70 and spacing 0 gives 120 + 700
			// = 820. The player's row is placed just below that and adds sizeCell. The more button
			// goes 50 below that and adds 150. The footer height is then added.
			int lineLength = rankLength > 0 ? rankLength - 1 : 0;
			Vector2 anchoredSize = new Vector2(0, 120 + (container.cellSize.y + container.spacing.y) * lineLength);
			Vector3 anchoredPosition = Vector3.zero;
			
			if (showMe) {
				anchoredPosition.y = -anchoredSize.y;
				rankMe.GetComponent<RectTransform>().anchoredPosition3D = anchoredPosition;
				
				anchoredSize.y += sizeCell;
			}
			
			if (showFriendsMore) {
				anchoredPosition.y = -anchoredSize.y - 50;
				buttonMore.GetComponent<RectTransform>().anchoredPosition3D = anchoredPosition;
				
				anchoredSize.y += 150;
			}
			
			anchoredSize.y += Stage.FOOTER_HEIGHT;
			
			// Content is never shorter than Stage.HEIGHT - 218 - Stage.FOOTER_HEIGHT.
			if (anchoredSize.y < Stage.HEIGHT - 218 - Stage.FOOTER_HEIGHT)
				anchoredSize.y = Stage.HEIGHT - 218 - Stage.FOOTER_HEIGHT;
                
			scrollContent.sizeDelta = anchoredSize;
		}
		
		//============================================================================================================
		// Create Element
		//============================================================================================================
		private Rank[] _CreatePool (int length, GridLayoutGroup layout, Rank prefab) {
			Rank[] pool = new Rank[length];
			Rank rank;
            int i = 0;
			
			// length counts down to end the loop while i counts up and ends equal to the number of
			// rows created.
			while (length-- > 0) {
				rank = GameObject.Instantiate(prefab);
				RectTransform rectTransform = rank.GetComponent<RectTransform>();
				 
				rectTransform.SetParent(layout.transform);
				rectTransform.localScale = Vector3.one;
				rectTransform.localRotation = Quaternion.Euler(Vector3.zero);
				rectTransform.anchoredPosition3D = Vector3.zero;
	            rectTransform.gameObject.SetActive(false);
				
				pool[i] = rank;
                i++;
			}
			
			Vector2 anchoredSize = Vector2.zero;
            
			anchoredSize.y = (layout.cellSize.y + layout.spacing.y) * i - layout.spacing.y;

			if (anchoredSize.y < 0)
				anchoredSize.y = 0;
			
            layout.GetComponent<RectTransform>().sizeDelta = anchoredSize;
			
			return pool;
		}
	}
}
