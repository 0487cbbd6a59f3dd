/*
 * Reports a spike hit through MailBox when a rigidbody, entering by trigger or by collision, moves
 * faster along z than MinimumSpeedToCrash in either direction.
 */
using UnityEngine;

public class SpikeTrapRespawn : MonoBehaviour {
	public float MinimumSpeedToCrash;

	void OnTriggerEnter(Collider other) {
		Rigidbody rb = other.rigidbody;

		if(rb == null)
			return;

		// Example: with a minimum of 5, a z speed of -6 reports a hit and 5 does not.
		if(Mathf.Abs(rb.velocity.z) <= MinimumSpeedToCrash) {
			return;
		}

		MailBox.Instance.InvokeHitSpike(other);
	}

	void OnCollisionEnter(Collision other) {
		Rigidbody rb = other.collider.rigidbody;
		
		if(rb == null)
			return;
		
		if(Mathf.Abs(rb.velocity.z) <= MinimumSpeedToCrash) {
			return;
		}
		
		MailBox.Instance.InvokeHitSpike(other.collider);
	}
}
