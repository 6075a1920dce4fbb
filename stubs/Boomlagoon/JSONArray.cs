// A small stand-in for the Boomlagoon JSON plug-in, written from the game's calls.
using System.Collections.Generic;
using System.Text;

namespace Boomlagoon.JSON {

	public class JSONArray {
		private readonly List<JSONValue> values = new List<JSONValue>();

		public JSONValue this[int index] {
			get { return values[index]; }
		}

		public int Length {
			get { return values.Count; }
		}

		public void Add(JSONValue value) {
			values.Add(value);
		}

		public override string ToString() {
			StringBuilder builder = new StringBuilder();
			Write(builder);
			return builder.ToString();
		}

		internal void Write(StringBuilder builder) {
			builder.Append('[');
			for (int i = 0; i < values.Count; i++) {
				if (i > 0) {
					builder.Append(',');
				}
				JSONValue.Write(builder, values[i]);
			}
			builder.Append(']');
		}
	}
}
