// Stand-in for the Android Java helper com.branono.library.nativeui.NativeUIFunctions (reached through
// UnityEngine.AndroidJavaObject): one native alert, confirm or spinner on the device screen at a time.
// The host reads NativeUIFunctions.Current and taps with NativeUIFunctions.Answer(ok); the answer goes
// back as UnitySendMessage does, GameObject.Find(name).SendMessage(method, "").
using UnityEngine;

namespace Android {
	[JavaClass("com.branono.library.nativeui.NativeUIFunctions")]
	public class NativeUIFunctions {
		enum Kind { None, Alert, Confirm, Spinner }

		static Kind _Kind;
		static string _Receiver;
		static string _SpinnerId;

		/// <summary>Host: what is on screen ("alert ...", "confirm ...", "spinner ..."), or null.</summary>
		public static string Current { get; private set; }

		/// <summary>Host: taps OK (ok) or Cancel/back. An alert answers OnAlertViewDidDismiss either way, a
		/// confirm OnConfirmViewDidConfirm or OnConfirmViewDidCancel. False when no dialog is shown.</summary>
		public static bool Answer(bool ok) {
			if (_Kind != Kind.Alert && _Kind != Kind.Confirm) {
				return false;
			}
			string method = _Kind == Kind.Alert ? "OnAlertViewDidDismiss" : ok ? "OnConfirmViewDidConfirm" : "OnConfirmViewDidCancel";
			string receiver = _Receiver;
			// Cleared first: the receiver may show the next dialog.
			_Set(Kind.None, null, null, null);
			Engine.Print("[dialog] " + (ok ? "ok" : "cancel") + " -> " + receiver + "." + method);
			GameObject target = GameObject.Find(receiver);
			if (target == null) {
				Engine.Print("[dialog] no object named " + receiver);
			} else {
				target.SendMessage(method, "");
			}
			return true;
		}

		public void showAlertView(string gameObjectName, string title, string message, string confirmLabel) {
			_Set(Kind.Alert, gameObjectName, null, "alert \"" + title + "\" " + message + " [" + confirmLabel + "]");
		}

		public void showConfirmView(string gameObjectName, string title, string message, string confirmLabel, string cancelLabel) {
			_Set(Kind.Confirm, gameObjectName, null, "confirm \"" + title + "\" " + message + " [" + confirmLabel + "] [" + cancelLabel + "]");
		}

		public void showSpinner(string gameObjectName, string spinnerId) {
			_Set(Kind.Spinner, gameObjectName, spinnerId, "spinner " + spinnerId);
		}

		/// <summary>Hides the spinner with that id; anything else on screen stays.</summary>
		public void hideSpinner(string spinnerId) {
			if (_Kind == Kind.Spinner && _SpinnerId == spinnerId) {
				_Set(Kind.None, null, null, null);
				Engine.Print("[dialog] spinner " + spinnerId + " hidden");
			}
		}

		static void _Set(Kind kind, string receiver, string spinnerId, string description) {
			_Kind = kind;
			_Receiver = receiver;
			_SpinnerId = spinnerId;
			Current = description;
			if (description != null) {
				Engine.Print("[dialog] " + description);
			}
		}
	}
}
