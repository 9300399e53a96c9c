// Stand-in for the UniWebView plugin's demo component (UniWebDemo), the part UniWebViewCube calls: it
// shows a JavaScript alert in its web view telling how long the cube took to hit the target.
using System.Globalization;
using UnityEngine;

public class UniWebDemo : MonoBehaviour {
	/// <summary>The web view the alert runs in; one is added to this object when none is set.</summary>
	public UniWebView webView;

	public void ShowAlertInWebview(float time, bool first) {
		if (webView == null) {
			webView = gameObject.AddComponent<UniWebView>();
		}
		string text = "You hit the target in " + time.ToString("0.00", CultureInfo.InvariantCulture) + " seconds"
			+ (first ? " (first hit)" : " (not first hit)");
		webView.EvaluatingJavaScript("alert('" + text + "');");
	}
}
