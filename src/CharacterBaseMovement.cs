/*
 * Runs one racer's movement across three fixed x lanes. It reacts to MailBox events (ramps, loops,
 * split paths, grinding, spikes, smashes, slowdowns and debuffs) and moves the racer along spline
 * paths with iTween value tweens. Start subscribes the handlers and records the first respawn
 * point. Update snaps x to the current lane, and FixedUpdate raycasts the ground, steers the
 * facing, rebuilds a target velocity, lerps the rigidbody toward it and then advances the
 * CurrentAction state machine. CurrentAction, CurrentTrick, _chosenTrick and _path/_pathNodes are
 * shared by all of these paths. Death runs IsDead, then DoPlayerDeath, then Respawn, which is
 * invoked after DeathTime.
 */
using UnityEngine;
using System.Collections;

public class CharacterBaseMovement : MonoBehaviour
{
	/// <summary>
	/// Update only acts once per this many frames, so with 6 the lane snap runs on frames 6, 12, 18
	/// and so on.
	/// </summary>
	private const int UpdateFrequency = 6;

	public Cleaner MyLane;

	public enum LanePosition
	{
		Bottom,
		Center,
		Upper
	}

	public LanePosition CurrentLanePosition;

	public CharacterTrick CurrentTrick = CharacterTrick.NoTrick;

	/// <summary>
	/// Indexed in LanePosition order: Bottom at x = .35, Center at 0, Upper at -.35. Update and
	/// SwitchLanes read it by literal index, so the enum order and this array must stay aligned.
	/// </summary>
	private static readonly float[ ] lanePositions = { .35f, 0, -.35f };

	public Cleaner States;

	public CharacterMetaPurpose CurrentMeta;

	public CharacterAction CurrentAction;

	public CharacterMovement CurrentMovement;

	public float CharacterMaxMovementSpeed = 20f;

	public float CharacterMaxJumpSpeed = 4;

	public float DuckingMoveSpeed = 1f;

	public float DoubleJumpPower = 1;

	private bool _doubleJump;

	public float FloatingForce = 2.5f;

	private float _force;

	public float CharacterVelocityLaneThreshold = 1f;
	public float CharacterYDeathThreshold = -.5f;
	private Vector3 _targetVelocity = Vector3.zero;
	public float TimeTakenAllTricks = 1f;
	public float DeathTime = 1f;

	public Cleaner BasicMovement;

	public Cleaner AnimationTimers;

	public Cleaner LerpingValues;

	public Cleaner OtherValues;

	public Vector3 RespawnPoint = Vector3.zero;

	public GameObject BubbleObject;

	private float _landedTime;

	public float LookingdirectionLerp = 5f;

	public float VelocityLerpSpeed = 1f;

	public float FloatingBobbingLerp = 3f;

	public float RampVelocityTriggerSpeed = 1f; // not a magic number, the speed per unit the ramp will trigger

	public float MinimumHurtMagnitude = 2f;

	public float LookAtDistance = 2f;

	public OneShotObjects[] OnRespawnOneShot = new OneShotObjects[0];

	public OneShotObjects[] SuperHitShot = new OneShotObjects[0];

	public OneShotObjects[] SuperHitSmash = new OneShotObjects[0];

	public OneShotObjects[] BubbleEffect = new OneShotObjects[0];

	private Vector3 _lookAt = Vector3.one;

	private bool _invokedDeath;

	public Cleaner RaycastInformation;

	public GameObject Lookat;

	public LayerMask RayCastIncludesLayers;

	public float RayCastDistance = 3;

	private RaycastHit _hit;

	private bool _hitGround;

	public Vector3 RaycastOffset = Vector3.up * .1f;

	/// <summary>
	/// Both properties expose the last FixedUpdate raycast, so a value set here is overwritten on
	/// the next physics step unless the racer is on a path, where FixedUpdate returns before
	/// raycasting.
	/// </summary>
	public bool IsNearGround { get { return _hitGround; } set { _hitGround = value; } }

	public RaycastHit GroundRayCast { get { return _hit; } set { _hit = value; } }

	private CharacterHoverMechanic _hover;
	private Rigidbody _rigidbody;
	private Transform _transform;

	[HideInInspector]
	public Collider HoverCollider;

	[HideInInspector]
	public CapsuleCollider CharacterCollider;

	private float _colliderDefaultHeight;
	private float _colliderDefaultPosition;
	private float _colliderShrunkPosition;

	private string _name;
	private bool _isPlayer;

	private bool _applyRampForce;

	public Cleaner GrindingPathValues;

	public float ApproachSetSpeedIncrements = .1f;

	public float GrindAtSetSpeed = 3f;
	public bool _GrindLaneSwitch;

	private SetPathTween _path;
	private SplitPathsDecision _splitpath;
	public float TimeSpentLanding = 1f;

	public float FallingAfterJump = .4f;

	private Vector3 _enteringVelocity;
	private Vector3[ ] _pathNodes;
	private Vector3 tempGrindPathPos = Vector3.zero;
	private Vector3 tempGroundPathPos = Vector3.zero;
	public CharacterTrick _chosenTrick = CharacterTrick.NoTrick;

	public float RecoveryTimeAfterDebuff = .8f;

	private bool isRespawning;

	/// <summary>
	/// The cast needs the object's collider to be a CapsuleCollider, and a CharacterHoverMechanic
	/// must exist in a child. The shrunk center is the default center lowered by a quarter of the
	/// height: height 2 and center 1 give 0.5.
	/// </summary>
	private void Awake()
	{
		MailBox.Instance.AssignPlayerControls += PlaySounds;
		CharacterCollider = (CapsuleCollider) collider;
		_colliderDefaultHeight = CharacterCollider.height;
		_colliderDefaultPosition = CharacterCollider.center.y;
		_colliderShrunkPosition = _colliderDefaultPosition - _colliderDefaultHeight / 4;
		_hover = GetComponentInChildren<CharacterHoverMechanic>();
		HoverCollider = _hover.collider;
	}

