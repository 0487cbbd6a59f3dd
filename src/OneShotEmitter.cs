/*
 * Emits one burst from the attached ParticleEmitter each time the component is enabled after
 * Start, optionally after DelayBeforeEmitting. It then disables itself so the next enable fires
 * again.
 */
using UnityEngine;

public class OneShotEmitter : MonoBehaviour {
	public float DelayBeforeEmitting = 0f;
	private ParticleEmitter _emitter;
	// Use this for initialization
	private bool _enabled;
	void Start () {
		_emitter = GetComponent<ParticleEmitter>();
		_enabled = true;
		enabled = false;
	}
	
	void OnEnable() {
		if (_enabled == false) {
			return;
		}
		if (DelayBeforeEmitting > 0) {
			Invoke("DoEmission", DelayBeforeEmitting);
		} else {
			DoEmission();
		}
	}
	private void DoEmission() {
		_emitter.Emit();
		enabled = false;
	}
}
