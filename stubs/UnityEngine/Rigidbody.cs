// Engine stand-in: UnityEngine.Rigidbody, a body that Physics moves each fixed step by its velocity
// and gravity (unless kinematic), and pushes out of the colliders it runs into.
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		// A MovePosition target, and the step's colliders.
		internal bool moving;
		internal Vector3 moveTarget;
		internal readonly List<Collider> parts = new List<Collider>();

		public Rigidbody() {
			Physics.bodies.Add(this);
		}

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		// Moves the body to the position at the next physics step.
		public void MovePosition(Vector3 position) {
			moveTarget = position;
			moving = true;
		}
	}
}
