/*
 * Sends MailBox ramp enter and exit messages for colliders that are themselves triggers, carrying
 * a force along the ramp's forward axis scaled by SpeedIncrease.
 */
using UnityEngine;

public class RampBoostAlt : MonoBehaviour {
    public float SpeedIncrease = 1f;

	private Vector3 _rampForce = Vector3.zero;
    void Start() {
		_rampForce = transform.rotation * Vector3.forward * SpeedIncrease;
	}

	void OnTriggerEnter(Collider other){
        // Solid colliders are skipped.
        if(!other.isTrigger)
            return;
		MailBox.Instance.InvokeEnteredRamp(_rampForce, other.collider);
	}

	void OnTriggerExit(Collider other){
        if(!other.isTrigger)
            return;
		MailBox.Instance.InvokeExitedRamp(_rampForce, other.collider);
	}
}
