/*
 * Spawns a fixed pool of hidden missiles and, while the player is inside the jelly zone, launches
 * one idle missile every tenth of a second toward ground a little ahead of the player. The zone
 * entry and exit and the player reference come from MailBox events. The coroutine started in Start
 * runs for the object's lifetime and checks IsActivated on each tick.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;
using System.Collections;

public class JellyAnimation : MonoBehaviour {
	private Transform _transform;

	public GameObject JellyMissilePrefab;

	public int MissileCount = 4;
	private List<GameObject> Missiles;

	public int difficulty;

	public GameObject _playerRef;

	private bool IsActivated;

	void Start() {
		_transform = transform;
		Missiles = new List<GameObject>();

		MailBox.Instance.EnteredJellyZoneArea += ActivateAttack;
		MailBox.Instance.LeftJellyZoneArea += DeactivateAttack;
		MailBox.Instance.AssignPlayerControls += GetPlayer;


		for(int i = 0; i < MissileCount; i++) {
			Missiles.Add(Instantiate(JellyMissilePrefab, _transform.position, Quaternion.identity) as GameObject);
			Missiles[i].renderer.enabled = false;
		}

		StartCoroutine(ActivateMissiles());
	}

	void GetPlayer(Transform player) {
		_playerRef = player.gameObject;
	}

	void ActivateAttack(Collider who) {
		// The player is matched by name, and _playerRef must already be set by GetPlayer or this
		// dereference fails.
		if(who.name == _playerRef.name)
			IsActivated = true;
	}

	void DeactivateAttack(Collider who) {
		if(who.name == _playerRef.name)
			IsActivated = false;
	}

	IEnumerator ActivateMissiles() {
		int i = 0; 
		Vector3 normal = Vector3.zero ;
		while(true) {
            float yPos = 0f;

			if(IsActivated) {
				foreach(var go in Missiles) {
					JellyMissile missile = go.GetComponent<JellyMissile>();
					// The break below means only the first missile whose isReady is false is
					// launched per tick.
					if(!missile.isReady) {
						// The ray starts 6 units above the player and 2.5 to 6 units ahead in z.
						// Only ground with normal.y above 0.6 (about 53 degrees of slope or less)
						// sets the target height.
						float zPos = Random.Range(2.5f, 6f);
						RaycastHit hitInfo;
						if(Physics.Raycast(new Vector3(_playerRef.transform.position.x, _playerRef.transform.position.y + 6, _playerRef.transform.position.z + zPos), Vector3.down, out hitInfo)) {
							if(hitInfo.normal.y > 0.6f) {
								yPos = hitInfo.point.y;
								normal = hitInfo.normal;
                                Debug.Log("TARGET"+yPos.ToString());
							}
						} 

						// Without an acceptable hit, yPos stays 0 for this tick, and normal keeps
						// its value from an earlier tick.
						missile.Initiate(_transform.position, new Vector3(Random.Range(-0.15f, 0.15f), 0f, 0f), new Vector3(Random.Range(-0.05f, 0.05f), yPos, 0f), zPos, normal);

						break;
					}
				}
			}

			yield return new WaitForSeconds(.1f);
		} 
	}
}
