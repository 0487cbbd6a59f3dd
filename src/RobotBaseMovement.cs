/*
 * Drives a robot along the track's z axis relative to the player, using two levels of state:
 * CurrentAction (waiting, ready, attacking, damaged) and CurrentMetaAction (how it paces itself).
 * It does nothing until the AssignPlayerControls event supplies the player. After that, each
 * FixedUpdate first picks a meta action from the z distance between robot and player, then turns
 * it into a target velocity that the rigidbody is lerped toward. MailBox zone and damage events
 * switch it into attack preparation. Player death events either move it back behind the player's
 * respawn point after one second, or defer that move until it is Ready again.
 */
using UnityEngine;
using System.Collections;
// allows us to base all of our behaviours as plug and play, can be attached to demons and robots.
public class RobotBaseMovement : MonoBehaviour {

	public Rigidbody _rigidBody;
	public RobotAction CurrentAction;
	public RobotMetaAction CurrentMetaAction;
	public RobotAnimation _roboAnim;
	
	private RobotMovement CurrentMovement = RobotMovement.Stop;
	public GameObject _playerRef;
	public CharacterBaseMovement _playerControls;
	protected Transform _transform;
	
	public Vector3 _targetVelocity = Vector3.zero;
	protected Vector3 _direction = Vector3.zero;
	public float VelocityLerpSpeed = 1f;
	/// <summary>
	/// This is negative, so the player must get more than 3 units ahead of the robot in z before
	/// WaitForPlayer turns into Ready.
	/// </summary>
	private float InitPlayerRobotDistanceThreshold = -3f;
	/// <summary>
	/// These are the distance bands for picking a meta action: under 1 the robot speeds up, from 1
	/// to under 3 it matches the player, and above 3 it slows to a stop. A distance of exactly 3
	/// matches no branch, so the previous meta action stays.
	/// </summary>
	private float CloseDistanceThreshold = 1f;
	private float FarDistanceThreshold = 3f;
	
	private float RobotNormalMovementSpeed = 10f;
	private float RobotMaxMovementSpeed = 13f;
	public float _playerRobotDistance;
	
	protected float wallPos;
	private bool isReady;
	public bool isToFallBack;
	/// <summary>
	/// PlayerDied is bound to both PlayerSmashed and TrickCrashed, and which overload each event
	/// gets depends on that event's delegate type.
	/// </summary>
	void Awake(){
		MailBox.Instance.AssignPlayerControls += GetPlayerReference;
		MailBox.Instance.RobotEnterMissileZone += PrepareMissileAttack;
		MailBox.Instance.RobotDamaged += RobotIsDamaged;
		MailBox.Instance.RobotEntersWallZone += PrepareSliceAttack;
		MailBox.Instance.PlayerSmashed += PlayerDied;
		MailBox.Instance.TrickCrashed += PlayerDied;
		MailBox.Instance.HitSpike += PlayerDiedSpike;
	}
	// Use this for initialization
	void Start () {
		_rigidBody = gameObject.GetComponent<Rigidbody>();
		_roboAnim = gameObject.GetComponent<RobotAnimation>();
		_transform = transform;
		MailBox.Instance.InvokeRobotAnnouncement(_transform);
	}
	