	/// <summary>
	/// Flags this racer as player-controlled only when the broadcast transform is its own. The flag
	/// gates the looping move sounds in FixedUpdate and makes split triggers marked for AI skip
	/// this racer.
	/// </summary>
	private void PlaySounds( Transform player )
	{
		if ( player != transform )
		{
			return;
		}
		_isPlayer = true;
	}

	// Use this for initialization
	private void Start()
	{
		MailBox.Instance.InvokeNewCharacterCreated( gameObject );
		_rigidbody = rigidbody;
		_transform = transform;
		// Each of the four one-shot effect arrays is handed to BaseClasses.CreateObjectInherited
		// at the start position before any handler that fires them is subscribed.
		BaseClasses.CreateObjectInherited( OnRespawnOneShot,
			_transform.position );
		BaseClasses.CreateObjectInherited( SuperHitShot,
			_transform.position );
		BaseClasses.CreateObjectInherited( SuperHitSmash,
			_transform.position );
		BaseClasses.CreateObjectInherited( BubbleEffect,
			_transform.position );
		// The lane comes from the starting x, so Update keeps the racer in its nearest lane
		// instead of forcing Center.
		ChangeCurrentLanePosition();
		MailBox.Instance.EnteredRamp += EnteredRamp;
		MailBox.Instance.ExitedRamp += ExitedRamp;
		MailBox.Instance.HitSpike += CharacterHitSpike;
		MailBox.Instance.RacerOnLoop += SetPathEnter;
		MailBox.Instance.RacerOnSplit += SplitPathEnter;
		MailBox.Instance.RacerOnQuickSplit += EnteredQuickSplitPathArea;
		MailBox.Instance.CharacterBuffedOrDebuffed += CharacterBuffedOrDebuffed;
		MailBox.Instance.EnteredGrindingArea += EnteredGrind;
		MailBox.Instance.LeftGrindingArea += LeftGrind;
		MailBox.Instance.InsideMovementZone += EnterMovementZone;
		MailBox.Instance.BasicPlayerCollision += BasicPlayerSmashBasicPlayer;
		MailBox.Instance.PlayerSmashed += SmashedMe;
		MailBox.Instance.LaunchPlayerFromGround += TurnFromGround;
		MailBox.Instance.SlowDown += SlowedDown;
		RespawnPoint = _transform.position;
		// _name is filled a tenth of a second later. Until then, name-matched handlers such as
		// SlowedDown and CharacterBuffedOrDebuffed cannot match, and MailBox events carry a null
		// name.
		Invoke("ObtainName",.1f);
	}

	private void ObtainName()
	{
		_name = name;
		CharacterInformation.Instance.CharacterStatistics
			.Add( new CharacterInformation.CharacterValues( gameObject ) );
	}

	void GetSafeSpawnPosition()
	{
		// A spawn point is recorded only while Ready, raised 0.2 and moved back 0.15 in z: (0, 1,
		// 10) is stored as (0, 1.2, 9.85).
		if ( CurrentAction == CharacterAction.Ready )
		{
			RespawnPoint = _transform.position;
			RespawnPoint[ 1 ] += .2f;
			RespawnPoint[ 2 ] -= .15f;
		}
	}

	#region Movement
	private int _i = 0;
	void Update()
	{
		_i++;

		if ( _i < UpdateFrequency )
		{
			return;
		}
		_i = 0;

		// Grinding and path tweens set x themselves, so snapping here would fight them.
		if ( CurrentAction == CharacterAction.Grinding ||
			 CurrentAction == CharacterAction.MovingAlongPath)
		{
			return;
		}

		// Only x is rewritten; y and z are left to physics.
		switch ( CurrentLanePosition )
		{
			case LanePosition.Bottom:
				_transform.position = new Vector3(
					lanePositions[ 0 ],
					_transform.position.y,
					_transform.position.z );
				break;
			case LanePosition.Center:
				_transform.position = new Vector3(
					lanePositions[ 1 ],
					_transform.position.y,
					_transform.position.z );
				break;
			case LanePosition.Upper:
				_transform.position = new Vector3(
					lanePositions[ 2 ],
					_transform.position.y,
					_transform.position.z );
				break;
		}
	}
	#endregion

	private void TurnFromGround( Collider player, Vector3 atForce )
	{
		if ( player != CharacterCollider )
		{
			return;
		}
		// Hover size is restored and OnGround cleared before the launch velocity is set, so the
		// next FixedUpdate treats a Ready racer as airborne and switches it to Falling.
		_hover.ShortenSize( false );
		_hover.OnGround = false;
		_rigidbody.velocity = atForce;
	}

	private void BasicPlayerSmashBasicPlayer(
		Collider fromTarget,
		Collider toVictim )
	{
		// A collision is relayed as a smash only when this racer is the one hitting and is
		// mid-trick. Every racer's SmashedMe then checks whether it is the victim.
		if ( fromTarget != HoverCollider && fromTarget != CharacterCollider )
		{
			return;
		}
		if ( CurrentTrick == CharacterTrick.NoTrick )
		{
			return;
		}
		MailBox.Instance.InvokePlayerSmashed( fromTarget, toVictim );
		Debug.Log( fromTarget + " BasicPlayerSmashBasicPlayer " + toVictim );
	}

