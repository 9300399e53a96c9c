/*
 * Each send method starts from the base form made by _CreateForm: protocol version 1, the hit
 * type, the bundle id as app id, and the device id as client id when device infos exist. It then
 * adds its own fields and hands the form to _Send. _Send drops the hit when no analytics address
 * is configured.
 */
using UnityEngine;

namespace Branono
{
	/// <summary>
	/// Posts screen views and tag manager events to Config.Instance.AnalyticsUrl + "collect". Hits
	/// are fire and forget: nothing waits for the answer and failures are ignored.
	/// </summary>
	public class GoogleAnalytics
	{
		public GoogleAnalytics()
		{
		}

		// ---

		public void SendGoogleAnalytics(string path)
		{
			WWWForm form = _CreateForm("screenview");
			// A screenview hit carries only the screen path in dp beyond the shared fields.
			form.AddField("dp", path);
			_Send(form);
		}

		public void SendGoogleTagManager(string brand, string virtualPageUrl, string eventName, string pageName, string siteTypeLevel1, string siteTypeLevel2, string siteOwner, string siteTarget, string siteFamily, string pageCategory)
		{
			WWWForm form = _CreateForm("event");
			form.AddField("brand", brand);
			form.AddField("virtualPageUrl", virtualPageUrl);
			// eventName goes in the event field; the hit type stays "event", set by _CreateForm.
			form.AddField("event", eventName);
			form.AddField("pageName", pageName);
			form.AddField("siteTypeLevel1", siteTypeLevel1);
			form.AddField("siteTypeLevel2", siteTypeLevel2);
			form.AddField("siteOwner", siteOwner);
			form.AddField("siteTarget", siteTarget);
			form.AddField("siteFamily", siteFamily);
			form.AddField("pageCategory", pageCategory);
			_Send(form);
		}

		// ---

		private WWWForm _CreateForm(string hitType)
		{
			WWWForm form = new WWWForm();
			form.AddField("v", "1");
			form.AddField("t", hitType);
			form.AddField("aid", Config.Instance.BundleId);
			// Without device infos the hit is still sent, only without a cid field.
			if (ServiceLocator.Instance.DeviceInfos != null)
			{
				form.AddField("cid", ServiceLocator.Instance.DeviceInfos.DeviceID);
			}
			return form;
		}

		private void _Send(WWWForm form)
		{
			if (string.IsNullOrEmpty(Config.Instance.AnalyticsUrl))
			{
				return;
			}

			// The WWW object is not kept, so no code reads the answer or error.
			new WWW(Config.Instance.AnalyticsUrl + "collect", form);
		}
	}
}