	void DetermineRobotMovementState(){
		// A positive value means the robot is ahead of the player. It is refreshed every tick,
		// even while attacking or damaged, but meta actions are only reconsidered in Ready.
		_playerRobotDistance = _transform.position.z - _playerRef.transform.position.z;
		if(CurrentAction == RobotAction.MissileAttack || CurrentAction == RobotAction.SwordAttack || CurrentAction == RobotAction.Damaged || CurrentAction == RobotAction.None)
			return;
		else if (CurrentAction == RobotAction.Ready){
			// A fall-back requested by a death during an attack runs here, one second after the
			// robot is Ready again. Clearing the flag stops it being scheduled every tick.
			if(isToFallBack){
				Invoke("SpawnBackAfterMove", 1f);
				isToFallBack = false;
			}
			if(CurrentMetaAction == RobotMetaAction.SpeedUpToSlice){
				// The slice animation is requested once the robot's z reaches wallPos (wall z plus
				// 0.5). It is requested again each tick for as long as the robot stays Ready with
				// this meta action.
				if(_transform.position.z >= wallPos){
					 _roboAnim.SwordAttack();
				}
			}
			else if(CurrentMetaAction == RobotMetaAction.SpeedUpToMissile){
				// The missile fires only once the robot is more than 4 units ahead of the player
				// (FarDistanceThreshold + 1).
				if(_playerRobotDistance > FarDistanceThreshold + 1){
					 _roboAnim.MissileAttack();
				}
			}
			else if(CurrentMetaAction == RobotMetaAction.MoveBackToPlayer){
				// The robot leaves MoveBackToPlayer for VariateSpeed once it is less than 7 units
				// ahead (FarDistanceThreshold + 4).
				if(_playerRobotDistance < FarDistanceThreshold + 4){
					CurrentMetaAction = RobotMetaAction.VariateSpeed;
				}
			}
			else if(_playerRobotDistance < CloseDistanceThreshold)
					CurrentMetaAction = RobotMetaAction.SpeedUpToPlayer;
			else if(_playerRobotDistance >= CloseDistanceThreshold && _playerRobotDistance < FarDistanceThreshold)
					CurrentMetaAction = RobotMetaAction.VariateSpeed;
			else if(_playerRobotDistance > FarDistanceThreshold)
					CurrentMetaAction = RobotMetaAction.SlowDownToStop;
		}
		
	}
	void ProcessRobotMovementState(){
		switch(CurrentAction){
			case RobotAction.WaitForPlayer:
				if(_transform.position.z - _playerRef.transform.position.z < InitPlayerRobotDistanceThreshold)
					CurrentAction = RobotAction.Ready;
				break;
			case RobotAction.Ready:
				ProcessMovement();
				break;
			case RobotAction.Damaged:
				// ProcessMovement does not run while Damaged, so no new target velocity is applied
				// until the robot returns to Ready.
				CurrentMetaAction = RobotMetaAction.SlowDownToStop;
				SlowedDown();
				break;
		}
	}
	void SlowedDown(){
		
	}
	public virtual void ProcessMovement(){
		
		// Height is set first. Then z is cleared, so each meta action sets forward speed from zero
		// while the y part from AdjustHeight carries over.
		AdjustHeight();
		_direction.z = 0;
		switch(CurrentMetaAction){
			case RobotMetaAction.SpeedUpToMissile:
				_direction.z = RobotMaxMovementSpeed;
				break;
			case RobotMetaAction.SpeedUpToSlice:
				_direction.z = RobotMaxMovementSpeed;
				break;
			case RobotMetaAction.SpeedUpToPlayer:
				// This gives 12, one below the maximum used when rushing to attack.
				_direction.z = RobotMaxMovementSpeed - 1;
				break;
			case RobotMetaAction.VariateSpeed:

				// The robot follows the player's target z speed. Above 2.5 it is capped at 2.5
				// plus a jitter of up to 0.3. Otherwise, if the robot is more than 1 and up to 5
				// units ahead it backs off at -1, and beyond 5 it backs off at -2. Example: the
				// player targets 2 and the robot is 3 ahead, which gives -1.
				_direction.z = _playerControls.GetCharacterTargetVelocity().z;
				if(_direction.z > 2.5f)
				{
					// fix to max speed
					_direction.z = 2.5f + Random.Range(0, 0.3f); 
				}
				else if(_transform.position.z - _playerRef.transform.position.z > 1 && _transform.position.z - _playerRef.transform.position.z <= 5)
					_direction.z = -1f;
				else if(_transform.position.z - _playerRef.transform.position.z > 5)
					_direction.z = -2f;
				break;
			case RobotMetaAction.SlowDownToStop:
				_direction.z = 0f;
				break;
			case RobotMetaAction.SmashIntoLane:
				break;
			case RobotMetaAction.SwordDownOnLane:
				break;
			case RobotMetaAction.RetreatBehindWall:
				break;
			case RobotMetaAction.Stop:
				break;
			case RobotMetaAction.SlowDownOnHit:
				break;
			case RobotMetaAction.MoveBackToPlayer:
				// This gives -6.5, half the maximum speed, backward along the robot's facing.
				_direction.z = - RobotMaxMovementSpeed *0.5f;
				break;
			default:
				break;
			}
		// _direction is in the robot's local frame, and the rotation turns it into world space. In
		// FixedUpdate Time.deltaTime is the fixed step, so with a step of 0.02 and
		// VelocityLerpSpeed 1 each tick closes 2% of the gap.
		_targetVelocity = _transform.rotation * _direction;
		_rigidBody.velocity = Vector3.Lerp(_rigidBody.velocity, _targetVelocity, Time.deltaTime * VelocityLerpSpeed);
	}
	IEnumerator ChangeRoboMetaState(float time, RobotMetaAction metaState){
		yield return new WaitForSeconds(time);
	}
	public virtual void PrepareSliceAttack(Collider whoHit, GameObject wall, float pos){

		// wallPos is kept for DetermineRobotMovementState to start the slice. Unlike
		// PrepareMissileAttack, whoHit is not checked, so every subscribed robot reacts.
		wallPos = pos + 0.5f; // have the sword a little visible
		// send for animation
		_roboAnim.SetTargetWall(wall, wallPos);
		CurrentMetaAction = RobotMetaAction.SpeedUpToSlice;
	}
	public virtual void PrepareMissileAttack(Collider whoHit, Transform zone){
		// This reacts only to a collider with exactly one RobotBaseMovement. The zone's
		// MissileOrder flag lets each missile zone arm the attack once.
		if(whoHit.GetComponents<RobotBaseMovement>().Length != 1)
			return;
		MissileOrder myTracker = zone.gameObject.GetComponent<MissileOrder>();
		if(!myTracker.isTriggered){
			_roboAnim.SetMissileOrder(myTracker.missileTypes);
			CurrentMetaAction = RobotMetaAction.SpeedUpToMissile;
			myTracker.isTriggered = true;
		}
		
	}
	/// <summary>
	/// This overload arms the missile rush with no zone or missile order.
	/// </summary>
	public void PrepareMissileAttack(){
		CurrentMetaAction = RobotMetaAction.SpeedUpToMissile;
	}
	
