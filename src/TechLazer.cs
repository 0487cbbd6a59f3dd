/*
 * Fires a timed laser when MailBox reports the player entering a lazer zone with a platform. A
 * LineRenderer runs from this object to a moving end point that the one-shot effects and
 * laser_hitbox follow. The coroutine moves through stages by elapsed time: it grows and extends to
 * the left target, sweeps to the mirrored right target while shaking the camera and marking the
 * platform, shrinks, then hides everything. inMotion blocks new shots until the last stage clears
 * it.
 */
using UnityEngine;
using System.Collections;

public class TechLazer : MonoBehaviour {
	public AudioClip LazerHitSound;

    public float LazerSoundVolume = 0.5f;
    public GameObject laser_hitbox;
    public OneShotObjects[] LazerHitLoopShot = new OneShotObjects[0];

	private LineRenderer _lineRenderer;
	private GameObject _playerRef;
    private Transform _transform;
    private TechPlatform _techPlatform;
    private bool inMotion = false;

	public float ellapsed;

	void Start() {
		_lineRenderer = gameObject.GetComponent<LineRenderer>();
        
        _transform = transform;

		//Set Parent to this platform, so if it breaks, they are gone.
		_lineRenderer.transform.parent = _transform;

		MailBox.Instance.EnteredLazerZoneArea += TriggerLazer;
		MailBox.Instance.AssignPlayerControls += GetPlayer;

		BaseClasses.CreateObjectInherited(LazerHitLoopShot, _transform);

		_lineRenderer.SetPosition(0, _transform.position);
		_lineRenderer.SetPosition(1, _transform.position);
		// Zero width with both points at this object keeps the beam invisible until it fires.
		_lineRenderer.SetWidth(0.0f, 0.0f);

	}

    void TriggerLazer(Collider other, Transform obj) {
		// _playerRef must already be set by GetPlayer, and only a collider with the player's name
		// starts a shot.
		if(other.name == _playerRef.name) {
			if(inMotion)
				return;
			inMotion = true;
            
            AudioSource.PlayClipAtPoint(LazerHitSound, transform.position, LazerSoundVolume);
			// This is null if the passed object has no TechPlatform, which the sweep stage checks
			// for.
			_techPlatform = obj.gameObject.GetComponent<TechPlatform>();
			StartCoroutine(LazerUpdate(obj));
		
		}
	}

	IEnumerator LazerUpdate(Transform platform) {
		float time = Time.time;

		float SpurtDuration = 0.6f;
		// Timeline in seconds: extend until 0.6, sweep until 1.45 to 1.55, shrink until 1.8, then
		// finish.
		float TargetHit = 1.35f + Random.Range(0.1f, 0.2f); //How long it takes to reach target.
		float ReturnStart = 1.8f; //When does it start to retract.

		float width = 0f;
        float lazerTargetZ = platform.position.z + Random.Range(-0.1f, 0.3f);
		Vector3 destination = Vector3.zero;

		// With randomDelay at 0, the clamped wait below is zero seconds.
		float randomDelay = 0f;

		//Use this delay for offsetting the tech lazer to make it more random + test wibble effect
		yield return new WaitForSeconds(Mathf.Clamp(randomDelay, 0f, 0.25f));
		// x is a fixed world value rather than relative to this object. y follows the platform and
		// z the randomized target.
		Vector3 leftDestination = new Vector3(-0.7f, platform.position.y, lazerTargetZ);
		Vector3 rightDestination = leftDestination;
		float maxWidth = 0.1f;

		//way how to wibble left-right sweep
		rightDestination[0] *= -1;

		_lineRenderer.enabled = true;

		bool shake = false;

		BaseClasses.SetOneShotState(LazerHitLoopShot, true);

		foreach(OneShotObjects shot in LazerHitLoopShot) {
			shot.OneShotObject.active = true;
		}

		laser_hitbox.active = true;

		while(true) {
			ellapsed = Time.time - time;
			_lineRenderer.SetPosition(0, _transform.position);
            
			if(ellapsed < SpurtDuration) {
				// Width grows quadratically: at 0.3 s, (0.09 / 0.6) * 2 = 0.3, giving width 0.03,
				// and it reaches full width near 0.55 s. An elapsed time exactly at a stage
				// boundary matches no branch, so that step only waits.
				width = Mathf.Lerp(0f, maxWidth, Mathf.Clamp((ellapsed*ellapsed)/SpurtDuration*2f, 0f, 1f));
				_lineRenderer.SetWidth(width, width);

				destination = Vector3.Lerp(_transform.position, leftDestination, ellapsed/SpurtDuration);

				foreach(OneShotObjects shot in LazerHitLoopShot) {
					shot.OneShotObject.transform.position = destination;
				}
				laser_hitbox.transform.position = destination;
				_lineRenderer.SetPosition(1, destination);
			}
			else if(ellapsed > SpurtDuration && ellapsed < TargetHit) {
				if(!shake) {
					shake = true;
					CameraControls.RunEarthQuakeForLength(0.9f);
					if(_techPlatform != null) {
						_techPlatform.SetTargetPlatform();
					}
					else
						Debug.Log("ERROR: This is not attached to object with TechPlatform component");
				}
			
				// This lerps from the current end point rather than from leftDestination, with a
				// growing t, so the end eases toward the right target and arrives when t reaches 1
				// at TargetHit.
				destination = Vector3.Lerp(destination, rightDestination, (ellapsed - SpurtDuration)/(TargetHit - SpurtDuration));

				foreach(OneShotObjects shot in LazerHitLoopShot) {
					shot.OneShotObject.transform.position = destination;
				}
				laser_hitbox.transform.position = destination;

				_lineRenderer.SetPosition(1, destination);
			}
			else if(ellapsed > TargetHit && ellapsed < ReturnStart) {
				foreach(OneShotObjects shot in LazerHitLoopShot) {
					shot.OneShotObject.transform.position = destination;
				}

				laser_hitbox.transform.position = destination;
				
				// Width falls linearly from 0.1 to 0 between TargetHit and 1.8 s while the end
				// point holds still.
				width = Mathf.Lerp(maxWidth, 0f, (ellapsed - TargetHit)/(ReturnStart - TargetHit));
				_lineRenderer.SetWidth(width, width);
			}
			else if(ellapsed > ReturnStart) {
				BaseClasses.SetOneShotState(LazerHitLoopShot, false);

				foreach(OneShotObjects shot in LazerHitLoopShot) {
					shot.OneShotObject.transform.position = destination;
					laser_hitbox.transform.position = destination;
					// Expects every one-shot object to carry an iTween component.
					shot.OneShotObject.GetComponent<iTween>().isRunning = false;
					shot.OneShotObject.active = false;
				}
				laser_hitbox.active = false;

				// Clearing inMotion lets the next zone entry fire again.
				inMotion = false;
				_lineRenderer.enabled = false;
				break;
			}

			// Steps follow the physics rate, while elapsed time is read from Time.time.
			yield return new WaitForFixedUpdate();
		}
	}

	public void GetPlayer (Transform player) {
		_playerRef = player.gameObject;
	}
}
