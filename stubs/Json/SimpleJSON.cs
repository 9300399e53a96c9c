// Stand-in for SimpleJSON (JSON.Parse, JSONNode, JSONArray): the reading is handed to
// System.Text.Json, then the values are copied into these nodes; ToString writes compact JSON.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		/// Null when the text is not JSON.
		public static JSONNode Parse (string text)
		{
			if (string.IsNullOrEmpty (text)) return null;
			try {
				using (var doc = JsonDocument.Parse (text)) return JSONNode.From (doc.RootElement);
			} catch (JsonException) {
				return null;
			}
		}
	}

	/// A missing key or index gives an empty node: Value "", Count 0, AsArray null.
	public class JSONNode
	{
		internal static readonly JSONNode Missing = new JSONNode ();

		public virtual JSONNode this[string key] { get { return Missing; } }
		public virtual JSONNode this[int index] { get { return Missing; } }
		public virtual string Value { get { return ""; } }
		public virtual int Count { get { return 0; } }
		public JSONArray AsArray { get { return this as JSONArray; } }

		public static implicit operator JSONNode (string s) { return new JSONData (s, true); }

		public override string ToString ()
		{
			var stream = new MemoryStream ();
			using (var w = new Utf8JsonWriter (stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Write (w);
			return Encoding.UTF8.GetString (stream.ToArray ());
		}

		internal virtual void Write (Utf8JsonWriter w) { w.WriteNullValue (); }

		internal static JSONNode From (JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				var o = new JSONClass ();
				foreach (var p in e.EnumerateObject ()) o.Values[p.Name] = From (p.Value);
				return o;
			case JsonValueKind.Array:
				var a = new JSONArray ();
				foreach (var item in e.EnumerateArray ()) a.Add (From (item));
				return a;
			case JsonValueKind.String: return new JSONData (e.GetString (), true);
			// A JSON null gives a plain node whose Value is "", where SimpleJSON gives a Value of
			// "null".
			case JsonValueKind.Null: return new JSONNode ();
			default: return new JSONData (e.GetRawText (), false);   // number, true, false as written
			}
		}
	}

	class JSONData : JSONNode
	{
		readonly string _Text;
		readonly bool _IsString;

		public JSONData (string text, bool isString) { _Text = text; _IsString = isString; }

		public override string Value { get { return _Text; } }

		internal override void Write (Utf8JsonWriter w)
		{
			if (_Text == null) w.WriteNullValue ();
			else if (_IsString) w.WriteStringValue (_Text);
			else w.WriteRawValue (_Text);
		}
	}

	class JSONClass : JSONNode
	{
		internal readonly Dictionary<string, JSONNode> Values = new Dictionary<string, JSONNode> ();

		public override JSONNode this[string key] {
			get { JSONNode n; return Values.TryGetValue (key, out n) ? n : Missing; }
		}
		public override int Count { get { return Values.Count; } }

		internal override void Write (Utf8JsonWriter w)
		{
			w.WriteStartObject ();
			foreach (var p in Values) { w.WritePropertyName (p.Key); p.Value.Write (w); }
			w.WriteEndObject ();
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> _Items = new List<JSONNode> ();

		public void Add (JSONNode item) { _Items.Add (item ?? new JSONNode ()); }

		public override JSONNode this[int index] {
			get { return index >= 0 && index < _Items.Count ? _Items[index] : Missing; }
		}
		public override int Count { get { return _Items.Count; } }

		internal override void Write (Utf8JsonWriter w)
		{
			w.WriteStartArray ();
			foreach (var item in _Items) item.Write (w);
			w.WriteEndArray ();
		}
	}
}