	void RobotIsDamaged(){
		// A hit while already Damaged is ignored, so the damage animation does not restart.
		if(CurrentAction == RobotAction.Damaged){
			return;
		}
		_roboAnim.RobotDamage();
	}

	void FixedUpdate(){
		// Nothing runs until GetPlayerReference sets _playerRef, because both state methods read
		// the player's position.
		if(!isReady)
			return;
		DetermineRobotMovementState();
		ProcessRobotMovementState();
	}
	public void GetPlayerReference(Transform _player){
		_playerRef = _player.gameObject;
		_playerControls = _playerRef.GetComponent<CharacterBaseMovement>();
		isReady = true;
	}
	#region response to player death
	public void PlayerDied(string _player){
		if(_playerRef.name == _player)
		{
			// player died
			if(CurrentAction != RobotAction.None){
				// This reacts only to the tracked player's name. A death during an attack or a
				// rush only sets isToFallBack, deferring the move until Ready. Otherwise the robot
				// moves back after one second. In the None state it does nothing.
				if(CurrentAction == RobotAction.MissileAttack || CurrentAction == RobotAction.SwordAttack || CurrentAction == RobotAction.Damaged || CurrentMetaAction == RobotMetaAction.SpeedUpToPlayer || CurrentMetaAction == RobotMetaAction.SpeedUpToMissile){
					isToFallBack = true;
				}
				else
					Invoke("SpawnBackOnNormalCrash", 1f);
			}
		}
	}
	/// <summary>
	/// Sword hits respawn as spike hits do: mid-attack, only once the robot is Ready again.
	/// </summary>
	public void PlayerDied(Collider sword, Collider other){
		PlayerDiedSpike(other);
	}
	public void PlayerDiedSpike(Collider other){
		// This follows the same rule as PlayerDied(string), matched on the collider's name.
		if(other.name == _playerRef.name)
		{
			// player died
			if(CurrentAction != RobotAction.None){
				if(CurrentAction == RobotAction.MissileAttack || CurrentAction == RobotAction.SwordAttack || CurrentAction == RobotAction.Damaged || CurrentMetaAction == RobotMetaAction.SpeedUpToPlayer || CurrentMetaAction == RobotMetaAction.SpeedUpToMissile){
					isToFallBack = true;
				}
				else
					Invoke("SpawnBackOnNormalCrash", 1f);
			}
			
		}
	}
	void SpawnBackOnNormalCrash(){
		Vector3 newPos = _transform.position;
		// The robot is placed 1 unit behind the player's respawn z, keeping its x and y, and then
		// backs toward the player. Writing the transform directly moves it at once instead of
		// waiting for the physics step.
		newPos.z = _playerControls.RespawnPoint.z - 1f;
		_rigidBody.MovePosition(newPos);
		_rigidBody.transform.position = newPos;
		CurrentMetaAction = RobotMetaAction.MoveBackToPlayer;
	}
	void SpawnBackAfterMove(){
		// This matches SpawnBackOnNormalCrash and is reached through the deferred isToFallBack
		// path.
		Vector3 newPos = _transform.position;
		newPos.z = _playerControls.RespawnPoint.z - 1f;
		_rigidBody.MovePosition(newPos);
		_rigidBody.transform.position = newPos;
		CurrentMetaAction = RobotMetaAction.MoveBackToPlayer;
	}
	#endregion
	public void AdjustHeight(){
		// When above the player, y speed is -2. When below, it is a random climb of 3.3 to 5.5 if
		// less than 3 under, or 2.3 to 4.5 if further under. At equal heights the previous y is
		// kept.
		if(_playerRef.transform.position.y < _transform.position.y)
		{
			_direction.y = -2;
		}
		else if(_playerRef.transform.position.y > _transform.position.y){
			if(_playerRef.transform.position.y - _transform.position.y < 3)
				_direction.y = 2f + Random.Range(1.3f, 3.5f);
			else
				_direction.y =1f + Random.Range(1.3f, 3.5f);
		}
	}
}
