/*
 * Bottom bar with four buttons, one each for the ranking, profile, badges and map views. Register
 * builds them once; OnViewBuilt, called with the view just built, marks the matching button as
 * current and attaches click handlers to the other three, and does nothing for any other view. A
 * click unhooks all buttons, shows a loader on the clicked one and dispatches BUILD_VIEW with its
 * BuildViewEvent; handlers come back only when the next matching view is built.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using strange.extensions.dispatcher.eventdispatcher.api;
using Branono;

namespace SocialReward
{
	public class FooterView : BasicView
	{
		public enum SignalEnum
		{
			BUILD_VIEW
		}

		public const string PREFAB_NAME = "PFFooter";
		public const int DIRECTION_INDEX = -1;
		public const bool AUTO_CREATE = true;

		public TextButton PrefabButton;
		public RectTransform ContainerH;

		private FooterViewData _DataFooter;
		private BuildViewEvent[] _ButtonsData;
		private TextButton[] _Buttons;
		/// <summary>
		/// The button of the current view, or the one whose view is loading.
		/// </summary>
		private TextButton _Button;
		private bool _CanAutoScroll;
		private float _TimeAutoScroll;
		/// <summary>
		/// _AddListeners only sets this flag; the click handlers themselves are attached in
		/// OnViewBuilt's loop.
		/// </summary>
		private bool _IsListeners;

		public override void Register()
		{
			_ButtonsData = new BuildViewEvent[4];
			_ButtonsData[3] = BuildViewEvent.MAP;
			_ButtonsData[2] = BuildViewEvent.BADGES;
			_ButtonsData[1] = BuildViewEvent.PROFIL;
			_ButtonsData[0] = BuildViewEvent.RANKING;
			int length = _ButtonsData.Length;
			_Buttons = new TextButton[length];
			// Buttons are created from index 3 down to 0, so the container's children end up
			// ordered MAP, BADGES, PROFIL, RANKING.
			while(length-- > 0)
			{
				TextButton button = Instantiate<TextButton>(PrefabButton);
				button.Label.text = _GetTextFromData(_ButtonsData[length]);
				button.Picto.sprite = _GetSpriteFromData(_ButtonsData[length]);
				button.Picto.SetNativeSize();
				// Data holds the BuildViewEvent that a click dispatches and that OnViewBuilt
				// matches against the prefab name.
				button.Data = _ButtonsData[length];
				
				ColorUtils.UpdateColor(button.Label, "FFFFFF");
				ColorUtils.UpdateColor(button.Picto, "FFFFFF");
				ColorUtils.UpdateColor(button.Fond, "000000", .5f);
				
				RectTransform rectTransform = button.GetComponent<RectTransform>();
				rectTransform.SetParent(ContainerH);
				rectTransform.localScale = Vector3.one;
				rectTransform.localRotation = Quaternion.Euler(Vector3.zero);
				rectTransform.anchoredPosition3D = Vector3.zero;

				_Buttons[length] = button;
			}
			base.Register();
		}
		public override void Remove()
		{
			_RemoveListeners();
			_Buttons = null;
			_Button = null;
			base.Remove();
		}
		public override void Refresh(object data, bool cache = false)
		{
			base.Refresh(data, cache);
			_DataFooter = data as FooterViewData;
		}
		public void OnViewBuilt(IEvent evt)
		{
			// evt.data must be a BasicView; otherwise view is null and reading PrefabName throws.
			IBasicView view = evt.data as BasicView;
			string viewName = view.PrefabName;
			if(viewName == "PFRanking" || viewName == BadgesView.PREFAB_NAME || viewName == "PFProfil" || viewName == "PFMap")
			{
				// Handlers are cleared first so building a view a second time does not stack them
				// on the buttons.
				_RemoveListeners();
				int length = _Buttons.Length;

				while(length-- > 0)
				{
					_Buttons[length].StopLoader();
					// The matching button shows its label in the config colour with the icon
					// hidden and gets no handler, so the current view's button cannot be tapped
					// again; the others show a white icon and get a handler capturing their own
					// button.
					if(_EqualsAtViewName((BuildViewEvent)_Buttons[length].Data, viewName))
					{
						_Buttons[length].Label.gameObject.SetActive(true);
						_Buttons[length].Picto.gameObject.SetActive(false);
						ColorUtils.UpdateColor(_Buttons[length].Label, Config.Instance.ColorHEX);
						ColorUtils.UpdateColor(_Buttons[length].Picto, Config.Instance.ColorHEX);
						_Button = _Buttons[length];
					}
					else
					{
						_Buttons[length].Label.gameObject.SetActive(false);
						_Buttons[length].Picto.gameObject.SetActive(true);
						ColorUtils.UpdateColor(_Buttons[length].Label, "FFFFFF");
						ColorUtils.UpdateColor(_Buttons[length].Picto, "FFFFFF");
						TextButton button = _Buttons[length];
						_Buttons[length].Button.onClick.AddListener(() =>
						{
							_OnClickButton(button);
						});
					}
				}
				_AddListeners();
			}
		}
		/// <summary>
		/// Old handlers go first so no second tap can dispatch before the next view is built.
		/// </summary>
		private void _OnClickButton(TextButton button)
		{
			_RemoveListeners();

			// The previous current button goes back to its white icon state and its loader stops.
			if(_Button != null)
			{
				_Button.Label.gameObject.SetActive(false);
				_Button.Picto.gameObject.SetActive(true);
				ColorUtils.UpdateColor(_Button.Label, "FFFFFF");
				ColorUtils.UpdateColor(_Button.Picto, "FFFFFF");
				_Button.StopLoader();
			}
			
			_Button = button;
			// The clicked button hides both label and icon while its loader runs.
			_Button.Label.gameObject.SetActive(false);
			_Button.Picto.gameObject.SetActive(false);
			ColorUtils.UpdateColor(_Button.Label, Config.Instance.ColorHEX);
			ColorUtils.UpdateColor(_Button.Picto, Config.Instance.ColorHEX);
			_Button.StartLoader();
			dispatcher.Dispatch(SignalEnum.BUILD_VIEW, button.Data);
		}
		private void _AddListeners()
		{
			if(_IsListeners)
			{
				return;
			}
			_IsListeners = true;
		}
		private void _RemoveListeners()
		{
			if(!_IsListeners)
			{
				return;
			}
			if(_Buttons != null)
			{
				int length = _Buttons.Length;
				while(length-- > 0)
				{
					_Buttons[length].Button.onClick.RemoveAllListeners();
				}
			}
			_IsListeners = false;
		}
		private bool _EqualsAtViewName(BuildViewEvent buildViewEvent, string viewName)
		{
			// Maps each event to its prefab name; any other event never matches.
			switch(buildViewEvent)
			{
				case BuildViewEvent.MAP: return viewName == "PFMap";
				case BuildViewEvent.BADGES: return viewName == BadgesView.PREFAB_NAME;
				case BuildViewEvent.PROFIL: return viewName == "PFProfil";
				case BuildViewEvent.RANKING: return viewName == "PFRanking";
			}
			return false;
		}
		private string _GetTextFromData(BuildViewEvent buildViewEvent)
		{
			switch(buildViewEvent)
			{
				case BuildViewEvent.MAP: return ServiceLocator.Instance.Localization.Get("BUTTON_FOOTER_MAP");
				case BuildViewEvent.BADGES: return ServiceLocator.Instance.Localization.Get("BUTTON_FOOTER_BADGES");
				case BuildViewEvent.PROFIL: return ServiceLocator.Instance.Localization.Get("BUTTON_FOOTER_PROFIL");
				case BuildViewEvent.RANKING: return ServiceLocator.Instance.Localization.Get("BUTTON_FOOTER_RANKING");
			}
			// Unmapped events get "?" as their label.
			return "?";
		}
		private Sprite _GetSpriteFromData(BuildViewEvent buildViewEvent)
		{
			switch(buildViewEvent)
			{
				case BuildViewEvent.MAP: return Resources.Load<Sprite>("SpritesWELRATIX/picto-home");
				case BuildViewEvent.BADGES: return Resources.Load<Sprite>("SpritesWELRATIX/pictobadge");
				case BuildViewEvent.PROFIL: return Resources.Load<Sprite>("SpritesWELRATIX/picto-profil");
				case BuildViewEvent.RANKING: return Resources.Load<Sprite>("SpritesWELRATIX/picto-classement");
			}
			// Unmapped events get no icon.
			return null;
		}
	}
}
