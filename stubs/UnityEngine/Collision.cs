// Engine stand-in: UnityEngine.Collision, what OnCollisionEnter receives: the collider hit.
namespace UnityEngine {
	public class Collision {
		readonly Collider _collider;

		internal Collision(Collider collider) {
			_collider = collider;
		}

		public Collider collider {
			get { return _collider; }
		}
	}
}
