/*
 * Plays the robot's animations and moves it to match, driven by the action and meta action held on
 * its RobotBaseMovement. SwordAttack, MissileAttack and RobotDamage each start an action by
 * cross-fading a clip, setting the action and making the rigidbody kinematic. FixedUpdate then
 * dispatches to the matching handler, which reads the clip time to move the robot and set meta
 * actions. Once the clip stops, the handler hands control back as Ready with SpeedUpToPlayer.
 * Missiles come from a pool built in Start and are launched in pairs by InitiateMissileSequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RobotAnimation : MonoBehaviour 
{
	protected const string Back = "back";
	protected const string Damage = "damage";
	protected const string Forward = "forward";
	protected const string Missile = "missile";
	protected const string Slice = "slice";	
	
	public GameObject MissilePrefab;
	
	public OneShotObjects[] SwordWallBreakOneShot = new OneShotObjects[0];
	public OneShotObjects[] MissileLaunchOneShot = new OneShotObjects[0];
	
	public AudioClip SwordAttackSound;
	public AudioClip MissileLaunchSound;
	public AudioClip SwordWallBreakSound;
	
	public int MissileCount = 6;
	
	/// <summary>
	/// Clip times in seconds at which each phase of an animation changes.
	/// </summary>
	protected float MissileAttackAnchorTime = 1.0f;
	protected float DamageMoveAnchorTime = 0.5f;
	protected float SliceMoveAnchorTime = 0.6f;
	protected float SliceAttackAnchorTime = 1.3f;
	
	/// <summary>
	/// Filled in Start. InitiateMissileSequence indexes it up to the order length, or up to 6
	/// without an order, so MissileCount must be at least that.
	/// </summary>
	private List<GameObject> Missiles;	
	
	private float lerpToZ = 0.0f;
	
	protected Animation _anim;
	protected RobotBaseMovement _controls;
	protected Transform _transform;
	
	protected Vector3 origPosition = Vector3.zero;
	/// <summary>
	/// Target position shared by the lerps: RobotDamage and SwordAttack set it, and the handlers
	/// move toward it.
	/// </summary>
	protected Vector3 tempVec = Vector3.zero;	
	
	private MissileType[] missileTypes;
	
	private bool _playedAnimation = false;
	
	protected float _t = 0.0f;
	private GameObject wall;
	protected bool hasAnimStarted = false;
	
	
	/// <summary>
	/// Allows a single launch per missile clip; MissileAttack clears it and MissileAttacking sets
	/// it when the launch fires.
	/// </summary>
	protected bool firedMissile = false;
	
		
	public virtual void Start () 
	{
		_anim = gameObject.GetComponent<Animation>();
		_controls = gameObject.GetComponent<RobotBaseMovement>();
		_transform = transform;
		
		origPosition = _transform.position;
		tempVec = origPosition;
		
		Missiles = new List<GameObject>();		
		
		BaseClasses.CreateObjectInherited(SwordWallBreakOneShot, _transform);
		BaseClasses.CreateObjectInherited(MissileLaunchOneShot, _transform);
		
		for(int x = 0; x < MissileCount; x++)
		{					
			Missiles.Add(Instantiate(MissilePrefab, _transform.position, Quaternion.identity) as GameObject);
			Missiles[x].renderer.enabled = false;
		}
	}
	
	public virtual void FixedUpdate () 
	{
		DetermineCurrentState();
	}
	
	public virtual void DetermineCurrentState()
	{		
		switch(_controls.CurrentAction)
		{			
			case RobotAction.Damaged			: RobotDamageAnimation(); break;
			case RobotAction.MissileAttack		: MissileAttacking(); break;
			case RobotAction.SwordAttack		: SwordAttacking(); break;
			
			case RobotAction.Ready				: 										
										// While Ready, speed-up meta actions play Forward and
										// slow-down or move-back ones play Back; any other meta
										// action leaves the current clip as it is.
										switch(_controls.CurrentMetaAction)
										{											    
											    case RobotMetaAction.SpeedUpToPlayer		:
											    case RobotMetaAction.SpeedUpToSlice			:
											    case RobotMetaAction.SpeedUpToMissile		:											    
											    case RobotMetaAction.VariateSpeed			: _anim.CrossFade(Forward); break;
											    
											    case RobotMetaAction.SlowDownToStop			:
											    case RobotMetaAction.MoveBackToPlayer		: _anim.CrossFade(Back); break;									    
											}										
											break;
		}		
	}		
	
	// ANIMATION STUFF
	public virtual void RobotDamageAnimation()
	{	
		if(_anim.IsPlaying(RobotAnimation.Damage))
		{					
			_t = _anim[RobotAnimation.Damage].time;
			
			// Each step lerps from the current position with a growing fraction t/0.5, so the
			// robot closes on tempVec quickly; at t = 0.25 it covers half the remaining gap.
			if(_t < DamageMoveAnchorTime)
				_transform.position = Vector3.Lerp(_transform.position, tempVec, _t/DamageMoveAnchorTime);			
		}
		else
		{	
			_controls._rigidBody.isKinematic = false;
			_controls.CurrentMetaAction = RobotMetaAction.SpeedUpToPlayer;			
			_controls.CurrentAction = RobotAction.Ready;
		}				
	}
	
	// to animate missile sequence, it has 2 parts, one is to spawn the missiles, the other is to lerp the robot position to its destination			
	public virtual void MissileAttacking()
	{				
		if(_anim.IsPlaying(RobotAnimation.Missile))
		{													
			_t = _anim[RobotAnimation.Missile].time;
			
			
			// Once clip time passes 1 second the launch fires. When the clip ends, the action
			// returns to Ready and InitiateMissileSequence stops at its next pair.
			if(_t > MissileAttackAnchorTime && firedMissile == false)
			{				
				firedMissile = true;
				MailBox.Instance.InvokeRobotFireMissile(_transform);				
				BaseClasses.SetOneShotState(MissileLaunchOneShot, true);
				StartCoroutine(InitiateMissileSequence());				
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
	
	public virtual void SetTargetWall(GameObject wall, float pos)
	{		
		this.wall = wall;	
		lerpToZ = pos;
	}
	
	
	private void ShakeScreen()
	{
		CameraControls.RunEarthQuakeForLength(1f);
		
		AudioGameMaster.PlaySoundEffect(SwordWallBreakSound);					
	}
	public virtual void  SwordAttacking()
	{
		if(_anim.IsPlaying(RobotAnimation.Slice))
		{						
			_t = _anim[RobotAnimation.Slice].time;
			
			// Runs once per slice and needs SetTargetWall to have supplied a wall with a
			// TriggerState component; the screen shake and wall-break sound follow 1 second later
			// through Invoke.
			if(!hasAnimStarted)
			{	
					wall.animation.CrossFade("shatter");		
					wall.transform.localPosition = new Vector3(0, 0, 0);
				
				hasAnimStarted = true;
				
				BaseClasses.SetOneShotState(SwordWallBreakOneShot, true);
				Invoke("ShakeScreen", 1f);
				
				if(wall.GetComponent<TriggerState>()._otherRenderer)
					wall.GetComponent<TriggerState>()._otherRenderer.enabled = false;
			}
			
			
			// Before 0.6 s the robot lerps to the slice spot, 2.5 past its starting x at the z
			// from SetTargetWall; from 1.3 s it lerps back to its starting x over the rest of the
			// clip.
			if(_t < SliceMoveAnchorTime)
			{							
				_controls.CurrentMetaAction = RobotMetaAction.SmashIntoLane;
				
				_transform.position = Vector3.Lerp(_transform.position, tempVec, _t/SliceMoveAnchorTime);
			}
			else if(_t > SliceMoveAnchorTime && _t < SliceAttackAnchorTime)
			{	
				// The sword sound starts once, on entering this phase.
				if(_controls.CurrentMetaAction != RobotMetaAction.SwordDownOnLane)
					AudioGameMaster.PlaySoundEffect(SwordAttackSound);
				_controls.CurrentMetaAction = RobotMetaAction.SwordDownOnLane;
															
			}
			else if(_t >= SliceAttackAnchorTime)
			{				
				tempVec[0] = origPosition.x;		
				
				_transform.position = Vector3.Lerp(_transform.position, tempVec , (_t - SliceAttackAnchorTime)/(_anim.clip.length - SliceAttackAnchorTime));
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
	
	
	// ATTACK STUFF
	public virtual void SwordAttack()
	{				
		_anim.CrossFade(RobotAnimation.Slice);		
		// y keeps whatever tempVec last held, which is the starting y unless RobotDamage has
		// overwritten it.
		tempVec[0] = origPosition.x + 2.5f;
		tempVec[2] = lerpToZ;
		_controls.CurrentAction = RobotAction.SwordAttack;		
		_controls._rigidBody.isKinematic = true;
	}
	
	
	public virtual void MissileAttack()
	{				
		_anim.CrossFade(RobotAnimation.Missile);	
		firedMissile = false;				
		_controls.CurrentAction = RobotAction.MissileAttack;		
		_controls._rigidBody.isKinematic = true;		
	}
	
	public virtual void RobotDamage()
	{
		_anim.CrossFade(RobotAnimation.Damage);
		tempVec = _transform.position;	
		// Damage pulls the robot to 1 unit behind the player in z, keeping its current x and y.
		tempVec[2] =  _controls._playerRef.transform.position.z - 1.0f;			
		_controls.CurrentAction = RobotAction.Damaged;				
		_controls.CurrentMetaAction = RobotMetaAction.SlowDownOnHit;					
		_controls.rigidbody.isKinematic = true;		
	}
	
	public virtual void SetMissileOrder(MissileType[] types)
	{
		missileTypes = types;
	}
	
	public virtual IEnumerator InitiateMissileSequence()
	{
		int i = 0;
		int missileCount = 0;	
		
		AudioGameMaster.PlaySoundEffect(MissileLaunchSound);				
		
		if(missileTypes == null) 
			missileCount = 6;
		else
			missileCount = missileTypes.Length;		
			      
		// Missiles go out in pairs 0.05 seconds apart, with 0.25 seconds between pairs. Both
		// missiles in a pair share the same zPos; the last of an odd order goes alone.
		while(i < missileCount)
		{ 
			// Checked before each pair, so leaving MissileAttack cancels the rest of the sequence.
			if(_controls.CurrentAction == RobotAction.MissileAttack)
			{	
				float zPos = Random.Range(3.5f, 7.5f);			
				// The first missile of a pair starts with no offsets, and the second gets a -0.15
				// x offset plus random jitter; without an order every explosion time is 0.
				Missiles[i].GetComponent<RobotMissile>().Initiate(_transform.position, Vector3.zero, Vector3.zero, zPos, missileTypes == null ? 0.0f : missileTypes[i].explosionTime);															

				// seperate the two actions
				yield return new WaitForSeconds(0.05f);
			
				i++;
				if(i < missileCount)
					Missiles[i].GetComponent<RobotMissile>().Initiate(_transform.position, new Vector3(-0.15f, 0.0f, 0.0f), new Vector3(Random.Range(-0.1f, 0.1f), 0, Random.Range(-0.2f, 0.4f)), zPos, missileTypes == null ? 0.0f : missileTypes[i].explosionTime);
								
				yield return new WaitForSeconds(0.25f);				
				i++;				
			}
			else yield break;		
		}		
	}	
}