	private void SmashedMe( Collider whoDamagedHim, Collider whoGotHurt )
	{
		if ( whoGotHurt == CharacterCollider || whoGotHurt == HoverCollider )
		{
			Debug.Log( whoDamagedHim + " smashed " + whoGotHurt );
			BaseClasses.SetOneShotState( SuperHitSmash, true );
			// A null attacker passes z = 0, so the push-back direction is judged against the
			// origin.
			IsDead(whoDamagedHim == null ? 0 : whoDamagedHim.transform.position.z);
		}
	}

	private void PlayerBubbleHit( Collider whoDamagedHim, Collider whoGotHurt, float duration )
	{
		// Unless this racer caused the hit, it floats and IsDead is invoked by name after duration
		// seconds. During the float, FixedUpdate skips forward input and builds a hovering target
		// velocity.
		if ( whoDamagedHim == CharacterCollider )
		{
			return;
		}

		CurrentAction = CharacterAction.CharacterFloat;
		BaseClasses.SetOneShotState( BubbleEffect, true );
		Invoke( "IsDead", duration );
	}

	private void EnterMovementZone( Vector3 force, Collider other )
	{
		if ( other != HoverCollider )
		{
			return;
		}
		// The push is added on top of current velocity; FixedUpdate's lerp then pulls it back
		// toward the target velocity.
		_rigidbody.velocity += force;
	}

	public Vector3 GetCharacterTargetVelocity()
	{
		// This is the target built in the last FixedUpdate, not the rigidbody's actual velocity.
		return _targetVelocity;
	}

	public void MoveCharacterToPosition( Vector3 point )
	{
		_transform.position = point;
		// The lane is re-derived so the next Update snap keeps the new x band.
		ChangeCurrentLanePosition();
	}

	private void ChangeCurrentLanePosition()
	{
		// The ±.25 thresholds split the three lanes: x = .3 gives Bottom, x = -.3 gives Upper and
		// x = .1 gives Center.
		if ( _transform.position.x > .25f )
		{
			CurrentLanePosition = LanePosition.Bottom;
		}
		else if ( _transform.position.x < -.25f )
		{
			CurrentLanePosition = LanePosition.Upper;
		}
		else
		{
			CurrentLanePosition = LanePosition.Center;
		}
	}

	private void EnteredGrind( Collider player )
	{
		if ( player != HoverCollider )
		{
			return;
		}
		// Any running tween is destroyed so a path tween's onupdate cannot keep moving the racer
		// after grinding starts. Any pending lane choice is dropped.
		var iTweenComponent = GetComponent<iTween>();
		if ( iTweenComponent != null )
		{
			Destroy( iTweenComponent );
		}
		_chosenTrick = CharacterTrick.NoTrick;
		CurrentAction = CharacterAction.Grinding;
	}

	private void LeftGrind( Collider player )
	{
		if ( player != HoverCollider )
		{
			return;
		}
		_chosenTrick = CharacterTrick.NoTrick;
		// Falling lets FixedUpdate detect the next landing or a drop below the death threshold.
		CurrentAction = CharacterAction.Falling;
	}

	#region TRICK ENGINE
	private void SplitPathEnter( Collider whoHit, int pathID )
	{
		if ( whoHit != HoverCollider )
		{
			return;
		}
		Debug.Log(gameObject.name);
		// The lane choice comes from what ChangeTrickState stored in _chosenTrick. AI racers
		// instead get one from a trigger marked for AI, based on the split's upper or bottom flag.
		_splitpath = SplitPathsDecision.GetPath( pathID );
		if ( _splitpath.isAiTrigger && !_isPlayer )
		{
			Debug.Log( "SO DIUD THIS TRIGGER" );
			if ( _splitpath.IsUpperPath )
			{
				_chosenTrick = CharacterTrick.UpTrick;
			}
			else if ( _splitpath.IsBottomPath )
			{
				_chosenTrick = CharacterTrick.DownTrick;
			}
		}

		switch ( _chosenTrick )
		{
			case CharacterTrick.UpTrick:
				_GrindLaneSwitch = false;
				_path = _splitpath.LeadsToUpper;
				// The choice is consumed before the path check, so a split with no path in that
				// direction still clears it.
				_chosenTrick = CharacterTrick.NoTrick;
				if ( _path == null )
				{
					return;
				}
				// While grinding, the switch is tweened along the grind. On the ground it starts
				// only when gliding forwards faster than CharacterVelocityLaneThreshold; otherwise
				// the choice is simply discarded.
				if ( CurrentAction == CharacterAction.Grinding )
				{
					_GrindLaneSwitch = true;
					StartGrindPath();
				}
				else if ( CurrentAction == CharacterAction.Ready &&
						  CurrentMovement == CharacterMovement.GlideForwards )
				{
					if ( _rigidbody.velocity.magnitude > CharacterVelocityLaneThreshold )
					{
						StartGroundPath();
					}
				}
				break;

			case CharacterTrick.DownTrick:
				_GrindLaneSwitch = false;
				_chosenTrick = CharacterTrick.NoTrick;
				_path = _splitpath.LeadsToBottom;
				if ( _path == null )
				{
					return;
				}
				if ( CurrentAction == CharacterAction.Grinding )
				{
					_GrindLaneSwitch = true;
					StartGrindPath();
				}
				else if ( CurrentAction == CharacterAction.Ready &&
						  CurrentMovement == CharacterMovement.GlideForwards )
				{
					if ( _rigidbody.velocity.magnitude > CharacterVelocityLaneThreshold )
					{
						StartGroundPath();
					}
				}
				break;

			case CharacterTrick.NoTrick:
				break;

			default:
				// Only up and down choices are valid at a split.
				throw new System.Exception(
					"You somehow got a path that isn't used to choose lanes " + _chosenTrick );
		}
	}

