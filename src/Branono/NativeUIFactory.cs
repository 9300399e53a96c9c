using UnityEngine;
using Branono.Views;

namespace Branono
{
	/// <summary>
	/// Native dialogs through the Android helper. The helper answers by sending
	/// OnAlertViewDidDismiss, OnConfirmViewDidConfirm or OnConfirmViewDidCancel to this object by
	/// its name, which is passed with every call.
	/// </summary>
	public class NativeUIFactory : MonoBehaviour, INativeUI
	{
		/* when initializing with Java native services */
		AndroidJavaObject nativeUIFunctions;

		public IAlertViewDelegate AlertViewDelegate { get; set; }

		public IConfirmViewDelegate ConfirmViewDelegate { get; set; }

		// ---

		void Awake()
		{
			this.nativeUIFunctions = new AndroidJavaObject("com.branono.library.nativeui.NativeUIFunctions");
		}

		// ---

		public void ShowAlertView(string title, string message, string confirmButtonLabel)
		{
			this.nativeUIFunctions.Call("showAlertView", new object[] { gameObject.name, title, message, confirmButtonLabel });
		}

		public void ShowConfirmView(string title, string message, string confirmButtonLabel, string cancelButtonLabel)
		{
			this.nativeUIFunctions.Call("showConfirmView", new object[] { gameObject.name, title, message, confirmButtonLabel, cancelButtonLabel });
		}

		public void ShowSpinner(string spinnerId)
		{
			this.nativeUIFunctions.Call("showSpinner", new object[] { gameObject.name, spinnerId });
		}

		public void HideSpinner(string spinnerId)
		{
			this.nativeUIFunctions.Call("hideSpinner", new object[] { spinnerId });
		}

		// --- Messages from the native side

		void OnAlertViewDidDismiss(string message)
		{
			IAlertViewDelegate alertDelegate = AlertViewDelegate;
			if (alertDelegate != null)
			{
				alertDelegate.AlertViewDidDismiss();
			}
		}

		void OnConfirmViewDidConfirm(string message)
		{
			IConfirmViewDelegate confirmDelegate = ConfirmViewDelegate;
			if (confirmDelegate != null)
			{
				confirmDelegate.ConfirmViewDidConfirm();
			}
		}

		void OnConfirmViewDidCancel(string message)
		{
			IConfirmViewDelegate confirmDelegate = ConfirmViewDelegate;
			if (confirmDelegate != null)
			{
				confirmDelegate.ConfirmViewDidCancel();
			}
		}
	}
}
