// Stand-in for Boomlagoon.JSON (JSONObject, JSONArray, JSONValue): the reading is handed to
// System.Text.Json, then the values are copied into these classes; ToString writes compact JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public enum JSONValueType { String, Number, Object, Array, Boolean, Null }

	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		public string Str { get; private set; }
		public double Number { get; private set; }
		public JSONObject Obj { get; private set; }
		public JSONArray Array { get; private set; }
		public bool Boolean { get; private set; }

		// A null string, object or array gives a Null value (written as null).
		public static implicit operator JSONValue (string s) { return s == null ? Null () : new JSONValue { Type = JSONValueType.String, Str = s }; }
		public static implicit operator JSONValue (double d) { return new JSONValue { Type = JSONValueType.Number, Number = d }; }
		public static implicit operator JSONValue (bool b) { return new JSONValue { Type = JSONValueType.Boolean, Boolean = b }; }
		public static implicit operator JSONValue (JSONObject o) { return o == null ? Null () : new JSONValue { Type = JSONValueType.Object, Obj = o }; }
		public static implicit operator JSONValue (JSONArray a) { return a == null ? Null () : new JSONValue { Type = JSONValueType.Array, Array = a }; }

		static JSONValue Null () { return new JSONValue { Type = JSONValueType.Null }; }

		public override string ToString () { return Json.Write (w => Json.WriteValue (w, this)); }

		internal static JSONValue From (JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.String: return e.GetString ();
			case JsonValueKind.Number: return e.GetDouble ();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			case JsonValueKind.Object: return JSONObject.From (e);
			case JsonValueKind.Array: return JSONArray.From (e);
			default: return Null ();
			}
		}
	}

	public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		// Entries in insertion order; a key set again keeps its place.
		readonly List<KeyValuePair<string, JSONValue>> _Values = new List<KeyValuePair<string, JSONValue>> ();

		/// Null when the text is not a JSON object.
		public static JSONObject Parse (string text)
		{
			JsonElement e;
			// Text that is not a JSON object gives null here without any message, while
			// Boomlagoon's own parser also returns null but logs an error naming the expected
			// character and position.
			return Json.TryRead (text, out e) && e.ValueKind == JsonValueKind.Object ? From (e) : null;
		}

		internal static JSONObject From (JsonElement e)
		{
			var o = new JSONObject ();
			foreach (var p in e.EnumerateObject ()) o[p.Name] = JSONValue.From (p.Value);
			return o;
		}

		/// <summary>
		/// Keys are found by a linear scan of the list, which keeps insertion order, while
		/// Boomlagoon's JSONObject stores them in a Dictionary, which promises no order.
		/// </summary>
		int IndexOf (string key)
		{
			for (int i = 0; i < _Values.Count; i++) if (_Values[i].Key == key) return i;
			return -1;
		}

		public void Add (string key, JSONValue value) { this[key] = value; }

		public JSONValue this[string key] {
			get { return GetValue (key); }
			set {
				int i = IndexOf (key);
				var pair = new KeyValuePair<string, JSONValue> (key, value);
				if (i < 0) _Values.Add (pair); else _Values[i] = pair;
			}
		}

		public bool ContainsKey (string key) { return IndexOf (key) >= 0; }

		/// Null when the key is missing.
		public JSONValue GetValue (string key)
		{
			int i = IndexOf (key);
			return i < 0 ? null : _Values[i].Value;
		}

		// Missing keys or values of another type give null (string, object, array), NaN (number) or false.
		public string GetString (string key) { var v = GetValue (key); return v == null ? null : v.Str; }
		/// <summary>
		/// A value of another type gives NaN here, while Boomlagoon returns that value's Number
		/// field. Boomlagoon's getters also log an error for a missing key, which these getters
		/// never do.
		/// </summary>
		public double GetNumber (string key) { var v = GetValue (key); return v == null || v.Type != JSONValueType.Number ? double.NaN : v.Number; }
		public bool GetBoolean (string key) { var v = GetValue (key); return v != null && v.Boolean; }
		public JSONObject GetObject (string key) { var v = GetValue (key); return v == null ? null : v.Obj; }
		public JSONArray GetArray (string key) { var v = GetValue (key); return v == null ? null : v.Array; }

		public void Remove (string key) { int i = IndexOf (key); if (i >= 0) _Values.RemoveAt (i); }
		public void Clear () { _Values.Clear (); }

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator () { return _Values.GetEnumerator (); }
		IEnumerator IEnumerable.GetEnumerator () { return GetEnumerator (); }

		public override string ToString () { return Json.Write (w => Json.WriteObject (w, this)); }
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		readonly List<JSONValue> _Values = new List<JSONValue> ();

		/// Null when the text is not a JSON array.
		public static JSONArray Parse (string text)
		{
			JsonElement e;
			return Json.TryRead (text, out e) && e.ValueKind == JsonValueKind.Array ? From (e) : null;
		}

		internal static JSONArray From (JsonElement e)
		{
			var a = new JSONArray ();
			foreach (var item in e.EnumerateArray ()) a.Add (JSONValue.From (item));
			return a;
		}

		public void Add (JSONValue value) { _Values.Add (value); }
		public int Length { get { return _Values.Count; } }
		public JSONValue this[int index] { get { return _Values[index]; } set { _Values[index] = value; } }

		public IEnumerator<JSONValue> GetEnumerator () { return _Values.GetEnumerator (); }
		IEnumerator IEnumerable.GetEnumerator () { return GetEnumerator (); }

		public override string ToString () { return Json.Write (w => Json.WriteArray (w, this)); }
	}

	static class Json
	{
		internal static bool TryRead (string text, out JsonElement e)
		{
			e = default (JsonElement);
			if (string.IsNullOrEmpty (text)) return false;
			try {
				using (var doc = JsonDocument.Parse (text)) e = doc.RootElement.Clone ();
				return true;
			} catch (JsonException) {
				return false;
			}
		}

		internal static string Write (Action<Utf8JsonWriter> write)
		{
			var stream = new MemoryStream ();
			using (var w = new Utf8JsonWriter (stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				write (w);
			return Encoding.UTF8.GetString (stream.ToArray ());
		}

		internal static void WriteObject (Utf8JsonWriter w, JSONObject o)
		{
			w.WriteStartObject ();
			foreach (var p in o) { w.WritePropertyName (p.Key); WriteValue (w, p.Value); }
			w.WriteEndObject ();
		}

		internal static void WriteArray (Utf8JsonWriter w, JSONArray a)
		{
			w.WriteStartArray ();
			foreach (var v in a) WriteValue (w, v);
			w.WriteEndArray ();
		}

		internal static void WriteValue (Utf8JsonWriter w, JSONValue v)
		{
			switch (v == null ? JSONValueType.Null : v.Type) {
			case JSONValueType.String: w.WriteStringValue (v.Str); break;
			case JSONValueType.Number:
				// Whole numbers are written without a fraction; NaN and infinities are not JSON.
				if (double.IsNaN (v.Number) || double.IsInfinity (v.Number)) w.WriteNullValue ();
				else w.WriteNumberValue (v.Number);
				break;
			case JSONValueType.Boolean: w.WriteBooleanValue (v.Boolean); break;
			case JSONValueType.Object: WriteObject (w, v.Obj); break;
			case JSONValueType.Array: WriteArray (w, v.Array); break;
			default: w.WriteNullValue (); break;
			}
		}
	}
}
