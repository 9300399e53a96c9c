// Stand-in for the Facebook Unity SDK (Facebook.Unity): the delegates, enums and result types the
// app names. Facebook.MiniJSON is only imported by the app, so it holds nothing it can use.
using System.Text.Json;

using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate ();
	public delegate void FacebookDelegate<T> (T result);

	public enum HttpMethod { GET, POST, DELETE }
	public enum OGActionType { SEND, ASKFOR, TURN }

	public interface IResult
	{
		/// Null on success.
		string Error { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IShareResult : IResult { }
	public interface IAppRequestResult : IResult { }

	public interface IGraphResult : IResult
	{
		/// Set for picture requests only.
		Texture2D Texture { get; }
	}

	public class LoginResult : ILoginResult
	{
		/// Error is taken from an "error" entry of the response (its text or its "message").
		public LoginResult (string json)
		{
			RawResult = json;
			try {
				using (var doc = JsonDocument.Parse (json)) {
					JsonElement e;
					if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty ("error", out e)) {
						JsonElement message;
						Error = e.ValueKind == JsonValueKind.String ? e.GetString ()
							: e.ValueKind == JsonValueKind.Object && e.TryGetProperty ("message", out message) ? message.ToString () : e.GetRawText ();
					}
				}
			} catch (System.Exception) {
				Error = "Invalid login response: " + json;
			}
		}

		public string Error { get; private set; }
		public string RawResult { get; private set; }
		public override string ToString () { return RawResult; }
	}

	/// Result of API, FeedShare and AppRequest.
	class Result : IGraphResult, IShareResult, IAppRequestResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
		public Texture2D Texture { get; set; }
		public override string ToString () { return RawResult; }
	}
}

namespace Facebook.MiniJSON
{
	static class Json { }
}
