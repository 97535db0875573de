// Stand-in for the Boomlagoon JSON parser; the parsing itself is handed to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		JsonElement e;
		internal JSONObject(JsonElement e) { this.e = e; }
		/// <summary>
		/// Malformed text throws here, unlike the Boomlagoon parser, which logs an error and
		/// returns null.
		/// </summary>
		public static JSONObject Parse(string json) { using (JsonDocument d = JsonDocument.Parse(json)) return new JSONObject(d.RootElement.Clone()); }
		public double GetNumber(string key) { return e.GetProperty(key).GetDouble(); }
		public string GetString(string key) { return e.GetProperty(key).GetString(); }
		public bool GetBoolean(string key) { return e.GetProperty(key).GetBoolean(); }
		public JSONArray GetArray(string key) { return new JSONArray(e.GetProperty(key)); }
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		JsonElement e;
		internal JSONArray(JsonElement e) { this.e = e; }
		public IEnumerator<JSONValue> GetEnumerator() { foreach (JsonElement v in e.EnumerateArray()) yield return new JSONValue(v); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class JSONValue
	{
		JsonElement e;
		internal JSONValue(JsonElement e) { this.e = e; }
		public JSONObject Obj { get { return new JSONObject(e); } }
	}
}
