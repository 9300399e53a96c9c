/*
 * Hosts an operation's web page in a UniWebView and reports its state through signals. Refresh
 * sends SHOW_PROTECT, loads the URL with the page hidden and hooks the web view events once. The
 * first successful load sends HIDE_PROTECT and shows the page. A failed load is reloaded a limited
 * number of times while a connectivity check passes; otherwise an error signal is sent. Messages
 * from the page either finish the operation with FINISH or open a link outside the app.
 */
using UnityEngine;

namespace SocialReward
{
	public class OperationView : BasicView
	{
		public enum SignalEnum
		{
			SHOW_INTERNET_ERROR,
			SHOW_ERROR,
			SHOW_PROTECT,
			HIDE_PROTECT,
			FINISH
		}

		public const string PREFAB_NAME = "PFOperation";
		public const int DIRECTION_INDEX = 2;
		public const bool AUTO_CREATE = true;

		public UniWebView WebView;

		private GameData _DataView;
		/// <summary>
		/// Stays true until the first successful load. While it is true, each new navigation hides
		/// the page and sends SHOW_PROTECT.
		/// </summary>
		private bool _FirstLoading = true;
		private int _CountError;
		private bool _IsListeners;

		public OperationView()
		{
		}

		public override void Register()
		{
			WebView.insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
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

			// On affiche le loader.
			dispatcher.Dispatch(SignalEnum.SHOW_PROTECT);

			// Reset on each Refresh, so every operation starts with a fresh retry budget; Retry
			// leaves it as it is.
			_CountError = 0;
			_DataView = data as GameData;
			string url = _DataView.Operation.GetUrl();

			WebView.immersiveMode = true;
			WebView.SetShowSpinnerWhenLoading(false);
			WebView.SetUseWideViewPort(true);
			WebView.zoomEnable = true;
			// Both casings are registered, and _OnReceivedMessage strips either prefix.
			WebView.AddUrlScheme("adbxblank");
			WebView.AddUrlScheme("AdbxBlank");
			WebView.url = url;
			// Kept hidden until _OnLoadComplete succeeds for the first time.
			WebView.Hide();
			WebView.Load();

			Logger.Log("OperationView.Refresh() -> WebView.url = "+WebView.url);

			_AddListeners();
		}

		public void Retry()
		{
			// On affiche le loader, only while the first page is awaited: once it has loaded,
			// nothing hides the loader again (see _FirstLoading).
			if (_FirstLoading)
			{
				dispatcher.Dispatch(SignalEnum.SHOW_PROTECT);
			}
			if (WebView != null)
			{
				WebView.Reload();
			}
		}

		private void _AddListeners()
		{
			if (_IsListeners)
			{
				return;
			}

			WebView.OnLoadBegin += _OnLoadBegin;
			WebView.OnLoadComplete += _OnLoadComplete;
			WebView.OnReceivedMessage += _OnReceivedMessage;
			WebView.OnWebViewShouldClose += _OnWebViewShouldClose;
			WebView.OnEvalJavaScriptFinished += _OnEvalJavaScriptFinished;

			_IsListeners = true;
		}

		private void _RemoveListeners()
		{
			if (!_IsListeners)
			{
				return;
			}

			WebView.OnLoadBegin -= _OnLoadBegin;
			WebView.OnLoadComplete -= _OnLoadComplete;
			WebView.OnReceivedMessage -= _OnReceivedMessage;
			WebView.OnWebViewShouldClose -= _OnWebViewShouldClose;
			WebView.OnEvalJavaScriptFinished -= _OnEvalJavaScriptFinished;

			_IsListeners = false;
		}

		private void _OnLoadBegin(UniWebView webView, string loadingUrl)
		{
			Logger.Log("OperationView.OnLoadBegin() -> loadingUrl = "+loadingUrl);

			// Any URL containing ".pdf" is stopped in the web view and opened through
			// Application.OpenURL instead.
			if(!string.IsNullOrEmpty(loadingUrl) && loadingUrl.Contains(".pdf"))
			{
				WebView.Stop();
				Application.OpenURL(loadingUrl);
			}
			else
			{
				if (_FirstLoading)
				{
					webView.Hide();
					dispatcher.Dispatch(SignalEnum.SHOW_PROTECT);
				}
			}
		}

		private void _OnLoadComplete(UniWebView webView, bool success, string errorMessage)
		{
			if (success)
			{
				Logger.Log("OperationView.OnLoadComplete("+_CountError+")");
				if (_FirstLoading)
				{
					// On retire l'afficahge du loader.
					dispatcher.Dispatch(SignalEnum.HIDE_PROTECT);
					_FirstLoading = false;
					_CountError = 0;
					webView.Show();
				}
			}
			else
			{
				// Failures 1 to 3 raise _CountError to 1, 2 and 3 and reload when the connection
				// check passes. The fourth failure finds 3 and sends SHOW_ERROR. A failure with no
				// connection still uses up one of the three.
				if (_CountError < 3)
				{
					_CountError++;

					if (Internet.CheckForConnection("http://www.google.com"))
					{
						Logger.LogWarning("[Attention] OperationView.OnLoadComplete("+_CountError+") -> errorMessage = "+errorMessage);
						webView.Reload();
					}
					else
					{
						Logger.LogWarning("[Attention] OperationView.OnLoadComplete("+_CountError+") -> No internet");
						dispatcher.Dispatch(SignalEnum.HIDE_PROTECT);
						dispatcher.Dispatch(SignalEnum.SHOW_INTERNET_ERROR);
					}
				}
				else
				{
					Logger.LogWarning("[Attention] OperationView.OnLoadComplete("+_CountError+") -> errorMessage = "+errorMessage);
					dispatcher.Dispatch(SignalEnum.HIDE_PROTECT);
					dispatcher.Dispatch(SignalEnum.SHOW_ERROR);
				}
			}
		}

		private void _OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
		{
			Logger.Log("OperationView.OnReceivedMessage() -> message.path = "+message.path);
			Logger.Log("OperationView.OnReceivedMessage() -> message.scheme = "+message.scheme);
			Logger.Log("OperationView.OnReceivedMessage() -> message.rawMessage = "+message.rawMessage);

			if(message.path.ToLower() == "adbxapp")
			{
				// Listeners are removed before FINISH, so no more web view events reach this view
				// once it has finished.
				_RemoveListeners();
				dispatcher.Dispatch(SignalEnum.FINISH);
			}

			// Checked separately from the path test above, so one message can trigger both.
			if(message.scheme.ToLower() == "adbxblank")
			{
				// Strips the scheme prefix in either casing and opens what remains outside the
				// app; an empty remainder opens nothing.
				string url = message.rawMessage.Replace("adbxblank://", string.Empty).Replace("AdbxBlank://", string.Empty);
				if(!string.IsNullOrEmpty(url))
				{
					Application.OpenURL(url);
				}
			}
		}

		private bool _OnWebViewShouldClose(UniWebView webView)
		{
			// Answers false to every close request from the web view.
			return false;
		}

		private void _OnEvalJavaScriptFinished(UniWebView webView, string result)
		{
			Debug.Log("OperationView.OnEvalJavaScriptFinished()");
			Debug.Log("js result: " + result);
		}

		private void _OnClickSendJS()
		{
		}
	}
}
