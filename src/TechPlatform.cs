/*
 * Platform that, once targeted and allowed to fall, waits half a second and then moves down at 6
 * units per second until its y drops below -3.
 */
using UnityEngine;
using System.Collections;

public class TechPlatform : MonoBehaviour {
	protected Transform _transform;
	protected Renderer _renderer;
	private bool isTarget;

	public bool canFallOff = true;

	void Start() {
		_transform = transform;
		_renderer = renderer;
	}

	public virtual void SetTargetPlatform() {
		// With canFallOff false, nothing changes and the platform stays put.
		if(canFallOff) {
			isTarget = true;
			StartCoroutine(GoDown());
		}
	}

	public virtual IEnumerator GoDown() {
		float DownAnchor = 0.6f;
		float startTime = Time.time;
		float ellapsed = 0f;

		yield return new WaitForSeconds(0.5f);
		Debug.Log("GOING DOWN");
		
		while(true) {
			// Translate defaults to local space, so "down" follows the platform's own rotation.
			_transform.Translate(Vector3.down*6f*Time.deltaTime);
			if(_transform.position.y < -3f) {
				yield break;
			}

			yield return new WaitForFixedUpdate();
		}
	}
}
