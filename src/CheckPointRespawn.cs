/*
 * Checkpoint that gives each registered character a respawn point when it enters the trigger,
 * using the character's x at its first entry and the checkpoint's own y and z. Player and
 * character colliders arrive through the MailBox events subscribed in Start, and each new player
 * assignment clears the stored points. Only the player's entry plays the particles and the sound.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CheckPointRespawn : MonoBehaviour {
	private Vector3 _respawnPosition;

	public OneShotObjects[] SpawnParticles = new OneShotObjects[0];
	public AudioClip PlaySound;

	private Collider _player;
	private List<Collider> _characters = new List<Collider>();

	private Vector3 gizmoSize = new Vector3(3f, 3f, 0.5f);
	void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(transform.position, gizmoSize);
	}

	private Dictionary<string, Vector3> CharacterEnterRespawnPoints = new Dictionary<string, Vector3>();

	void Start() {
		BaseClasses.CreateObjectInherited(SpawnParticles, transform);
		MailBox.Instance.AssignPlayerControls += AssignPlayerTarget;
		MailBox.Instance.NewCharacterCreated += AddCharacters;
		_respawnPosition = transform.position;
	}

	void AssignPlayerTarget(Transform player) {
		CharacterEnterRespawnPoints.Clear();
		_player = player.collider;
	}
	void AddCharacters(GameObject rootplayer) {
		_characters.Add(rootplayer.collider);
    }

	void OnTriggerEnter(Collider other) {
		// The Where/Select yields one item for each list entry equal to other, so a collider added
		// twice runs the body twice.
		foreach(CharacterBaseMovement character in _characters.Where(character => character == other).Select(character => other.GetComponent<CharacterBaseMovement>())) {
			if(!CharacterEnterRespawnPoints.ContainsKey(other.name)) {
				// Example: entering at x = 12 with the checkpoint at (5, 2, 40) stores (12, 2,
				// 40). Later entries reuse that point, keyed by object name.
				CharacterEnterRespawnPoints[other.name] = new Vector3(other.transform.position.x, _respawnPosition.y, _respawnPosition.z);
				character.RespawnPoint = new Vector3(other.transform.position.x, _respawnPosition.y, _respawnPosition.z);
			}
			else if(CharacterEnterRespawnPoints.ContainsKey(other.name)) {
				character.RespawnPoint = CharacterEnterRespawnPoints[other.name];
			}

			// return exits the whole handler, so a non-player character skips the effects.
			if(other != _player)
				return;

			BaseClasses.SetOneShotState(SpawnParticles, true);
			AudioGameMaster.PlaySoundEffect(PlaySound);
		}
	}
}
