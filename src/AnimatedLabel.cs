/*
 * Plays a one-off entrance for a label. Start records the object's pose, shrinks it to zero and
 * disables the component. Each later EnableMe restores the pose and plays a sound. After
 * OnEnterDelay it shows the sprite, fires the one-shot objects and runs the animation, then
 * disables itself again after DisableAfterTime.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Sprite))]
public class AnimatedLabel : MonoBehaviour {
	public ObjectAnimation AnimationOnEnable;
	private GameObject _gameobject;
	private Transform _transform;
	private Vector3 _position;
	private Vector3 _scale;
	private Quaternion _rotation;
	public float OnEnterDelay;
	public float DisableAfterTime = 1;
	public OneShotObjects[] OneShotsOnEnable;
	public AudioClip PlayAudioOnEnable;
	public Cleaner AutomaticallyAssigned;
	private Sprite _mySprite;
	// Use this for initialization
	private bool _enabled;
	void Start () {
		_mySprite = GetComponent<Sprite>();
		// The inspector's ToPoint is an offset from the starting position; this turns it into a
		// world point once.
		AnimationOnEnable.MyMovement.ToPoint = transform.position + AnimationOnEnable.MyMovement.ToPoint;
		_gameobject = gameObject;
		_transform = transform;
		_position = _transform.position;
		_rotation = _transform.rotation;
		_scale = _transform.localScale;
		_enabled = true;
		_transform.localScale = Vector3.zero;
		// Disabling here hides the sprite through OnDisable. _enabled is already true, so only
		// enables that come later reach DoThis; an OnEnable before Start returns early.
		enabled = false;
		BaseClasses.CreateObjectInherited(OneShotsOnEnable, _transform.parent, new Dictionary<string, Vector3>{{"position", _transform.position}});
	}

	private void OnEnable() {
		if (_enabled == false) {
			return;
		}
		DoThis();
	}

	private void DoThis() {
		_transform.localScale = _scale;
		_transform.position = _position;
		_transform.rotation = _rotation;
		AudioGameMaster.PlaySoundEffect(PlayAudioOnEnable);
		RunMethodMaster.Instance.RunFunctionAfterDelay(OnEnterDelay, TurnOnAnimate, true);
	}

	private void TurnOnAnimate() {
		BaseClasses.SetOneShotState(OneShotsOnEnable, true);
		_mySprite.enabled = true;
		AnimationOnEnable.RunAnimation(_gameobject);
		RunMethodMaster.Instance.RunFunctionAfterDelay(DisableAfterTime, DisableMe, true);
	}

	private void DisableMe() {
		enabled = false;
	}

	private void OnDisable() {
		if (enabled) {
			return;
		}
		_mySprite.enabled = false;
	}

	public void EnableMe() {
		enabled = true;
	}
}
