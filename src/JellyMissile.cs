/*
 * Flies a missile along an arc from above a launch point down to a spot near the player, waits,
 * then explodes. Start reparents the missile under a new container, and all movement and aiming
 * act on that container. Initiate starts MissileUpdate, which hands off to MissileExplode, which
 * calls Reset. Initiate needs Start to have run and the player to have been assigned through
 * GetPlayer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JellyMissile : MonoBehaviour
{
		private Transform _transform;
		private Renderer _renderer;
		private GameObject _playerRef;
		public float ellapsed;
		private float zPos;
		public AudioClip MissileHitSound;
		public bool isReady;
		public bool isLooking;
		private GameObject parentContainer;
		private Vector3 normal;
		public OneShotObjects[] ExplosionObjectOneShot = new OneShotObjects[0];
		private float InitialMissileSpeed = 2.0f;
		private float TrackingMissileSpeed = 5.0f;
		private float FireAnchorTime = 1.5f;
		private float ExplosionRadius = 0.2f;
		private Vector3 _targetVelocity = Vector3.zero;
		private Vector3 _targetPosition = Vector3.zero;
		private Vector3 _offsetVec = new Vector3(90, 180, 180);
		public float MissileSoundVolume = 0.5f;

		void Awake ()
		{
				_transform = transform;
				_renderer = gameObject.renderer;
				MailBox.Instance.AssignPlayerControls += GetPlayer;
		}

		// Use this for initialization
		void Start ()
		{	
				parentContainer = new GameObject ();
				parentContainer.name = _transform.name + " (parent)";
				BaseClasses.CreateObjectInherited (ExplosionObjectOneShot, _transform);
				_transform.localPosition = Vector3.zero;
				_transform.localEulerAngles += _offsetVec;
				_transform.parent = parentContainer.transform;
		}

		public void GetPlayer (Transform  player)
		{
				_playerRef = player.gameObject;
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (!isReady)
						return;
				if (isLooking) {
						// In flight the container faces the target; afterwards it lines up with
						// the surface normal passed to Initiate.
						parentContainer.transform.LookAt (_targetPosition);
				} else {
						parentContainer.transform.rotation = Quaternion.LookRotation (normal);
				}
		}

		public void Initiate (Vector3 roboPos, Vector3 offset, Vector3 targetOffset, float zTarget, Vector3 normal)
		{
				Vector3 newPos = roboPos + offset;
				newPos [1] += 3;
				parentContainer.transform.position = newPos;
				_renderer.enabled = true;
				zPos = zTarget;
				isReady = true;
				this.normal = normal;
				StartCoroutine (MissileUpdate (targetOffset));
		}

		public void Reset ()
		{
				// Compares squared lengths: with a radius of 0.2, the player is hit when within
				// 0.04 squared units of the missile.
				if ((_playerRef.transform.position - _transform.position).sqrMagnitude < (ExplosionRadius * ExplosionRadius))
						MailBox.Instance.InvokeHitSpike (_playerRef.collider);
				BaseClasses.SetOneShotState (ExplosionObjectOneShot, true);
				AudioSource.PlayClipAtPoint (MissileHitSound, transform.position, MissileSoundVolume);
				isReady = false;
				_renderer.enabled = false;
		}

		IEnumerator MissileExplode ()
		{
				float startTime = Time.time;
				while (true) {
						ellapsed = Time.time - startTime;
						yield return new WaitForFixedUpdate ();
						// Explodes once more than FireAnchorTime (1.5 s) has passed since the
						// missile landed.
						if (ellapsed > FireAnchorTime) {
								Reset ();
								_transform.localEulerAngles -= new Vector3 (0, 180, 0);
								yield break;
						}
				}
		}

		IEnumerator MissileUpdate (Vector3 targetOffset)
		{
				_targetPosition = _playerRef.transform.position + targetOffset;
				// The target keeps the player's x, takes its height from targetOffset alone, and
				// is shifted in z by the zTarget given to Initiate.
				_targetPosition [1] = 0 + targetOffset.y;
				_targetPosition [2] += zPos;
				// Slerping between the two points shifted by arcVec and then adding arcVec back
				// bends the path into a curve around arcVec instead of a straight line.
				Vector3 arcVec = (_targetPosition + parentContainer.transform.position) * 0.06f;
				arcVec [1] -= 3;
				Vector3 startPos = parentContainer.transform.position - arcVec;
				Vector3 endPos = _targetPosition - arcVec;
				float start = Time.time;
				float Ylimit = _targetPosition [1] + 0.06f;
				isLooking = true;
				while (parentContainer.transform.position.y > Ylimit) {
						ellapsed = Time.time - start;
						// The curve's parameter reaches 1 after 2.5 seconds; the loop ends once
						// the container drops to within 0.06 of the target height.
						parentContainer.transform.position = Vector3.Slerp (startPos, endPos, ellapsed / 2.5f);
						parentContainer.transform.position += arcVec;
						yield return new WaitForFixedUpdate ();
				}
				isLooking = false;
				parentContainer.transform.position = new Vector3 (parentContainer.transform.position.x, targetOffset.y + 0.028f, parentContainer.transform.position.z);
				// Flipped 180 degrees for the wait before the explosion; MissileExplode turns it
				// back after Reset.
				_transform.localEulerAngles += new Vector3 (0, 180, 0);
				StartCoroutine (MissileExplode ());
		}
}
