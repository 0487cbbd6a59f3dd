// Engine stand-in: UnityEngine.Resources. Load gives the object the host registered under the
// name, else an AudioClip for a placeholder file of that name in the Resources folder, else null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Resources {
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
		internal static string folder = FindFolder();

		// The nearest Resources folder above the binary, else above the working folder.
		static string FindFolder() {
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
					string candidate = Path.Combine(dir.FullName, "Resources");
					if (Directory.Exists(candidate)) return candidate;
				}
			return null;
		}

		public static Object Load(string path) {
			Object obj;
			if (registered.TryGetValue(path, out obj)) return obj;
			AudioClip clip;
			if (clips.TryGetValue(path, out clip)) return clip;
			if (folder == null || !Directory.EnumerateFiles(folder, path + ".*").Any()) return null;
			clip = new AudioClip { name = path };
			clips[path] = clip;
			return clip;
		}
	}
}