	private void EnteredQuickSplitPathArea( Collider whoHit, int pathID )
	{
		if ( whoHit != HoverCollider )
		{
			return;
		}
		// A quick split cancels any running tween and any pending lane choice without starting a
		// path.
		var iTweenComponent = GetComponent<iTween>();
		if ( iTweenComponent != null )
		{
			Destroy( iTweenComponent );
		}
		_chosenTrick = CharacterTrick.NoTrick;
	}

	private void StartGrindPath()
	{
		// CurrentAction stays Grinding, so MoveAlongGrind changes only x. _GrindLaneSwitch keeps
		// DoingTrick from clearing CurrentTrick, leaving that to GrindPathComplete.
		_GrindLaneSwitch = true;
		var iComp = GetComponent<iTween>();
		if ( iComp != null )
		{
			Destroy( iComp );
		}
		_pathNodes = _path.Nodes.ToArray();
		SwitchLanes( _path.LaneSwitchToPath );

		// Upper maps to LeftTrick and Bottom to RightTrick; a Center target leaves CurrentTrick
		// unchanged.
		if ( _path.LaneSwitchToPath == LanePosition.Upper )
		{
			CurrentTrick = CharacterTrick.LeftTrick;
		}
		else if ( _path.LaneSwitchToPath == LanePosition.Bottom )
		{
			CurrentTrick = CharacterTrick.RightTrick;
		}
		StopCoroutine( "DoingTrick" );
		// While CurrentTrick is set, FixedUpdate returns right after the velocity lerp, so the
		// grind speed adjustment and state changes pause.
		StartCoroutine( DoingTrick( TimeTakenAllTricks, false ) );

		// The tween runs from 0 to 1 over TraversePathAtSpeed divided by forward speed, so a value
		// of 6 at z speed 3 takes 2 seconds.
		iTween.ValueTo( gameObject, iTween.Hash( "from",
			0, "to",
			1, "time",
			_path.TraversePathAtSpeed / _rigidbody.velocity.z, "easetype", iTween.EaseType.linear,
			"onupdate", "MoveAlongGrind", "oncomplete", "GrindPathComplete" ) );
	}

	private void StartGroundPath()
	{
		var iComp = GetComponent<iTween>();
		if ( iComp != null )
		{
			Destroy( iComp );
		}
		_pathNodes = _path.Nodes.ToArray();
		// MovingAlongPath makes Update and FixedUpdate stop touching the racer until
		// GroundPathComplete returns it to Ready.
		CurrentAction = CharacterAction.MovingAlongPath;
		SwitchLanes( _path.LaneSwitchToPath );
		if ( _path.LaneSwitchToPath == LanePosition.Upper )
		{
			CurrentTrick = CharacterTrick.LeftTrick;
		}
		else if ( _path.LaneSwitchToPath == LanePosition.Bottom )
		{
			CurrentTrick = CharacterTrick.RightTrick;
		}
		Debug.Log( "PATH: " + _path.LaneSwitchToPath );
		iTween.ValueTo( gameObject, iTween.Hash( "from",
			0, "to",
			1f, "time",
			_path.TraversePathAtSpeed / _rigidbody.velocity.z, "easetype", iTween.EaseType.linear,
			"onupdate", "MoveAlongGround", "oncomplete", "GroundPathComplete" ) );
	}

	private void SwitchLanes( LanePosition switchUpOrDown )
	{
		// Moves one lane step toward the target, so asking for Bottom from Upper lands on Center.
		// Asking for the lane already held, or for Center, does nothing.
		switch ( switchUpOrDown )
		{
			case LanePosition.Bottom:
				switch ( CurrentLanePosition )
				{
					case LanePosition.Upper:
						CurrentLanePosition = LanePosition.Center;
						_transform.position = new Vector3( lanePositions[ 1 ],
							_transform.position.y,
							_transform.position.z );
						break;
					case LanePosition.Center:
						CurrentLanePosition = LanePosition.Bottom;
						_transform.position = new Vector3( lanePositions[ 0 ],
							_transform.position.y,
							_transform.position.z );
						break;
				}
				break;
			case LanePosition.Upper:
				switch ( CurrentLanePosition )
				{
					case LanePosition.Center:
						CurrentLanePosition = LanePosition.Upper;
						_transform.position = new Vector3( lanePositions[ 2 ],
							_transform.position.y,
							_transform.position.z );
						break;
					case LanePosition.Bottom:
						CurrentLanePosition = LanePosition.Center;
						_transform.position = new Vector3( lanePositions[ 1 ],
							_transform.position.y,
							_transform.position.z );
						break;
				}
				break;
		}
	}

	private void MoveAlongGrind( float toPercentage )
	{
		// Updates are ignored if grinding ended mid-tween. Only x follows the path; y and z stay
		// with physics.
		if ( CurrentAction != CharacterAction.Grinding )
		{
			return;
		}
		tempGrindPathPos = _transform.position;
		tempGrindPathPos[ 0 ] = iTween.PointOnPath( _pathNodes,
			toPercentage ).x;
		_transform.position = tempGrindPathPos;
	}

	private void GrindPathComplete()
	{
		// All trick state is cleared, so FixedUpdate's state switch and new trick input resume.
		_GrindLaneSwitch = false;
		_chosenTrick = CharacterTrick.NoTrick;
		CurrentTrick = CharacterTrick.NoTrick;
	}

	private void MoveAlongGround( float toPercentage )
	{
		// x and y come from the path while z keeps whatever physics has moved the racer to.
		tempGroundPathPos = iTween.PointOnPath( _pathNodes, toPercentage );
		tempGroundPathPos[ 2 ] = _transform.position.z;

		_transform.position = tempGroundPathPos; // keep on track forwards
	}

	private void GroundPathComplete()
	{
		_chosenTrick = CharacterTrick.NoTrick;
		CurrentTrick = CharacterTrick.NoTrick;
		// Ready hands control back to FixedUpdate.
		CurrentAction = CharacterAction.Ready;
	}

