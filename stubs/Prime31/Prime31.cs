// Stand-in for the plugins' Prime31 helpers: jsonDecode does the real work through System.Text.Json;
// logObject prints a dictionary's entries.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Prime31 {
	public static class Json {
		/// <summary>Objects become Hashtable, arrays ArrayList, numbers double; null when the text is no JSON.</summary>
		public static object jsonDecode(string json) {
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) return Value(doc.RootElement);
			}
			catch (JsonException) {
				return null;
			}
		}

		static object Value(JsonElement e) {
			switch (e.ValueKind) {
				case JsonValueKind.Object:
					var table = new Hashtable();
					foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Value(p.Value);
					return table;
				case JsonValueKind.Array:
					var list = new ArrayList();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(Value(item));
					return list;
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}

	public static class Utils {
		public static void logObject(object obj) {
			var dict = obj as IDictionary;
			if (dict == null) { Debug.Log(obj); return; }
			foreach (DictionaryEntry entry in dict) Debug.Log(entry.Key + ": " + entry.Value);
		}
	}
}
