/*
 * Runs the profile screen: four editable text fields, three toggles and a rules link. Register
 * fills the localized labels, sets up each input and loads the avatar. Refresh copies the user's
 * stored values into the controls and hooks the listeners once. Edits and toggle clicks are
 * compared with the stored user, and a changed copy is sent with EDIT; the Facebook toggle sends
 * CLICK_LOGIN or CLICK_LOGOUT instead. Listeners are dropped before any of these signals, so input
 * is ignored until the next Refresh adds them again.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace SocialReward
{
	public class ProfilView : BasicView
	{
		public enum SignalEnum
		{
			CLICK_LOGIN,
			CLICK_LOGOUT,
			CLICK_BADGES,
			CLICK_RANKING,
			CLICK_RULE,
			EDIT
		}

		public const string PREFAB_NAME = "PFProfil";
		public const int DIRECTION_INDEX = 20;
		public const bool AUTO_CREATE = true;

		private Vector3 _anchoredPosition3D = new Vector3(0, -2, 0);

		public Text TitleProfil;
		public Text TitleParams;
		public LoaderImage ImageAvatar;
		public Text TextLevelLabel;
		public Text TextLevelValue;
		public GameObject PrefabButtonInput;
		public GameObject PrefabButtonToggle;
		public RectTransform ScrollContent;
		public RectTransform Parameters;

		private ProfilViewData _DataView;
		public InputButton _ButtonInputLastName;
		public InputButton _ButtonInputFirstName;
		public InputButton _ButtonInputPhone;
		public InputButton _ButtonInputEmail;
		public ToggleButton _ButtonToggleLocalNotifications;
		public ToggleButton _ButtonToggleSounds;
		public ToggleButton _ButtonToggleFacebook;
		public TextButton _ButtonRule;
		private bool _IsListeners;

		public ProfilView()
		{
		}

		public override void Register()
		{
			Branono.ServiceLocator.Instance.GoogleAnalytics.SendGoogleAnalytics(GoogleAnalyticsConst.TITLESCREENPROFIL);
			Branono.ServiceLocator.Instance.GoogleAnalytics.SendGoogleTagManager(GoogleTagManager.BRAND, GoogleTagManager.VIRTUALPAGEURL_MYPROFILE, GoogleTagManager.EVENT, GoogleTagManager.SITETYPELEVEL1+"/"+GoogleTagManager.SITETYPELEVEL2+"/"+GoogleTagManager.SITEFAMILY+"/"+GoogleTagManager.SITETARGET+"/"+GoogleTagManager.SITEOWNER+"/mobile"+GoogleTagManager.VIRTUALPAGEURL_MYPROFILE, GoogleTagManager.SITETYPELEVEL1, GoogleTagManager.SITETYPELEVEL2, GoogleTagManager.SITEOWNER, GoogleTagManager.SITETARGET, GoogleTagManager.SITEFAMILY, string.Empty);
			// The avatar comes from the live Facebook session if there is one. Otherwise it comes
			// from the stored social id when the stored social type is facebook; with neither, the
			// image is left unchanged.
			if (FB.IsInitialized && FB.IsLoggedIn)
			{
				ImageAvatar.LoadFacebook(AccessToken.CurrentAccessToken.UserId, 112, 112, true);
			}
			else if (LocalSecurity.GetString("social_type") == "facebook")
			{
				ImageAvatar.LoadFacebook(LocalSecurity.GetString("social_id"), 112, 112, true);
			}

			TitleProfil.text = Branono.ServiceLocator.Instance.Localization.Get("PROFIL_TITLE_PROFIL");
			TextLevelLabel.text = Branono.ServiceLocator.Instance.Localization.Get("PROFIL_MY_POINTS");
			// Shows 0 until Refresh supplies the user's points.
			TextLevelValue.text = "0";

			TitleParams.text = Branono.ServiceLocator.Instance.Localization.Get("PROFIL_TITLE_PARAMETERS");

			// Character limits are 32 for each name, 15 for the phone and 256 for the email.
			_SetButtonInput(_ButtonInputLastName, Branono.ServiceLocator.Instance.Localization.Get("PROFIL_LABEL_LASTNAME"), Branono.ServiceLocator.Instance.Localization.Get("PROFIL_LASTNAME"), InputField.ContentType.Name, 32);
			_SetButtonInput(_ButtonInputFirstName, Branono.ServiceLocator.Instance.Localization.Get("PROFIL_LABEL_FIRSTNAME"), Branono.ServiceLocator.Instance.Localization.Get("PROFIL_FIRSTNAME"), InputField.ContentType.Name, 32);
			_SetButtonInput(_ButtonInputPhone, Branono.ServiceLocator.Instance.Localization.Get("PROFIL_LABEL_PHONE"), Branono.ServiceLocator.Instance.Localization.Get("PROFIL_PHONE"), InputField.ContentType.DecimalNumber, 15);
			_SetButtonInput(_ButtonInputEmail, Branono.ServiceLocator.Instance.Localization.Get("PROFIL_LABEL_EMAIL"), Branono.ServiceLocator.Instance.Localization.Get("PROFIL_EMAIL"), InputField.ContentType.EmailAddress, 256);

			_SetButtonToggle(_ButtonToggleLocalNotifications, Branono.ServiceLocator.Instance.Localization.Get("PROFIL_LOCAL_NOTIFICATIONS"), true, false);
			_SetButtonToggle(_ButtonToggleSounds, Branono.ServiceLocator.Instance.Localization.Get("PROFIL_SOUNDS"), true, false);
			_SetButtonToggle(_ButtonToggleFacebook, Branono.ServiceLocator.Instance.Localization.Get("PROFIL_FACEBOOK"), FB.IsInitialized && FB.IsLoggedIn, false);

			_ButtonRule.Label.text = Branono.ServiceLocator.Instance.Localization.Get("PROFIL_RULE");
			// The picto works as an underline: as wide as the label text, 1 unit high, and placed
			// half the label's height below its anchor.
			_ButtonRule.Picto.rectTransform.sizeDelta = new Vector2(_ButtonRule.Label.preferredWidth, 1);
			_ButtonRule.Picto.rectTransform.anchoredPosition = new Vector2(0, -(_ButtonRule.Label.preferredHeight/2));
			base.Register();
		}

		public override void Remove()
		{
			_RemoveListeners();
			base.Remove();
		}

		public override void Refresh(object data, bool cache = false)
		{
			base.Refresh(data, cache);

			// Reloads the avatar from the stored id on every Refresh, even after Register loaded
			// it from the live session.
			if (LocalSecurity.GetString("social_type") == "facebook")
			{
				ImageAvatar.LoadFacebook(LocalSecurity.GetString("social_id"), 112, 112, true);
			}

			// On met a jour le toggle de facebook.
			if (data == null)
			{
				// /!\ On evite de reupdate inutilement (donc pas de toggle).
				_ButtonToggleFacebook.isOn = FB.IsInitialized && FB.IsLoggedIn;

				// With null data, _DataView and the fields keep their earlier values; only the
				// Facebook toggle is resynced before the listeners are hooked.
				_AddListeners();
				return;
			}
			
			_DataView = data as ProfilViewData;

			TextLevelValue.text = _DataView.User.Points.ToString();

			_ButtonInputLastName.Input.text = string.IsNullOrEmpty(_DataView.User.LastName)?string.Empty:_DataView.User.LastName;
			_ButtonInputFirstName.Input.text = string.IsNullOrEmpty(_DataView.User.FirstName)?string.Empty:_DataView.User.FirstName;
			_ButtonInputPhone.Input.text = string.IsNullOrEmpty(_DataView.User.Phone)?string.Empty:_DataView.User.Phone;
			// A stored email that fails RegexUtilities.IsValidEmail is shown empty, just like a
			// missing one.
			_ButtonInputEmail.Input.text = string.IsNullOrEmpty(_DataView.User.Email) || !RegexUtilities.IsValidEmail(_DataView.User.Email)?string.Empty:_DataView.User.Email;

			_ButtonToggleLocalNotifications.isOn = _DataView.User.LocalNotificationsEnable;
			_ButtonToggleSounds.isOn = _DataView.User.SoundsEnable;
			// Follows the live Facebook session, not any value stored on the user.
			_ButtonToggleFacebook.isOn = FB.IsInitialized && FB.IsLoggedIn;

			_AddListeners();
		}

		/// <summary>
		/// Returns the same button so calls can be chained; Register ignores the result.
		/// </summary>
		private ToggleButton _SetButtonToggle(ToggleButton button, string label, bool isOn, bool isUnknow = false)
		{
			button.Label.text = label;
			button.isUnknow = isUnknow;
			button.isOn = isOn;

			return button;
		}

		private void _SetButtonInput(InputButton button, string title, string label, InputField.ContentType contentType, int characterLimit = 0)
		{
			// Picks the touch keyboard that matches the content type; other content types leave
			// the keyboard type unchanged.
			switch(contentType)
			{
				case InputField.ContentType.Name:
					button.Input.keyboardType = TouchScreenKeyboardType.NamePhonePad;
					break;
				case InputField.ContentType.DecimalNumber:
					button.Input.keyboardType = TouchScreenKeyboardType.NumberPad;
					break;
				case InputField.ContentType.EmailAddress:
					button.Input.keyboardType = TouchScreenKeyboardType.EmailAddress;
					break;
			}
			button.labelInput.text = title+":";
			button.Input.contentType = contentType;
			// A limit of 0 or less keeps the input's existing limit.
			if(characterLimit > 0)
			{
				button.Input.characterLimit = characterLimit;
			}
			button.LabelHodler.text = label;
		}

		private void _AddListeners()
		{
			if (_IsListeners)
			{
				return;
			}

			_ButtonInputLastName.AddListeners();
			_ButtonInputFirstName.AddListeners();
			_ButtonInputPhone.AddListeners();
			_ButtonInputEmail.AddListeners();
			// Each field gets its own lambda passing its own button, so _OnEndEdit can tell the
			// four fields apart.
			_ButtonInputLastName.Input.onEndEdit.AddListener((string value) =>
			{
				_OnEndEdit(_ButtonInputLastName, value);
			});
			_ButtonInputFirstName.Input.onEndEdit.AddListener((string value) =>
			{
				_OnEndEdit(_ButtonInputFirstName, value);
			});
			_ButtonInputPhone.Input.onEndEdit.AddListener((string value) =>
			{
				_OnEndEdit(_ButtonInputPhone, value);
			});
			_ButtonInputEmail.Input.onEndEdit.AddListener((string value) =>
			{
				_OnEndEdit(_ButtonInputEmail, value);
			});
			_ButtonToggleLocalNotifications.Button.onClick.AddListener(() =>
			{
				_OnClickToggle(_ButtonToggleLocalNotifications);
			});
			_ButtonToggleSounds.Button.onClick.AddListener(() =>
			{
				_OnClickToggle(_ButtonToggleSounds);
			});
			_ButtonToggleFacebook.Button.onClick.AddListener(() =>
			{
				_OnClickToggle(_ButtonToggleFacebook);
			});
			_ButtonRule.Button.onClick.AddListener(() =>
			{
				_OnClickRule();
			});

			_IsListeners = true;
		}

		private void _RemoveListeners()
		{
			if (!_IsListeners)
			{
				return;
			}

			_ButtonInputLastName.RemoveAllListeners();
			_ButtonInputFirstName.RemoveAllListeners();
			_ButtonInputPhone.RemoveAllListeners();
			_ButtonInputEmail.RemoveAllListeners();
			_ButtonInputLastName.Input.onEndEdit.RemoveAllListeners();
			_ButtonInputFirstName.Input.onEndEdit.RemoveAllListeners();
			_ButtonInputPhone.Input.onEndEdit.RemoveAllListeners();
			_ButtonInputEmail.Input.onEndEdit.RemoveAllListeners();
			_ButtonToggleLocalNotifications.Button.onClick.RemoveAllListeners();
			_ButtonToggleSounds.Button.onClick.RemoveAllListeners();
			_ButtonToggleFacebook.Button.onClick.RemoveAllListeners();
			_ButtonRule.Button.onClick.RemoveAllListeners();

			_IsListeners = false;
		}

		private void _OnEndEdit(InputButton button, string value)
		{
			// /!\ Les Input se valide un a un.
			if (string.IsNullOrEmpty(value) || button.LabelHodler.text.CompareTo(value) == 0)
			{
				// Empty text, or text equal to the field's LabelHodler text, never saves. Clearing
				// a field therefore cannot erase the stored value.
				return;
			}

			if (button.Equals(_ButtonInputLastName))
			{
				// string.CompareTo gives a positive result against null, so a field with no stored
				// value saves on its first non-empty entry.
				if (value.CompareTo(_DataView.User.LastName) != 0)
				{
					_SaveUser();
				}
			}
			else if (button.Equals(_ButtonInputFirstName))
			{
				if (value.CompareTo(_DataView.User.FirstName) != 0)
				{
					_SaveUser();
				}
			}
			else if (button.Equals(_ButtonInputPhone))
			{
				if (value.CompareTo(_DataView.User.Phone) != 0)
				{
					_SaveUser();
				}
			}
			else if (button.Equals(_ButtonInputEmail))
			{
				if (value.CompareTo(_DataView.User.Email) != 0)
				{
					if (RegexUtilities.IsValidEmail(value))
					{
						_SaveUser();
					}
					else
					{
						// An invalid email is cleared instead of saved, and the stored address
						// stays as it was.
						button.Input.text = string.Empty;
					}
				}
			}
		}

		private void _OnClickRule()
		{
			dispatcher.Dispatch(SignalEnum.CLICK_RULE);
		}

		private void _OnClickToggle(ToggleButton button)
		{
			if (button.Equals(_ButtonToggleLocalNotifications))
			{
				_SaveUser();
			}
			else if(button.Equals(_ButtonToggleSounds))
			{
				_SaveUser();
			}
			else if(button.Equals(_ButtonToggleFacebook))
			{
				// Listeners are removed before the login or logout signal. The choice follows isOn
				// as it reads when this handler runs.
				_RemoveListeners();
				if (button.isOn)
				{
					dispatcher.Dispatch(SignalEnum.CLICK_LOGIN);
				}
				else
				{
					dispatcher.Dispatch(SignalEnum.CLICK_LOGOUT);
				}
			}
		}

		private void _SaveUser()
		{
			// On creer une copy pour voir si ils sont diferents.
			UserData dataCopy = _DataView.User.Clone();
			// Empty fields keep the value from the clone, so only non-empty text overwrites the
			// stored user.
			if (!string.IsNullOrEmpty(_ButtonInputLastName.Input.text))
			{
				dataCopy.LastName = _ButtonInputLastName.Input.text;
			}
			if (!string.IsNullOrEmpty(_ButtonInputFirstName.Input.text))
			{
				dataCopy.FirstName = _ButtonInputFirstName.Input.text;
			}
			if (!string.IsNullOrEmpty(_ButtonInputPhone.Input.text))
			{
				dataCopy.Phone = _ButtonInputPhone.Input.text;
			}
			if (!string.IsNullOrEmpty(_ButtonInputEmail.Input.text))
			{
				dataCopy.Email = _ButtonInputEmail.Input.text;
			}
			dataCopy.LocalNotificationsEnable = _ButtonToggleLocalNotifications.isOn;
			dataCopy.SoundsEnable = _ButtonToggleSounds.isOn;

			// EDIT is sent only when UserData.Equals finds a difference. An unchanged save sends
			// nothing and keeps the listeners in place.
			if (!_DataView.User.Equals(dataCopy))
			{
				_RemoveListeners();
				dispatcher.Dispatch(SignalEnum.EDIT, dataCopy);
			}
		}
	}
}
