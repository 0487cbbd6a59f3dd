// Engine stand-in: UnityEngine.LayerMask (a bit mask of layers, with the built-in layer names).
namespace UnityEngine {
	public struct LayerMask {
		int m_Mask;

		// The engine's built-in layers; the others are unnamed.
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		// Layer index for a name, -1 when no layer has that name.
		public static int NameToLayer(string layerName) {
			for (int i = 0; i < s_Names.Length; i++)
				if (s_Names[i] != null && s_Names[i] == layerName) return i;
			return -1;
		}
	}
}
