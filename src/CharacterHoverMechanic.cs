using UnityEngine;

public class CharacterHoverMechanic : MonoBehaviour
{
	#region Public Members & Setting
	
	public float JumpReEnableTime = .3f;
	public float DuckToSize = .05f;

	public bool OnGround;



	//Data to pass to UI or other scripts for auto editing
	public Cleaner TweakValues;
	public Cleaner InternalPublics;

	#endregion

	#region Privates

	Vector3 _normSize;
	Vector3 _normCenter;
	Vector3 _smallSize;
	Vector3 _smallCenter;
	BoxCollider _myBox;
	Transform _transform;
	CharacterBaseMovement _pMove;
	float _force;
	bool _isNormalSize;
	bool _disable;
	int _numberCollisionPoints;
	#endregion

	#region Awake Start

	void Awake()
	{
		_transform = transform;
	}


	// Use this for initialization
	void Start ()
	{
		_myBox = GetComponent<BoxCollider>();

		_normSize = _myBox.size;
		_normCenter = _myBox.center;

		// Ducking trims DuckToSize off the box height; with DuckToSize .05 a height of 1 becomes
		// .95.
		_smallSize = _normSize - Vector3.up * DuckToSize;
		// Moves the center up by half the trimmed height so the top stays put and only the bottom
		// rises.
		_smallCenter = _normCenter + Vector3.up * (DuckToSize / 2);


		_pMove = _transform.parent.GetComponent<CharacterBaseMovement>();
	}

	#endregion
	#region Physics callback
	void OnTriggerEnter(Collider other)
	{
		// Counts overlapping colliders so OnGround clears only when the last one leaves; trigger
		// colliders count too.
		_numberCollisionPoints++;
	}


	void OnTriggerStay(Collider other)
	{
		// While _disable is set after un-ducking, contacts neither ground nor float the character
		// for JumpReEnableTime seconds.
		if (other.isTrigger || _disable)
			return;

		// The Water layer is the layer CharacterSpawners puts every spawned character on, so this
		// contact is reported as a character hit and does not count as ground.
		if (other.gameObject.layer == LayerMask.NameToLayer("Water"))
		{
			MailBox.Instance.InvokePlayerHitPlayer(_myBox, other);
			return;
		}


		OnGround = true;
		// Passes the current box height, so a ducked box floats against its smaller height.
		_pMove.DoFloat(_myBox.size.y);
	}
	
	void OnTriggerExit()
	{
		_numberCollisionPoints--;
		if (_numberCollisionPoints == 0)
			OnGround = false;
	}

	#endregion

	#region Public Methods
	public void ShortenSize(bool shorten)
	{

		_myBox.size = shorten ?  _smallSize : _normSize;
		_myBox.center = shorten ?_smallCenter : _normCenter;

		// Only returning to full size starts the grace period; ducking itself keeps contacts live.
		if (shorten)
			return;

		_disable = true;
		Invoke("ReEnable", JumpReEnableTime);
	
	}
	#endregion

	#region Private Content
	void ReEnable()
	{
		_disable = false;
	}

	#endregion
}
