// Engine stand-in: UnityEngine.RaycastHit, where a ray met a collider.
namespace UnityEngine {
	public struct RaycastHit {
		Vector3 _point, _normal;
		float _distance;
		Collider _collider;

		internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider) {
			_point = point;
			_normal = normal;
			_distance = distance;
			_collider = collider;
		}

		public Vector3 point {
			get { return _point; }
		}

		public Vector3 normal {
			get { return _normal; }
		}

		public float distance {
			get { return _distance; }
		}

		public Collider collider {
			get { return _collider; }
		}

		public Transform transform {
			// This is always the collider's transform. Unity gives an attached rigidbody's
			// transform first.
			get { return _collider != null ? _collider.transform : null; }
		}
	}
}
