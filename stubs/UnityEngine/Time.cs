// Engine stand-in: UnityEngine.Time. The host loop advances it; realtimeSinceStartup counts the
// host's frame times unscaled, so runs are repeatable.
namespace UnityEngine {
	public static class Time {
		internal static float frameDeltaTime, levelLoadTime;
		internal static bool inFixedStep;
		/// <summary>
		/// This value is not switched to fixedTime inside fixed steps. In Unity, Time.time read in
		/// FixedUpdate gives fixedTime.
		/// </summary>
		public static float time { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;

		public static float deltaTime {
			get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; }
		}

		public static float timeSinceLevelLoad {
			get { return time - levelLoadTime; }
		}

		internal static void Reset() {
			time = fixedTime = unscaledDeltaTime = realtimeSinceStartup = frameDeltaTime = levelLoadTime = 0f;
			frameCount = 0;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}