	#endregion

	#region Ramp jump
	private void SetPathEnter( Collider whoHit, int pathID )
	{
		if ( whoHit != HoverCollider )
		{
			return;
		}

		// A loop starts only at a forward speed of at least RampVelocityTriggerSpeed, which also
		// keeps StartPath's duration division away from zero when the threshold is positive.
		if ( _rigidbody.velocity.z < RampVelocityTriggerSpeed )
		{
			return;
		}

		_path = SetPathTween.GetPath( pathID.ToString() );

		StartPath();
	}

	private void StartPath()
	{
		// The entering velocity is saved so MovePathComplete can restore it. Duration is
		// TraversePathAtSpeed over entry z speed, so 10 at speed 5 takes 2 seconds.
		MailBox.Instance.InvokeCharacterHasLooped( _name );
		var iComp = GetComponent<iTween>();
		if ( iComp != null )
		{
			Destroy( iComp );
		}
		_pathNodes = _path.Nodes.ToArray();
		SwitchLanes( _path.LaneSwitchToPath );
		CurrentAction = CharacterAction.MovingAlongPath;
		_enteringVelocity = _rigidbody.velocity;
		// Start on Path
		iTween.ValueTo( gameObject, iTween.Hash( "from",
			0, "to",
			1, "time",
			_path.TraversePathAtSpeed / _enteringVelocity.z, "easetype", iTween.EaseType.linear,
			"onupdate", "MoveAlongPath", "oncomplete", "MovePathComplete" ) );
	}

	private void MoveAlongPath( float toPercentage )
	{
		if ( CurrentAction != CharacterAction.MovingAlongPath )
		{
			return;
		}

		// Velocity is zeroed on each tween update so physics does not drift the racer off the
		// path.
		_rigidbody.velocity = Vector3.zero;
		iTween.PutOnPath( _transform,
			_pathNodes,
			toPercentage );
		// The racer faces a point 2% further along the path. The small forward bias keeps the look
		// vector non-zero at the end, where clamping makes that point equal the current one. The
		// up vector is forward rotated -90° about x.
		Vector3 forward =
			iTween.PointOnPath( _pathNodes,
				Mathf.Clamp( toPercentage + .02f, 0, 1 ) ) -
			_transform.position + ( Vector3.forward * .01f );
		_transform.rotation = Quaternion.LookRotation( forward,
			Quaternion.Euler( -90, 0, 0 ) * forward );
	}

	private void MovePathComplete()
	{
		CurrentAction = CharacterAction.Falling;
		// The pre-loop velocity is restored and Falling set, so FixedUpdate handles the landing.
		_rigidbody.velocity = _enteringVelocity;
	}
	#endregion

	private void CharacterHitSpike( Collider whoentered )
	{
		if ( whoentered != HoverCollider && whoentered != CharacterCollider )
		{
			return;
		}

		// Spikes use the direction-free overload, which picks the death meta from the racer's own
		// z velocity.
		IsDead();
	}

	private void EnteredRamp( Vector3 forceValue, Collider other )
	{
		if ( other != HoverCollider )
		{
			return;
		}

		// This uses the same speed gate as loops.
		if ( _rigidbody.velocity.z < RampVelocityTriggerSpeed )
		{
			return;
		}

		_applyRampForce = true;
		_hover.ShortenSize( false );
		_rigidbody.velocity = forceValue;
		// The ramp velocity is forced on every fixed step until ExitedRamp clears the flag. Each
		// entry starts another loop, and all of them end on that same flag.
		StartCoroutine( ApplyRampForce( forceValue ) );
	}

	private void ExitedRamp( Vector3 forcevalue, Collider other )
	{
		if ( other != HoverCollider )
		{
			return;
		}

		_applyRampForce = false;
	}

	private IEnumerator ApplyRampForce( Vector3 forceValue )
	{
		while ( _applyRampForce )
		{
			_rigidbody.velocity = forceValue;
			yield return new WaitForFixedUpdate();
		}
	}

	// The top speed a running slow-down took off, given back when it ends.
	private float _slowedBy;

	private void SlowedDown( Collider player, float time )
	{
		// Matched by name, so it cannot fire before ObtainName has run.
		if ( player.name == _name )
		{
			StopCoroutine( "SlowDownDelay" );
			// Started by string so the StopCoroutine call above can find and restart it.
			StartCoroutine( "SlowDownDelay", time );
		}
	}

	private IEnumerator SlowDownDelay( float time )
	{
		// Slowdown halves the racer's top speed and gives the half back after the time; a restart
		// gives back the pending half first, so it halves the racer's own speed again.
		CharacterMaxMovementSpeed += _slowedBy;
		// With max 20 the speed becomes 10 and _slowedBy 10. A restart first adds the 10 back to
		// 20, then halves to 10 again, so repeated slowdowns never stack below half.
		_slowedBy = CharacterMaxMovementSpeed / 2;
		CharacterMaxMovementSpeed -= _slowedBy;
		yield return new WaitForSeconds( time );
		CharacterMaxMovementSpeed += _slowedBy;
		_slowedBy = 0;
	}

