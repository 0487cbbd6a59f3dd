// Engine stand-in: UnityEngine.Input. The host sets axes and touches; a touch that began or moved
// is stationary on the next frame and an ended one is gone, as on a device.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input {
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly List<Touch> current = new List<Touch>();
		static readonly List<int> shownFrom = new List<int>();

		public static float GetAxis(string axisName) {
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static Touch[] touches {
			get {
				Age();
				return current.ToArray();
			}
		}

		// The host's touch for finger id, seen from the next frame on.
		internal static void SetTouch(int id, Vector2 position, TouchPhase phase) {
			Age();
			int i = current.FindIndex(t => t.fingerId == id);
			Vector2 last = i >= 0 ? current[i].position : position;
			Touch touch = new Touch { fingerId = id, position = position, deltaPosition = position - last, phase = phase, tapCount = 1 };
			if (i >= 0) {
				current.RemoveAt(i);
				shownFrom.RemoveAt(i);
			}
			current.Add(touch);
			shownFrom.Add(Time.frameCount + 1);
		}

		// Touches shown in an earlier frame move on: began or moved become stationary, ended go.
		static void Age() {
			for (int i = current.Count - 1; i >= 0; i--) {
				if (shownFrom[i] >= Time.frameCount) continue;
				Touch t = current[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
					current.RemoveAt(i);
					shownFrom.RemoveAt(i);
					continue;
				}
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				current[i] = t;
			}
		}

		internal static void Reset() {
			axes.Clear();
			current.Clear();
			shownFrom.Clear();
		}
	}
}
