// Engine stand-in: UnityEngine.PlayerPrefs, kept in memory and written to the file the host names
// (one "key<TAB>type<TAB>value" line each) at the end of a frame that changed it, so saved data
// outlives a run.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;
		static bool changed;

		internal static void Open(string path) {
			Flush();
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = parts[0].Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\\\", "\\");
				string text = parts[2].Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\\\", "\\");
				if (parts[1] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else values[key] = text;
			}
		}

		static string Escape(string s) {
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
		}

		// Writes what changed since the last write; the loop calls it at the end of each frame.
		internal static void Flush() {
			if (changed) Save();
		}

		public static void Save() {
			changed = false;
			if (file == null) return;
			File.WriteAllLines(file, values.Select(kv => Escape(kv.Key) + "\t" + (kv.Value is int ? "i" : "s") + "\t"
				+ Escape(string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value))));
		}

		static void Set(string key, object value) {
			values[key] = value;
			changed = true;
		}

		public static void SetInt(string key, int value) {
			Set(key, value);
		}

		public static void SetString(string key, string value) {
			Set(key, value);
		}

		public static int GetInt(string key, int defaultValue = 0) {
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key) {
			changed |= values.Remove(key);
		}
	}
}