	public void FixedUpdate()
	{
		// Order matters: raycast and facing, then target rebuild, then input, then the velocity
		// lerp, and state transitions only when no trick runs.
		if ( CurrentAction == CharacterAction.MovingAlongPath )
		{
			return;
		}

		// The ray starts slightly above the pivot so it does not begin below the ground.
		_hitGround = Physics.Raycast( _transform.position + RaycastOffset, Vector3.down,
			out _hit, RayCastDistance, RayCastIncludesLayers );
		if ( _hitGround )
		{
			// The ground normal rotated 90° about x gives the facing. On flat ground (0, 1, 0)
			// becomes (0, 0, 1), so the look point sits LookAtDistance straight ahead; on slopes
			// it tilts with the surface.
			_lookAt = Vector3.Lerp( _lookAt,
				_transform.position +
				Quaternion.Euler( 90, 0, 0 ) * _hit.normal *
				LookAtDistance,
				Time.deltaTime * LookingdirectionLerp );
		}
		else
		{
			_lookAt = Vector3.Lerp( _lookAt,
				_transform.position +
				Vector3.forward *
				LookAtDistance,
				Time.deltaTime * LookingdirectionLerp );
		}
		transform.LookAt( _lookAt );
		// Target velocity rebuilds every step; with none added the lerp below slows the racer
		// toward a stop. A floating racer keeps the target its float case set after the last lerp.
		if ( CurrentAction != CharacterAction.CharacterFloat )
		{
			_targetVelocity = Vector3.zero;
		}

		// Dead racers skip input and the lerp; DoPlayerDeath has already zeroed their velocity.
		if ( CurrentAction == CharacterAction.Dead )
		{
			return;
		}

		// Forward and backward input applies only in free-moving states.
		if ( CurrentAction != CharacterAction.Grinding &&
			 CurrentAction != CharacterAction.MovingAlongPath &&
			 CurrentAction != CharacterAction.CharacterFloat )
		{
			switch ( CurrentMovement )
			{
				case CharacterMovement.GlideBackwards:
					if ( _isPlayer )
					{
						AudioGameMaster.ContinueSfxLoop( PlayerControls.MovingForwardsSound );
					}
					MoveBackwards();
					break;

				case CharacterMovement.GlideForwards:
					if ( _isPlayer )
					{
						AudioGameMaster.ContinueSfxLoop( PlayerControls.MovingForwardsSound );
					}
					MoveForwards();
					break;
				case CharacterMovement.Idle:
					if ( _isPlayer )
					{
						AudioGameMaster.StopSfxLoop();
					}
					break;
			}
		}
		// With VelocityLerpSpeed 1 and a 0.02 fixed step, each step closes 2% of the gap to the
		// target.
		_rigidbody.velocity = Vector3.Lerp( _rigidbody.velocity,
			_targetVelocity,
			Time.deltaTime * VelocityLerpSpeed );

		if ( CurrentTrick != CharacterTrick.NoTrick )
		{
			return;
		}

		switch ( CurrentAction )
		{
			case CharacterAction.CharacterFloat:
				if ( CurrentMovement == CharacterMovement.GlideForwards )
				{
					// Target is one unit up plus 20% of top speed along facing, so a max of 20
					// gives local (0, 1, 4).
					_targetVelocity = _transform.rotation *
									   new Vector3( 0, 1,
										   CharacterMaxMovementSpeed *
										   .2f );
				}
				else if ( CurrentMovement == CharacterMovement.GlideBackwards )
				{
					_targetVelocity = _transform.rotation *
									   new Vector3( 0, 1,
										   CharacterMaxMovementSpeed *
										   -.2f );
				}
				else
				{
					_targetVelocity = _transform.rotation * new Vector3( 0, 1, 0 );
				}
				break;
			case CharacterAction.Grinding:
				// Forward speed moves by ApproachSetSpeedIncrements each step and so oscillates
				// around GrindAtSetSpeed: 2.95 rises to 3.05, then falls back.
				if ( _rigidbody.velocity.z <
					 GrindAtSetSpeed )
				{
					_rigidbody.velocity += Vector3.forward * ApproachSetSpeedIncrements;
				}
				else
				{
					_rigidbody.velocity -= Vector3.forward * ApproachSetSpeedIncrements;
				}
				break;
			case CharacterAction.Jumping:
				if ( _hover.OnGround )
				{
					// Touching ground ends the jump and starts the timed Landing state.
					MailBox.Instance.InvokeTrickLanded( _name );
					CurrentAction = CharacterAction.Landing;
					_landedTime = Time.timeSinceLevelLoad;
				}
				break;
			case CharacterAction.DoubleJumping:
			case CharacterAction.Falling:
			case CharacterAction.Respawning:
				if ( _hover.OnGround )
				{
					MailBox.Instance.InvokeTrickLanded( _name );
					CurrentAction = CharacterAction.Landing;
					_landedTime = Time.timeSinceLevelLoad;
				}
				// Dropping below CharacterYDeathThreshold schedules death 0.1s later.
				// _invokedDeath prevents rescheduling until Respawn clears it.
				if ( !_invokedDeath )
				{
					if ( _transform.position.y < CharacterYDeathThreshold )
					{
						_invokedDeath = true;
						CancelInvoke( "DoPlayerDeath" );
						Invoke( "DoPlayerDeath", 0.1f );
					}
				}
				break;
			case CharacterAction.Landing:
				// Landing re-arms the double jump and holds for TimeSpentLanding seconds before
				// Ready.
				_doubleJump = true;
				if ( Time.timeSinceLevelLoad > _landedTime + TimeSpentLanding )
				{
					CurrentAction = CharacterAction.Ready;
				}
				break;

			case CharacterAction.Ready:
				// Losing the ground while Ready turns into Falling, which is where landings and
				// falls to death are detected.
				if ( !_hover.OnGround )
				{
					CurrentAction = CharacterAction.Falling;
				}
				else
				{
					// this is a little excessive unless you hit a wall or something,
					// in which case it's awesome.
					if ( !_invokedDeath )
					{
						if ( _transform.position.y < CharacterYDeathThreshold )
						{
							_invokedDeath = true;
							CancelInvoke( "DoPlayerDeath" );
							Invoke( "DoPlayerDeath", 0.1f );
						}
					}
				}
				break;
		}
	}

