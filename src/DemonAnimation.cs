/*
 * Plays a demon's sword and missile attacks using fields it shares with RobotAnimation. Start
 * caches the animation and the DemonBaseMovement controls, sets the anchor times and spawns one
 * meteor above the demon. SwordAttack or MissileAttack starts a clip and makes the body kinematic.
 * SwordAttacking and MissileAttacking then read the clip time, switch the controller's meta action
 * at each anchor time, and at clip end restore physics and return the controller to Ready.
 * SetPlatformTarget must run before SwordAttacking, which sends a message to the stored platform.
 */
using UnityEngine;

public class DemonAnimation : RobotAnimation
{

	public GameObject MeteorPrefab;
	private GameObject meteor;
	private GameObject swordPlatform;
	private float zPos;
	private bool hasPassed;
	private Transform meteorTargetInfo;
		
	void Start ()
	{		
		_anim = gameObject.GetComponent<Animation>();
		_controls = gameObject.GetComponent<DemonBaseMovement>();
		_transform = transform;
		origPosition = _transform.position;
		tempVec = origPosition;

		BaseClasses.CreateObjectInherited(SwordWallBreakOneShot, _transform);
		BaseClasses.CreateObjectInherited(MissileLaunchOneShot,_transform);
		SliceMoveAnchorTime = 0.5f;
		SliceAttackAnchorTime = 1.5f;
		MissileAttackAnchorTime = 1f;
		DamageMoveAnchorTime = 0.5f;
		// The single meteor is created 10 units above the demon, and every launch in
		// InitiateMeteorLaunch reuses this instance.
		meteor = Instantiate(MeteorPrefab, _transform.position + new Vector3(0,10,0), Quaternion.identity) as GameObject;
		Debug.Log("HMM");
	}

	public override void SwordAttack ()
	{
		_anim.CrossFade(Slice);
		// The z of the lerp target becomes the zPos given to SetPlatformTarget, so the demon moves
		// toward that lane during the move window.
		tempVec[2] = zPos;
		_controls.CurrentAction = RobotAction.SwordAttack;		
		// Kinematic keeps physics from pushing the body during the scripted motion; the else
		// branch of SwordAttacking turns it back off.
		_controls._rigidBody.isKinematic = true;
	}

	public override void SwordAttacking ()
	{
		if( _anim.IsPlaying(Slice) )
		{
			_t = _anim[Slice].time;
			
			// hasAnimStarted limits this block to once per slice; it is cleared again when the
			// clip stops playing.
			if( !hasAnimStarted )
			{
				BaseClasses.SetOneShotState(SwordWallBreakOneShot,true);	
				// The zone's platform, if it has one, falls half a second on, as the sword comes down.
				swordPlatform.SendMessage("SetTargetPlatform", SendMessageOptions.DontRequireReceiver);
				// ShakeScreen is invoked by name one second into the slice.
				Invoke("ShakeScreen", 1f);
				hasAnimStarted = true;
			}
			
			if( _t < SliceMoveAnchorTime )
			{
				_controls.CurrentMetaAction = RobotMetaAction.SmashIntoLane;
				// The fraction grows with clip time, for example 0.25 / 0.5 = 0.5; since the start
				// point is the current position, the motion eases in toward tempVec.
				_transform.position = Vector3.Lerp(_transform.position, tempVec, _t/SliceMoveAnchorTime);
			}
			else if( _t > SliceMoveAnchorTime && _t < SliceAttackAnchorTime )
			{

				// The sword sound starts once, on entering this window.
				if( _controls.CurrentMetaAction != RobotMetaAction.SwordDownOnLane )
					AudioGameMaster.PlaySoundEffect(SwordAttackSound);
				_controls.CurrentMetaAction = RobotMetaAction.SwordDownOnLane;
			}
			else if( _t >= SliceAttackAnchorTime )
			{
				// Only x returns to the starting value, so z stays on the lane set from zPos.
				tempVec[0] = origPosition.x;
				
				// The fraction runs from 0 at 1.5 s to 1 at the end of the default clip; with a
				// 2.5 s clip, _t = 2 gives 0.5.
				_transform.position = Vector3.Lerp(_transform.position, tempVec, (_t - SliceAttackAnchorTime) /(_anim.clip.length-SliceAttackAnchorTime));
				_controls.CurrentMetaAction = RobotMetaAction.RetreatBehindWall;
			}
		}
		else
		{
			_controls._rigidBody.isKinematic = false;
			hasAnimStarted = false;
			_controls.CurrentMetaAction = RobotMetaAction.SpeedUpToPlayer;
			_controls.CurrentAction = RobotAction.Ready;		
		}
	}

	public override void MissileAttacking ()
	{
		if( _anim.IsPlaying(Missile) )
		{
			_t = _anim[Missile].time;			
			// firedMissile keeps the launch to a single one per clip, after one second of play.
			if( _t > MissileAttackAnchorTime && !firedMissile)
			{
				firedMissile = true;
				AudioGameMaster.PlaySoundEffect(MissileLaunchSound);
				BaseClasses.SetOneShotState(MissileLaunchOneShot, true);
				InitiateMeteorLaunch();
			}
		}	
		else
		{
			firedMissile = true;
			_controls._rigidBody.isKinematic = false;
			_controls.CurrentMetaAction = RobotMetaAction.SpeedUpToPlayer;
			_controls.CurrentAction = RobotAction.Ready;
		}
	}

	public void SetPlatformTarget(GameObject swordPlatform, float zPos)
	{
		this.swordPlatform = swordPlatform;
		this.zPos = zPos;
	}

	public void SetMeteorTargetInfo (Transform zone)
	{
		meteorTargetInfo = zone;
	}

	public void InitiateMeteorLaunch()
	{
		meteor.GetComponent<DemonMeteor>().LaunchMeteorFromDemon(this._transform);
	}
	public override void MissileAttack ()
	{
		_anim.CrossFade(Missile);
		// Clearing the flag lets MissileAttacking fire exactly once for this attack.
		firedMissile = false;
		_controls.CurrentAction = RobotAction.MissileAttack;
		_controls._rigidBody.isKinematic = true;
	}

}
