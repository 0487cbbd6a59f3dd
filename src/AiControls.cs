using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// USED ONLY IN GAME, ONLY WORKS WITH TAP AND SWIPE MODE
/// </summary>
public class AiControls : MonoBehaviour
{
	#region AI Only Stuff
	/// <summary>
	/// How many one second checks in the same position are
	/// allowed before the character is respawned, this
	/// is a safety net and seems to work for the purpose.
	/// </summary>
	public int InSamePositionBeforeRespawn = 3;
	private int _samePosition;
	
	/// <summary>
	/// The AI decides only once every this many frames.
	/// </summary>
	public const int UpdateFrequency = 4;

	/// <summary>
	/// Seconds to wait before deciding on another grind trick.
	/// </summary>
	private const float AdditiveGrindDecide = 2f;
	
	//Stores info here.
	private Transform _transform;
	private float _position;
	private CharacterBaseMovement _controls;
	private Collider _collider;
	private Rigidbody _rigidbody;
	private float _velocityMonitor;
	private bool _hasDoneGrindTrick;
	private bool _hasJumped;
	private float _delay;
	private int _i;
	
	/// <summary>
	/// Upwards speed above which a trick is performed.
	/// </summary>
	public float MinimumTrickSpeed = 1f;
	
	/// <summary>
	/// Upwards speed below which the double jump is performed.
	/// </summary>
	public float MimumDoubleJumpSpeed = 1f;
	
	/// <summary>
	/// Chance in percent to perform a trick anyway.
	/// </summary>
	public float PercentageChanceForMakingMistakes = 1f;
	
	private IEnumerator CheckIfStuck()
	{
		while(true)
		{
			// Movement under 0.1 units along z in one second counts as standing still.
			if(_position > _transform.position.z - 0.1f && _position < _transform.position.z + 0.1f)
			{
				// With the default of 3, three still checks in a row, about three seconds, call
				// IsDead and reset the count.
				_samePosition++;
				if(_samePosition >= InSamePositionBeforeRespawn)
				{
					_samePosition = 0;
					_controls.IsDead();
				}
			}
			else
				_samePosition = 0;
			
			// The position is recorded after the test, so each check compares against the previous
			// second.
			_position = _transform.position.z;
			yield return new WaitForSeconds(1);
		}
	}
	
	/// <summary>
	/// Has 1 of each of the possiblity, so it's always an even
	/// chance to perform a trick.
	/// </summary>
	List<CharacterTrick> _tricks = new List<CharacterTrick>();
	
	/// <summary>
	/// Awake this instance, setups a basic AI,
	/// put your stuff here.
	/// </summary>
	void Awake()
	{
		_transform = transform;
		_controls = GetComponent<CharacterBaseMovement>();
		// Find returns null when no entry matches the current level name, and reading AiSpeed
		// would then throw.
		_controls.CharacterMaxMovementSpeed =
			CharacterInformation.Instance.PerLevelCharacterSpeeds.Find(e => e.LevelName == GuiSplashScreen.CurrentLevelName).AiSpeed;
		StartCoroutine(CheckIfStuck());
	}
	
	/// <summary>
	/// Starts this instance, this should've been a cache but due
	/// to inheritance, the AI might need to control things.
	/// </summary>
	void Start()
	{
		MailBox.Instance.RacerEndGame += RemoveThis;
		// The order of this list matters: grinding picks from the first three entries only.
		_tricks.Add(CharacterTrick.NoTrick);
		_tricks.Add(CharacterTrick.DownTrick);
		_tricks.Add(CharacterTrick.UpTrick);
		_tricks.Add(CharacterTrick.RightTrick);
		_tricks.Add(CharacterTrick.LeftTrick);
		_rigidbody = rigidbody;
		_collider = collider;
		_controls.CurrentMovement = CharacterMovement.GlideForwards;
	
		MailBox.Instance.AiInJump += AiJumpPress;
		MailBox.Instance.AiOutJump += AiJumpRelease;
		MailBox.Instance.AiInStop += AiStopActive;
		MailBox.Instance.AiOutStop += AiStopInactive;
		MailBox.Instance.AiEnterSlowArea += AiSlowActive;
		MailBox.Instance.AiExitsSlowArea += AiSlowInactive;
	}
	
	/// <summary>
	/// Ais the slow inactive.
	/// </summary>
	/// <param name='whoHit'>
	/// Who hit.
	/// </param>
	/// <param name='forAmmount'>
	/// For ammount.
	/// </param>
	private void AiSlowInactive(Collider whoHit, float forAmmount)
	{
		if(whoHit != _collider) return;
		// Entering and leaving a slow area subtract and add the same amount, so the speed comes
		// back only if both events arrive for this collider.
		_controls.CharacterMaxMovementSpeed += forAmmount;
	}
	
