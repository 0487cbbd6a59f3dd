// Engine stand-in: UnityEngine.Screen, the device screen whose size the host sets.
namespace UnityEngine {
	public static class Screen {
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static float dpi { get; internal set; }
	}
}
