/*
 * While a non-kinematic rigidbody stays inside the box trigger, adds velocity along the object's
 * rotated up axis, scaled by how far the body is from the object's start position compared with
 * the box height.
 */
using UnityEngine;

public class PusherObstacle : MonoBehaviour {
	public GameObject[] IdleParticles;

	public float FloatForce = 1.2f;

	private Rigidbody _rigidbody;
	private Vector3 _position;
	private float _sizeY;
	private Vector3 _direction;

	void Start() {
		_sizeY = GetComponent<BoxCollider>().size.y;
		_position = transform.position;
		_direction = transform.rotation * Vector3.up;

		BaseClasses.CreateObjectInherited(ref IdleParticles, transform);
	}

	void OnTriggerStay(Collider other) {
		// This field is overwritten on every call and carries nothing between calls.
		_rigidbody = other.rigidbody;

		if(_rigidbody == null)
			return;
		if(other.rigidbody.isKinematic)
			return;

		// Example: box height 4, body 1 unit away, FloatForce 1.2 gives (4 - 1) * 1.2 = 3.6 added
		// per physics step. The distance is straight-line, not along the axis, and beyond 4 units
		// the push becomes negative.
		float relativePosition = _sizeY - Vector3.Distance(_rigidbody.position, _position);
		_rigidbody.velocity += _direction * relativePosition * FloatForce;
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		BoxCollider box = collider as BoxCollider;
		Gizmos.DrawWireCube(transform.position + box.center, box.size);
	}
}
