// Engine stand-in: UnityEngine.Gizmos, editor drawing; nothing is drawn at run time.
namespace UnityEngine {
	public static class Gizmos {
		public static Color color;

		public static void DrawWireCube(Vector3 center, Vector3 size) {
		}
	}
}