	/// <summary>
	/// Ais the slow active.
	/// </summary>
	/// <param name='whoHit'>
	/// Who hit.
	/// </param>
	/// <param name='forAmmount'>
	/// For ammount.
	/// </param>
	private void AiSlowActive(Collider whoHit, float forAmmount)
	{
		if(whoHit != _collider) return;
		_controls.CharacterMaxMovementSpeed -= forAmmount;
	}
	
	/// <summary>
	/// Removes this when the character passes the checkpoint
	/// NOTE: All AI should be REMOVED, by the OnTriggerEnter()
	/// of the collider attached to the AiControls object.
	/// </summary>
	/// <param name='whoentered'>
	/// Whoentered.
	/// </param>
	private void RemoveThis(Collider whoentered)
	{
		// The event goes to every racer, so only this object's own collider is handled.
		if(whoentered != collider) return;
		
		MailBox.Instance.RacerEndGame -= RemoveThis;
		MailBox.Instance.AiInJump -= AiJumpPress;
		MailBox.Instance.AiOutJump -= AiJumpRelease;
		MailBox.Instance.AiInStop -= AiStopActive;
		MailBox.Instance.AiOutStop -= AiStopInactive;
		MailBox.Instance.AiEnterSlowArea -= AiSlowActive;
		MailBox.Instance.AiExitsSlowArea -= AiSlowInactive;
		_controls.CurrentMovement = CharacterMovement.Idle;
		// Only this component is removed; the character stays, left in Idle movement.
		Destroy(this);
	}
	
	private void Update()
	{
		_i++;
		// Decisions run on every fourth frame, so the timing depends on frame rate rather than
		// seconds.
		if(_i < UpdateFrequency) return;
		
		_i = 0;
		_velocityMonitor = _rigidbody.velocity.y;
		
		//If we are already doing something return, because we should
		//be _Ready or _DoingNothing to work properly.
		if(_controls.CurrentTrick != CharacterTrick.NoTrick) return;
		
		
		switch(_controls.CurrentAction)
		{
			case CharacterAction.Grinding:
				
				if(Time.time > _delay)
				{
					// Random.Range on ints excludes the upper bound, so this picks NoTrick,
					// DownTrick or UpTrick.
					CharacterTrick trick = _tricks[Random.Range(0, 3)];
					Debug.Log("changwe grind state " + System.Enum.GetName(typeof(CharacterTrick), trick));
					_controls.ChangeTrickState(trick);
					_delay = Time.time + AdditiveGrindDecide;
				}
				break;

			case CharacterAction.Jumping:
				_hasJumped = true;
				// The double jump starts once upward velocity drops below the threshold, near the
				// top of the first jump.
				if(_rigidbody.velocity.y < MimumDoubleJumpSpeed)
					_controls.DoJump();
				break;
			
			case CharacterAction.DoubleJumping:
			case CharacterAction.Falling:
				// Falling without an earlier jump, such as off a ledge, never triggers tricks.
				if(!_hasJumped) return;
				if(_velocityMonitor > MinimumTrickSpeed)
					_controls.ChangeTrickState(_tricks[Random.Range(0, _tricks.Count)]);
				else if(Random.Range(0f,100f) < PercentageChanceForMakingMistakes)
					_controls.ChangeTrickState(_tricks[Random.Range(0, _tricks.Count)]);
				break;
			
			case CharacterAction.Ready:
				// Getting back to Ready clears the jump flag, so tricks are allowed again only
				// after the next jump.
				_hasJumped = false;
				break;
		}
	}

	/// <summary>
	/// Recieved from the Mailbox to execute behaviour.
	/// VERY IMPORTANT: Only execute if the _collider isn't
	/// null, and it is the one that the mailbox sends.
	/// </summary>
	/// <param name='who'>
	/// Who.
	/// </param>
	void AiJumpPress(Collider who)
	{
		if(who != _collider) return;
		// Pressing starts a duck, and the jump itself comes on release.
		_controls.DoDuck();
	}

	//Mailbox jump inactive, if released early
	//we do the higher jump and release mid air
	//we do a much smaller jump
	void AiJumpRelease(Collider who)
	{
		if(who != _collider) return;
		_hasJumped = true;
		_controls.DoJump();
	}

	//Mailbox stop aciive, this is more of a hack
	//than a method, this simply sets idle so
	//that the character stops.
	void AiStopActive(Collider who)
	{
		if(who != _collider) return;
		_controls.CurrentMovement = CharacterMovement.Idle;
	}

	//Mailbox stop inactive, this is more of a hack
	//than a method, this simply sets glide forwards so
	//that the character continues.
	void AiStopInactive(Collider who)
	{
		if(who != _collider) return;
		_controls.CurrentMovement = CharacterMovement.GlideForwards;
	}
	#endregion
}
