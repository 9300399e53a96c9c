// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient on a background task; the
// result is applied on the frame loop (Engine.Post), progress reaching exactly 1 when done.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	/// <summary>
	/// A request counts as pending work from construction until _Done runs through Engine.Post.
	/// With the network off it fails at once with a fixed message. Otherwise a non-2xx reply sets
	/// error to its code and reason and still keeps the body.
	/// </summary>
	public class WWW : IDisposable
	{
		private static readonly HttpClient _Client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		private byte[] _Bytes = new byte[0];

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Engine.BeginWork();
			if (!Engine.NetworkOn)
			{
				Engine.Post(() => _Done(null, "Cannot resolve destination host"));
				return;
			}
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
			{
				foreach (var h in headers)
				{
					if (h.Key == "Content-Type" && request.Content != null)
					{
						request.Content.Headers.Remove("Content-Type");
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			}
			Task.Run(async () =>
			{
				try
				{
					var response = await _Client.SendAsync(request);
					var body = await response.Content.ReadAsByteArrayAsync();
					string err = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
					Engine.Post(() => _Done(body, err));
				}
				catch (Exception e)
				{
					Engine.Post(() => _Done(null, e.Message));
				}
			});
		}

		private void _Done(byte[] body, string err)
		{
			Engine.EndWork();
			_Bytes = body ?? new byte[0];
			error = err;
			progress = 1;
			isDone = true;
		}

		public string url { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get { return _Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(_Bytes); } }
		/// <summary>
		/// Ignores the downloaded bytes and returns a blank 8x8 texture, whereas Unity decodes the
		/// response image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(8, 8); } }
		public void Dispose() { }

		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return HttpUtility.UrlDecode(s); }
	}

	public class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> _Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { _Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", _Fields.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value)))); }
		}
	}
}
