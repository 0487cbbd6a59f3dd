// Engine stand-in: UnityEngine.Rect (2D rectangle from x, y with width and height).
namespace UnityEngine {
	public struct Rect {
		float m_XMin;
		float m_YMin;
		float m_Width;
		float m_Height;

		public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }

		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		// Min edges inclusive, max edges exclusive, as in the engine.
		public bool Contains(Vector2 point) {
			return point.x >= m_XMin && point.x < m_XMin + m_Width && point.y >= m_YMin && point.y < m_YMin + m_Height;
		}

		public bool Contains(Vector3 point) { return Contains(new Vector2(point.x, point.y)); }
	}
}
