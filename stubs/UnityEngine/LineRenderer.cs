// Engine stand-in: UnityEngine.LineRenderer, a line drawn through positions, kept as data.
namespace UnityEngine {
	public class LineRenderer : Renderer {
		// The engine's new line runs from the origin one unit forward, one unit wide.
		[SerializeField] Vector3[] _positions = { Vector3.zero, Vector3.forward };
		[SerializeField] float _startWidth = 1f;
		[SerializeField] float _endWidth = 1f;

		public void SetPosition(int index, Vector3 position) {
			if (index < 0 || index >= _positions.Length) {
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			_positions[index] = position;
		}

		public void SetWidth(float start, float end) {
			_startWidth = start;
			_endWidth = end;
		}
	}
}
