// Engine stand-in: UnityEngine.Camera, a view of the world onto the whole screen (Screen.width x
// Screen.height pixels, origin bottom-left) with perspective or orthographic projection.
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;

		// The first enabled camera on an active scene object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject go in World.SceneObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (Camera c in go.GetComponents<Camera>())
							if (c.enabled) return c;
				return null;
			}
		}

		public bool isOrthoGraphic {
			get { return orthographic; }
			set { orthographic = value; }
		}

		public float aspect {
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		// Half the view's height at one unit of distance (perspective) or in all (orthographic).
		float HalfHeight(float distance) {
			return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		// x, y in 0..1 across the view, z the distance along the camera's forward axis.
		public Vector3 WorldToViewportPoint(Vector3 position) {
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float halfHeight = HalfHeight(local.z);
			if (Mathf.Abs(halfHeight) < 1e-7f) return new Vector3(0f, 0f, local.z);
			return new Vector3(local.x / (halfHeight * aspect) * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Transform t = transform;
			float halfHeight = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfHeight * aspect, (position.y * 2f - 1f) * halfHeight, position.z);
			return t.position + t.rotation * local;
		}

		// Pixels, z the distance along the camera's forward axis.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		// The point at distance z in front of the camera under the screen pixel (x, y); a
		// perspective camera gives its own position for z = 0.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}

		// From the near clip plane through the screen pixel, towards the far plane.
		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(near, (far - near).normalized);
		}
	}
}
