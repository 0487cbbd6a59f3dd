/*
 * Collectible handled on trigger. A collider matching the shared player collider gets the effect
 * for the pickup's type, while any other collider only reacts to a SlowDown pickup. The clips and
 * the player collider are static and shared by every pickup. Awake loads the clips once and
 * subscribes to player assignment, and Start announces the pickup and spawns its effects. Each
 * handled case plays a sound, sends a MailBox message, starts the destroy effects and removes the
 * object.
 */
using UnityEngine;

public class PickUpObject : MonoBehaviour {
	public enum PickUpType  {
		Orb,
		Coin,
		Mark,
		SlowDown,
		Bomb
	}

	public GameObject[] IdleParticles = new GameObject[0];

	public EmitterObjects[] PickUpAutoDestroyParticles;
	public OneShotObjects[] PickUpAutoDestroyMeshes;

	public PickUpType MyPickUpType;
	/// <summary>
	/// Serves as the score amount for Orb, Coin and Mark, and as the slow-down amount for SlowDown.
	/// </summary>
	public int AddPointsToScoreOrSlowDownTime;

	private Transform _transform;

	private static Collider _player;
	private static CharacterHoverMechanic _hover;
	
	private static AudioClip _coinSound;
	private static AudioClip _orbSound;
	private static AudioClip _markSound;
	private static AudioClip _slowDownSound;
	private static AudioClip _bombPickup;
	
	void Awake() {
		if(_coinSound == null)
			_coinSound = Resources.Load("coin") as AudioClip;
		if(_orbSound == null)
			_orbSound = Resources.Load("orb") as AudioClip;
		if(_markSound == null)
			_markSound = Resources.Load("mark") as AudioClip;
		if(_slowDownSound == null)
			_slowDownSound = Resources.Load("slowdown") as AudioClip;

		// Each Awake resets the shared _player, so the next AssignPlayerControls event resolves it
		// again.
		_player = null;
		_transform = transform;
		MailBox.Instance.AssignPlayerControls += AssignComparision;
	}
	void Start() {
		MailBox.Instance.InvokeAnnouncePickUp(MyPickUpType);

		BaseClasses.CreateObjectInherited(ref IdleParticles, _transform);
		BaseClasses.CreateObjectInherited(PickUpAutoDestroyParticles, _transform.position);
		BaseClasses.CreateObjectInherited(PickUpAutoDestroyMeshes, _transform.position);
	}

	/// <summary>
	/// The handler is static but subscribed once per pickup, so one event runs it many times. The
	/// null check makes only the first run do the lookup.
	/// </summary>
	static void AssignComparision(Transform player) {
		if(_player != null)
			return;

		_hover = player.GetComponentInChildren<CharacterHoverMechanic>();
		// The compared collider is the one on the CharacterHoverMechanic child, not on the
		// transform passed in.
		_player = _hover.GetComponent<Collider>();
	}

	void OnTriggerEnter(Collider other) {
		//Player Hit
		if(_player == other)
			ActivateObject();
		else {
			// Only SlowDown acts on non-player colliders, and it targets the collider that
			// entered.
			switch(MyPickUpType) {
				case PickUpType.SlowDown:
					AudioGameMaster.PlaySoundEffect(_slowDownSound);

					MailBox.Instance.InvokeSlowDown(other, AddPointsToScoreOrSlowDownTime);
					DestroyPickUp();
					break;
			}
		}
	}

	void ActivateObject() {
		switch(MyPickUpType) {
			case PickUpType.Mark:
				AudioGameMaster.PlaySoundEffect(_markSound);

				MailBox.Instance.InvokeRecievedPickUp(MyPickUpType, AddPointsToScoreOrSlowDownTime);
				DestroyPickUp();
				break;
			case PickUpType.Coin:
				AudioGameMaster.PlaySoundEffect(_coinSound);

				MailBox.Instance.InvokeRecievedPickUp(MyPickUpType, AddPointsToScoreOrSlowDownTime);
				DestroyPickUp();
				break;
			case PickUpType.Orb:
				AudioGameMaster.PlaySoundEffect(_orbSound);

				MailBox.Instance.InvokeRecievedPickUp(MyPickUpType, AddPointsToScoreOrSlowDownTime);
				DestroyPickUp();
				break;
			case PickUpType.SlowDown:
				AudioGameMaster.PlaySoundEffect(_slowDownSound);

				MailBox.Instance.InvokeSlowDown(_player.collider, AddPointsToScoreOrSlowDownTime);
				DestroyPickUp();
				break;
		}
	}

	/// <summary>
	/// The effects are started first, and Destroy removes this object at the end of the frame.
	/// </summary>
	void DestroyPickUp() {
		foreach(EmitterObjects go in PickUpAutoDestroyParticles) {
			go.TurnOnEmitter();
		}
		BaseClasses.SetOneShotState(PickUpAutoDestroyMeshes, true);
		Destroy(gameObject);
	}
}