	public void ChangeTrickState( CharacterTrick newState )
	{
		// Ignored while a meta status such as a debuff is set or a trick is already running.
		if ( CurrentMeta != CharacterMetaPurpose.None )
		{
			return;
		}
		if ( CurrentTrick != CharacterTrick.NoTrick )
		{
			return;
		}

		switch ( CurrentAction )
		{
			case CharacterAction.Grinding:
				// While grinding or Ready, only up or down is accepted. It is stored as the lane
				// choice for the next split, and grinding also broadcasts it.
				if ( _chosenTrick != CharacterTrick.NoTrick )
				{
					return;
				}
				switch ( newState )
				{
					case CharacterTrick.UpTrick:
					case CharacterTrick.DownTrick:
						_chosenTrick = newState;
						MailBox.Instance.InvokeTrickForLane( CharacterCollider, _chosenTrick );
						StartCoroutine( DoingTrick( TimeTakenAllTricks, false ) );
						break;
				}
				return;
			case CharacterAction.Jumping:
			case CharacterAction.DoubleJumping:
			case CharacterAction.Falling:
				// In the air any trick becomes CurrentTrick and forces Falling. It can fail if the
				// hover touches ground before the trick time runs out.
				CurrentTrick = newState;
				CurrentAction = CharacterAction.Falling;
				MailBox.Instance.InvokeTrickBegan( _name, newState );
				StartCoroutine( DoingTrick( TimeTakenAllTricks, true ) );
				return;
			case CharacterAction.Ready:
				if ( _chosenTrick != CharacterTrick.NoTrick )
				{
					return;
				}
				switch ( newState )
				{
					case CharacterTrick.UpTrick:
					case CharacterTrick.DownTrick:
						_chosenTrick = newState;
						StartCoroutine( DoingTrick( TimeTakenAllTricks, false ) );
						break;
				}
				return;
		}
	}

	public IEnumerator DoingTrick( float timeTakenAllTricks, bool canFail )
	{
		bool successfulTrick = true;
		var waitForTime = Time.time + timeTakenAllTricks;
		// The wait is checked after each frame, and failure is possible only when canFail is set
		// and the hover reports ground.
		while ( waitForTime > Time.time )
		{
			yield return null;
			if ( _hover.OnGround && canFail )
			{
				successfulTrick = false;
				break;
			}
		}
		if ( successfulTrick )
		{
			_chosenTrick = CharacterTrick.NoTrick;
			if ( CurrentAction == CharacterAction.Grinding )
			{
				MailBox.Instance.InvokeTrickComplete( _name );
				// During a grind lane switch CurrentTrick stays set so GrindPathComplete can clear
				// it at the end of the tween.
				if ( !_GrindLaneSwitch )
				{
					CurrentTrick = CharacterTrick.NoTrick;
				}
			}
			else
			{
				// Completion is not announced when the racer is Ready, where the trick was only a
				// lane choice.
				if ( CurrentAction != CharacterAction.Ready )
				{
					MailBox.Instance.InvokeTrickComplete( _name );
				}
				CurrentTrick = CharacterTrick.NoTrick;
			}
		}
		else
		{
			MailBox.Instance.InvokeTrickCrashed( _name );
			CurrentTrick = CharacterTrick.NoTrick;
			// A crashed trick clears CurrentTrick first, so IsDead runs with no trick active.
			IsDead();
		}
	}

	#region Movement actions
	public void DoDuck()
	{
		if ( CurrentMeta != CharacterMetaPurpose.None )
		{
			return;
		}
		switch ( CurrentAction )
		{
			// Ducking is possible only from Ready or Landing. It collapses the capsule to height 0
			// at the shrunk center and shortens the hover.
			case CharacterAction.Ready:
			case CharacterAction.Landing:
				CurrentAction = CharacterAction.Ducking;
				CharacterCollider.height = 0;
				CharacterCollider.center = Vector3.up * _colliderShrunkPosition;
				_hover.ShortenSize( true );
				break;
		}
	}

	public void DoJump()
	{
		if ( CurrentMeta != CharacterMetaPurpose.None )
		{
			return;
		}

		switch ( CurrentAction )
		{
			// A ground jump is possible only from Ducking. It restores the capsule, adds
			// CharacterMaxJumpSpeed upward and switches to Falling after FallingAfterJump seconds.
			case CharacterAction.Ducking:
				CharacterCollider.center = Vector3.up * _colliderDefaultPosition;
				CharacterCollider.height = _colliderDefaultHeight;
				_hover.OnGround = false;
				_hover.ShortenSize( false );
				_rigidbody.velocity += Vector3.up * CharacterMaxJumpSpeed;
				CurrentAction = CharacterAction.Jumping;
				Invoke( "DoFall", FallingAfterJump );
				MailBox.Instance.InvokeCharacterHasJumped( _name );
				break;

			case CharacterAction.Jumping:
			case CharacterAction.Falling:
				// Only one extra jump is allowed until Landing re-arms it. DoubleJumping is not
				// listed here, so a third jump is impossible.
				if ( !_doubleJump )
				{
					return;
				}
				_doubleJump = false;
				_rigidbody.velocity += Vector3.up * CharacterMaxJumpSpeed * DoubleJumpPower;
				CurrentAction = CharacterAction.DoubleJumping;
				// The pending fall is rescheduled so the double jump gets the full
				// FallingAfterJump window.
				CancelInvoke( "DoFall" );
				Invoke( "DoFall", FallingAfterJump );
				MailBox.Instance.InvokeCharacterHasDoubleJumped( _name );
				break;
		}
	}

	private void DoFall()
	{
		switch ( CurrentAction )
		{
			case CharacterAction.Jumping:
			case CharacterAction.DoubleJumping:
				CurrentAction = CharacterAction.Falling;
				break;
		}
	}

