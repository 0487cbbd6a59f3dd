// Engine stand-in: UnityEngine.Application. Scenes are the ones the host registers; a load
// happens at the end of the frame.
using System.Collections.Generic;

namespace UnityEngine {
	public enum RuntimePlatform {
		WindowsPlayer,
		LinuxPlayer
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static bool isPlaying {
			get { return true; }
		}

		public static void LoadLevel(string name) {
			World.pendingLevels.Add(new KeyValuePair<string, bool>(name, false));
		}

		public static void LoadLevelAdditive(string name) {
			World.pendingLevels.Add(new KeyValuePair<string, bool>(name, true));
		}
	}
}
