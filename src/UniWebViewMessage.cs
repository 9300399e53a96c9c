using System;
using System.Collections.Generic;

public struct UniWebViewMessage {
	/// <summary>
	/// The this() call starts scheme, path and args as null. They stay null when the message has no
	/// "://", after the error is logged. A null rawMessage throws.
	/// </summary>
	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;
		string[] messageObject=rawMessage.Split(new string[]{"://"}, StringSplitOptions.None);
		if (messageObject.Length<2){
			UnityEngine.Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: "+rawMessage);
			return;
		}
		// The scheme is the text before the first "://".
		scheme = messageObject[0];
		string path="";
		for (int i=1; i<messageObject.Length; i++) {
			path+=(i>1 ? "://" : "")+messageObject[i];
		}
		// Only the text between the first and second '?' is read as arguments.
		string[] pathWithArgs=path.Split(new char[]{'?'});
		this.path=pathWithArgs[0].TrimEnd(new char[]{'/'});
		args = new Dictionary<string, string>();
		if (pathWithArgs.Length>1){
			string[] keyValuePairs=pathWithArgs[1].Split(new char[]{'&'});
			foreach (string pair in keyValuePairs)
			{
				// Pairs without '=' are skipped. A value keeps only the text up to the next '='. A
				// repeated key keeps its last value. Keys are not unescaped.
				string[] kv = pair.Split(new char[]{'='});
				if(kv.Length>1){
					args[kv[0]] = UnityEngine.WWW.UnEscapeURL(kv[1]);
				}
			}
		}
	}

	/// <summary>
	/// Gets the raw message received from native web view.
	/// </summary>
	/// <value>The raw message in its original format.</value>
	public string rawMessage { get; private set; }
	
	/// <summary>
	/// Gets the scheme of the url. It should always be the name of UniWebView object that initiated the action. You can
	/// distinguish messages from different web view within one scheme.
	/// 
	/// For example, you receive a url like <color=#ffb769ff>uniwebview://MyWebViewA/path/to/do</color>. Within this
	/// url, the scheme should be <color=#ffb769ff>MyWebViewA</color>.
	/// 
	/// Note that the scheme does not include the <color=#ffb769ff>://</color> part. It always writes in
	/// <color=#ffb769ff>[scheme]://[path]</color> format.
	/// 
	/// In addition, do not confuse url scheme with Application Programming Interface - API.
	/// </summary>
	/// <value>The scheme of url.</value>
	public string scheme { get; private set; }
	
	/// <summary>
	/// Gets the path of message. It represents where the native web view page wants unity to do. You can also create
	/// any path for your application. But there are some built-in paths if you are using UniWebView plugin's
	/// pre-defined url or APIs.
	/// </summary>
	/// <value>The path of url.</value>
	public string path { get; private set; }
	
	/// <summary>
	/// Gets all arguments of message. Each of url scheme could take any arguments. It will be parsed automatically by
	/// UniWebView components and sent with event.
	/// 
	/// You can use it to send data from a web page to unity. The web view should sent the argument as
	/// <color=#ffb769ff>[scheme]://[path]?key=value</color> format.
	/// </summary>
	/// <value>All arguments in a dictionary.</value>
	public Dictionary<string, string> args { get; private set; }
	
}
