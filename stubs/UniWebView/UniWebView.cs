// Stand-in for the UniWebView plugin (UniWebView component, the device's embedded web view): pages are
// fetched over HTTP on a background task and the load events are raised on the frame loop
// (UnityEngine.Engine.Post), as the native side's messages would arrive. The host drives it with
// UniWebView.Current and Navigate(url); a url whose scheme was added with AddUrlScheme (or
// "uniwebview") becomes a UniWebViewMessage instead of a load. Any answer other than 2xx, or no
// network, fails the load.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public class UniWebView : MonoBehaviour {
	public delegate void LoadBeginDelegate(UniWebView webView, string loadingUrl);
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);

	public event LoadBeginDelegate OnLoadBegin;
	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;

	/// <summary>The address Load() opens.</summary>
	public string url;
	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	public bool immersiveMode;
	public bool zoomEnable;

	static readonly HttpClient _Http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
	static UniWebView _Current;

	// Made on first use, so clones of a prefab's web view do not share them.
	List<string> _SchemeList, _ScriptList;
	bool _ShowSpinner = true;
	bool _WideViewPort;
	int _Generation;
	CancellationTokenSource _Cancel;

	/// <summary>Host: the web view last loaded or shown and not destroyed, or null.</summary>
	public static UniWebView Current { get { return _Current == null ? null : _Current; } }
	/// <summary>Host: whether the page is on screen.</summary>
	public bool Shown { get; private set; }
	/// <summary>Host: the page on screen (last load or navigation), null before the first load.</summary>
	public string PageUrl { get; private set; }
	/// <summary>Host: the scripts evaluated in the page, in order.</summary>
	public IList<string> EvaluatedScripts { get { return _Scripts.AsReadOnly(); } }

	// "uniwebview" is registered from the start, as in the plugin.
	List<string> _Schemes { get { return _SchemeList ?? (_SchemeList = new List<string> { "uniwebview" }); } }
	List<string> _Scripts { get { return _ScriptList ?? (_ScriptList = new List<string>()); } }

	public void SetShowSpinnerWhenLoading(bool show) { _ShowSpinner = show; }
	public void SetUseWideViewPort(bool use) { _WideViewPort = use; }

	public void AddUrlScheme(string scheme) {
		if (!_Schemes.Exists(s => string.Equals(s, scheme, StringComparison.OrdinalIgnoreCase))) {
			_Schemes.Add(scheme);
		}
	}

	public void Load() { _Load(url); }

	public void Reload() { _Load(PageUrl ?? url); }

	/// <summary>Stops the load in progress; it raises no OnLoadComplete.</summary>
	public void Stop() {
		_Generation++;
		if (_Cancel != null) { _Cancel.Cancel(); _Cancel = null; }
	}

	public void Show() {
		Shown = true;
		_Current = this;
		Engine.Print("[webview] show " + (PageUrl ?? url));
	}

	public void Hide() {
		Shown = false;
		Engine.Print("[webview] hide " + (PageUrl ?? url));
	}

	/// <summary>Runs a script in the page: an alert(...) is shown on the device; the result arrives on the
	/// next frame through OnEvalJavaScriptFinished (the stand-in has no script engine, so it is empty).</summary>
	public void EvaluatingJavaScript(string javaScript) {
		_Scripts.Add(javaScript);
		Engine.Print("[webview] js " + javaScript);
		string js = javaScript.Trim().TrimEnd(';');
		if (js.StartsWith("alert(") && js.EndsWith(")")) {
			Engine.Print("[webview] alert " + js.Substring(6, js.Length - 7).Trim().Trim('\'', '"'));
		}
		Engine.Post(() => {
			if (this != null && OnEvalJavaScriptFinished != null) OnEvalJavaScriptFinished(this, string.Empty);
		});
	}

	/// <summary>Host: a navigation inside the page (a tapped link). Registered schemes raise
	/// OnReceivedMessage at once; other urls are loaded. Call it on the frame thread.</summary>
	public void Navigate(string target) {
		int colon = target.IndexOf(':');
		string scheme = colon > 0 ? target.Substring(0, colon) : string.Empty;
		if (_Schemes.Exists(s => string.Equals(s, scheme, StringComparison.OrdinalIgnoreCase))) {
			Engine.Print("[webview] message " + target);
			if (OnReceivedMessage != null) OnReceivedMessage(this, new UniWebViewMessage(target));
		} else {
			_Load(target);
		}
	}

	void _Load(string target) {
		Stop();
		_Current = this;
		PageUrl = target;
		int generation = _Generation;
		// Counted for the host until the load ends (completed, stopped or replaced).
		Engine.BeginWork();
		// OnLoadBegin comes from the device on the next frame; a handler may Stop() the load.
		Engine.Post(() => {
			if (this == null || generation != _Generation) { Engine.EndWork(); return; }
			if (OnLoadBegin != null) OnLoadBegin(this, target);
			if (generation != _Generation) { Engine.EndWork(); return; }
			_Fetch(target, generation);
		});
	}

	void _Fetch(string target, int generation) {
		Uri uri;
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			_Complete(target, generation, null, "net::ERR_INTERNET_DISCONNECTED");
			return;
		}
		if (!Uri.TryCreate(target, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https")) {
			_Complete(target, generation, null, "net::ERR_UNKNOWN_URL_SCHEME");
			return;
		}
		CancellationTokenSource cancel = _Cancel = new CancellationTokenSource();
		Task.Run(async () => {
			string status = null, error = null;
			try {
				using (HttpResponseMessage response = await _Http.GetAsync(uri, cancel.Token)) {
					await response.Content.ReadAsStringAsync();
					status = (int)response.StatusCode + " " + response.ReasonPhrase;
					if (!response.IsSuccessStatusCode) error = "HTTP " + status;
				}
			} catch (Exception e) {
				error = e.Message;
			}
			Engine.Post(() => _Complete(target, generation, status, error));
		});
	}

	void _Complete(string target, int generation, string status, string error) {
		Engine.EndWork();
		if (this == null || generation != _Generation) return;
		_Cancel = null;
		Engine.Print(error == null ? "[webview] loaded " + target + " (" + status + ")" : "[webview] load failed " + target + " (" + error + ")");
		if (OnLoadComplete != null) OnLoadComplete(this, error == null, error);
	}

	void OnDestroy() {
		Stop();
		if (ReferenceEquals(_Current, this)) _Current = null;
	}
}
