// A small stand-in for the Boomlagoon JSON plug-in, written from the game's calls.
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Boomlagoon.JSON {

	internal enum JSONValueType {
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	}

	public class JSONValue {
		private string str;
		private double number;
		private JSONObject obj;
		private JSONArray array;
		private bool boolean;

		internal JSONValueType Type { get; private set; }

		// Each accessor gives the default (0, false or null) when the value holds another type.
		public string Str { get { return str; } }
		public float Number { get { return (float)number; } }
		public int Int { get { return (int)number; } }
		public bool Boolean { get { return boolean; } }
		public JSONObject Obj { get { return obj; } }
		public JSONArray Array { get { return array; } }

		private JSONValue(JSONValueType type) {
			Type = type;
		}

		private JSONValue(double number) {
			Type = JSONValueType.Number;
			this.number = number;
		}

		public static implicit operator JSONValue(string value) {
			if (value == null) {
				return new JSONValue(JSONValueType.Null);
			}
			JSONValue result = new JSONValue(JSONValueType.String);
			result.str = value;
			return result;
		}

		public static implicit operator JSONValue(float value) {
			// Going through the shortest text form stores 0.1f as 0.1, so it is written back as 0.1.
			return new JSONValue(double.Parse(value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
		}

		public static implicit operator JSONValue(int value) {
			return new JSONValue((double)value);
		}

		public static implicit operator JSONValue(bool value) {
			JSONValue result = new JSONValue(JSONValueType.Boolean);
			result.boolean = value;
			return result;
		}

		public static implicit operator JSONValue(JSONObject value) {
			if (value == null) {
				return new JSONValue(JSONValueType.Null);
			}
			JSONValue result = new JSONValue(JSONValueType.Object);
			result.obj = value;
			return result;
		}

		public static implicit operator JSONValue(JSONArray value) {
			if (value == null) {
				return new JSONValue(JSONValueType.Null);
			}
			JSONValue result = new JSONValue(JSONValueType.Array);
			result.array = value;
			return result;
		}

		public static explicit operator int(JSONValue value) {
			return value.Int;
		}

		public override string ToString() {
			StringBuilder builder = new StringBuilder();
			Write(builder, this);
			return builder.ToString();
		}

		internal static JSONValue FromElement(JsonElement element) {
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				JSONObject obj = new JSONObject();
				foreach (JsonProperty property in element.EnumerateObject()) {
					obj[property.Name] = FromElement(property.Value);
				}
				return obj;
			case JsonValueKind.Array:
				JSONArray array = new JSONArray();
				foreach (JsonElement item in element.EnumerateArray()) {
					array.Add(FromElement(item));
				}
				return array;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return new JSONValue(element.GetDouble());
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return new JSONValue(JSONValueType.Null);
			}
		}

		internal static void Write(StringBuilder builder, JSONValue value) {
			if (value == null) {
				builder.Append("null");
				return;
			}
			switch (value.Type) {
			case JSONValueType.String:
				WriteString(builder, value.str);
				break;
			case JSONValueType.Number:
				if (double.IsNaN(value.number) || double.IsInfinity(value.number)) {
					// JSON has no text for these.
					builder.Append("null");
				} else {
					builder.Append(value.number.ToString("R", CultureInfo.InvariantCulture));
				}
				break;
			case JSONValueType.Object:
				value.obj.Write(builder);
				break;
			case JSONValueType.Array:
				value.array.Write(builder);
				break;
			case JSONValueType.Boolean:
				builder.Append(value.boolean ? "true" : "false");
				break;
			default:
				builder.Append("null");
				break;
			}
		}

		internal static void WriteString(StringBuilder builder, string text) {
			builder.Append(JsonSerializer.Serialize(text));
		}
	}
}
