// Engine stand-in: UnityEngine.Random (the engine's global random numbers).
namespace UnityEngine {
	public sealed class Random {
		static System.Random s_Random = new System.Random();
		static int s_Seed;

		Random() {}

		// Setting the seed restarts the sequence, so runs can be repeated.
		public static int seed {
			get { return s_Seed; }
			set { s_Seed = value; s_Random = new System.Random(value); }
		}

		// 0..1, both ends included.
		public static float value { get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); } }

		// min..max, both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min..max-1: the upper bound is excluded; min when max <= min.
		public static int Range(int min, int max) { return max > min ? s_Random.Next(min, max) : min; }
	}
}