	public void DoFloat( float floatSize )
	{
		switch ( CurrentAction )
		{
			case CharacterAction.Ready:
			case CharacterAction.Ducking:
			case CharacterAction.Landing:
			case CharacterAction.Grinding:
				// Pulls vertical speed toward 1 minus hit distance over floatSize. At distance 0.5
				// with floatSize 1, the target is 0.5 × FloatingForce 2.5 = 1.25 upward; beyond
				// floatSize it turns negative and pulls the racer down.
				_force = Mathf.Lerp( _force, ( ( 1 - _hit.distance / floatSize ) ),
					Time.deltaTime * FloatingBobbingLerp );
				_rigidbody.velocity = new Vector3( _rigidbody.velocity.x, _force * FloatingForce,
					_rigidbody.velocity.z );
				break;
		}
	}

	private void MoveForwards()
	{
		if ( CurrentAction == CharacterAction.Ducking )
		{
			// Adds onto the target FixedUpdate reset to zero this step. Ducking scales top speed
			// by DuckingMoveSpeed.
			_targetVelocity += _transform.rotation * new Vector3( 0, 0,
				CharacterMaxMovementSpeed * DuckingMoveSpeed );
		}
		else
		{
			_targetVelocity += _transform.rotation *
							   new Vector3( 0, 0, CharacterMaxMovementSpeed );
		}
	}

	private void MoveBackwards()
	{
		if ( CurrentAction == CharacterAction.Ducking )
		{
			_targetVelocity += _transform.rotation * new Vector3( 0, 0,
				-CharacterMaxMovementSpeed * DuckingMoveSpeed );
		}
		else
		{
			_targetVelocity += _transform.rotation *
							   new Vector3( 0, 0, -CharacterMaxMovementSpeed );
		}
	}

	#endregion

	#region Statuses
	private void CharacterBuffedOrDebuffed( string charname, float ammount, float overtime )
	{
		if ( charname != _name )
		{
			return;
		}
		// Only non-positive amounts act here; buffs are ignored.
		if ( ammount > 0 )
		{
			return;
		}

		// The push-back direction follows the sign of forward speed before the racer is stopped.
		CurrentMeta = _rigidbody.velocity.z > 0
			? CharacterMetaPurpose.PushingSpeedBack
			: CharacterMetaPurpose.SpeedBeingPushedBack;

		_rigidbody.velocity = Vector3.zero;

		// A zero normal means no ground hit has been stored yet, so the racer faces forward
		// instead.
		if ( _hit.normal != Vector3.zero )
		{
			_lookAt = _transform.position +
					  Quaternion.Euler( 90, 0, 0 ) * _hit.normal * 2f;
		}
		else
		{
			_lookAt = _transform.position +
					  Quaternion.Euler( 90, 0, 0 ) * Vector3.forward * 2f;
		}
		_transform.LookAt( _lookAt );
		CancelInvoke( "ResetMeta" );
		// so you don't get a spam debuff which could be optional, design choice basically
		Invoke( "ResetMeta", RecoveryTimeAfterDebuff );
	}

	private void ResetMeta()
	{
		CurrentMeta = CharacterMetaPurpose.None;
	}

	#endregion

	#region Death
	private void IsDead( float fromDistance )
	{
		if ( CurrentAction == CharacterAction.Dead ||
			 CurrentAction == CharacterAction.Respawning )
		{
			return;
		}

		// An attacker further ahead in z means this racer is being pushed back.
		CurrentMeta = fromDistance > _transform.position.z
			? CharacterMetaPurpose.SpeedBeingPushedBack
			: CharacterMetaPurpose.PushingSpeedBack;
		BaseClasses.SetOneShotState( SuperHitShot, true );
		DoPlayerDeath();
	}

	public void IsDead()
	{
		if ( CurrentAction == CharacterAction.Dead ||
			 CurrentAction == CharacterAction.Respawning )
		{
			return;
		}

		// The death meta is picked from the racer's own z velocity.
		CurrentMeta = _rigidbody.velocity.z > 0
			? CharacterMetaPurpose.DiedMovingForwards
			: CharacterMetaPurpose.DiedMovingBackwards;
		DoPlayerDeath();
	}

	private void DoPlayerDeath()
	{
		// Dead makes FixedUpdate skip input, and the hover stays disabled until Respawn re-enables
		// it.
		CurrentAction = CharacterAction.Dead;
		MailBox.Instance.InvokeCharacterHasDied( _name );
		Invoke( "Respawn", DeathTime );
		_rigidbody.velocity = Vector3.zero;
		_lookAt = _transform.position +
				  Quaternion.Euler( 90, 0, 0 ) * _hit.normal * 2f;
		_transform.LookAt( _lookAt );

		_hover.enabled = false;
	}

	private void Respawn()
	{
		BaseClasses.EnableParticleOneShot( OnRespawnOneShot, RespawnPoint );
		// Clearing the meta and then broadcasting a debuff lets this racer's own handler set it
		// again, giving a RecoveryTimeAfterDebuff lock after every respawn.
		CurrentMeta = CharacterMetaPurpose.None;
		MailBox.Instance.InvokeCharacterBuffedOrDebuffed( _name, -1f, 2f );
		// Respawning is grouped with Falling in FixedUpdate, so the next ground contact leads to
		// Landing and Ready.
		CurrentAction = CharacterAction.Respawning;
		MailBox.Instance.InvokeLeftGrindingArea( CharacterCollider );
		CurrentTrick = CharacterTrick.NoTrick;
		_transform.position = RespawnPoint;
		ChangeCurrentLanePosition();
		_rigidbody.velocity = Vector3.zero;
		_hover.enabled = true;
		_invokedDeath = false;
		isRespawning = false;
	}
	#endregion // Death
}
