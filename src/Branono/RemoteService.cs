/*
 * Sends GET and POST calls to the remote API from a Unity component. Each call builds a request
 * whose URL is the configured remote base URL plus the delegate's Method, adds an Authorization
 * value and optional variables, and hands it to one shared loader. RemoteVariables carries the
 * request parameters as a JSON object that always starts with a "ts" timestamp and is flattened to
 * strings before sending.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Branono
{
	public class RemoteService: MonoBehaviour
	{
		public static string privateKey = "YOUR_PRIVATE_KEY";
		private IHttpService _Loader;

		/// <summary>
		/// Throws when privateKey is empty, so the key must be set before this component is
		/// created.
		/// </summary>
		public RemoteService ()
		{
			if ( RemoteService.privateKey == string.Empty ) {
				throw new System.NullReferenceException ("The private key of the RemoteService should not be empty.");
			}
		}

		public void Get ( IHttpServiceDelegate httpDelegate, RemoteVariables variables=null ) {
			var req = new HttpRequest ();
			req.Url = Config.Instance.RemoteUrl + httpDelegate.Method;
			req.Method = "GET";
			// The Authorization value is built only from an empty string and privateKey, not from
			// the URL or the variables.
			req.Authorization = Hmac.Get256 ( string.Empty, privateKey );
			if (variables!=null) req.Variables = variables.ToDictionary();
			_BuildRequestLoader ( req, httpDelegate );
		}

		public void Post ( IHttpServiceDelegate httpDelegate, RemoteVariables variables=null ) {
			var req = new HttpRequest ();
			req.Url = Config.Instance.RemoteUrl + httpDelegate.Method;
			req.Method = "POST";
			req.Authorization = Hmac.Get256 ( string.Empty, privateKey );
			if (variables!=null) req.Variables = variables.ToDictionary();
			_BuildRequestLoader ( req, httpDelegate );
		}

		/// <summary>
		/// The loader is created on first use, bound to this component's GameObject and reused for
		/// every later request.
		/// </summary>
		private void _BuildRequestLoader ( IHttpRequest request, IHttpServiceDelegate httpDelegate ) {

			if (_Loader==null) {
				_Loader = new HttpRequestLoaderMobile();
				_Loader.Go = gameObject;
			}
			_Loader.Send ( request, httpDelegate );
		}
	}

	public class RemoteVariables : JSONObject
	{
		/// <summary>
		/// ResourceId is stored as a property and is not added to the entries that ToDictionary
		/// returns.
		/// </summary>
		public RemoteVariables ( string resourceId="" ) {
			ResourceId = resourceId;
			Add ("ts", DateUtils.TimeStamp().ToString());
		}

		public string ResourceId {
			get;
			set;
		}

		public Dictionary<string,string> ToDictionary() {
			var ret = new Dictionary<string,string> ();
			foreach ( var entry in this ) {
				ret.Add(entry.Key, entry.Value.Str);
			}
			return ret;
		}
	}
}
