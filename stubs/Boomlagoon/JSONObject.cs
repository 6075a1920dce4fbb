// A small stand-in for the Boomlagoon JSON plug-in, written from the game's calls.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace Boomlagoon.JSON {

	public class JSONObject {
		// Keys are kept in insertion order so ToString writes them back in the order they came.
		private readonly List<string> keys = new List<string>();
		private readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

		public JSONValue this[string key] {
			get {
				JSONValue value;
				return values.TryGetValue(key, out value) ? value : null;
			}
			set {
				if (!values.ContainsKey(key)) {
					keys.Add(key);
				}
				values[key] = value;
			}
		}

		public int keyCount {
			get { return keys.Count; }
		}

		public bool ContainsKey(string key) {
			return values.ContainsKey(key);
		}

		// Adds the key, or replaces its value when it is already there.
		public void Add(string key, JSONValue value) {
			this[key] = value;
		}

		public float GetNumber(string key) {
			JSONValue value = this[key];
			return value == null ? 0 : value.Number;
		}

		public int GetInt(string key) {
			JSONValue value = this[key];
			return value == null ? 0 : value.Int;
		}

		public bool GetBoolean(string key) {
			JSONValue value = this[key];
			return value != null && value.Boolean;
		}

		public string GetString(string key) {
			JSONValue value = this[key];
			return value == null ? null : value.Str;
		}

		public JSONObject GetObject(string key) {
			JSONValue value = this[key];
			return value == null ? null : value.Obj;
		}

		public JSONArray GetArray(string key) {
			JSONValue value = this[key];
			return value == null ? null : value.Array;
		}

		// Returns null when the text is not JSON or its top level is not an object.
		public static JSONObject Parse(string text) {
			if (text == null) {
				return null;
			}
			try {
				using (JsonDocument document = JsonDocument.Parse(text)) {
					if (document.RootElement.ValueKind != JsonValueKind.Object) {
						return null;
					}
					return JSONValue.FromElement(document.RootElement).Obj;
				}
			} catch (JsonException) {
				return null;
			} catch (FormatException) {
				// JsonElement.GetDouble documents this for a number it cannot read.
				return null;
			}
		}

		public override string ToString() {
			StringBuilder builder = new StringBuilder();
			Write(builder);
			return builder.ToString();
		}

		internal void Write(StringBuilder builder) {
			builder.Append('{');
			for (int i = 0; i < keys.Count; i++) {
				if (i > 0) {
					builder.Append(',');
				}
				JSONValue.WriteString(builder, keys[i]);
				builder.Append(':');
				JSONValue.Write(builder, values[keys[i]]);
			}
			builder.Append('}');
		}
	}
}
