/*
 * Moves the demon by reusing RobotBaseMovement. Start caches components, subscribes handlers to
 * MailBox events and announces the demon. A slice preparation passes the wall and lane position to
 * DemonAnimation. Each ProcessMovement sets the vertical direction toward the player before the
 * base movement runs.
 */
using UnityEngine;

public class DemonBaseMovement : RobotBaseMovement
{

	public DemonAnimation _demonAnim;
	
	void Awake ()
	{

	}	
	void Start()
	{
		_rigidBody = gameObject.GetComponent<Rigidbody>();
		_demonAnim = gameObject.GetComponent<DemonAnimation>();
		// The same DemonAnimation is stored twice: once typed for demon-only calls, once as the
		// base class's RobotAnimation.
		_roboAnim = gameObject.GetComponent<DemonAnimation>();
		_transform = transform;
		
		MailBox.Instance.AssignPlayerControls		+= GetPlayerReference;
		MailBox.Instance.RobotDamaged				+= DemonIsDamaged;
		MailBox.Instance.PlayerSmashed				+= PlayerDied;
		MailBox.Instance.TrickCrashed				+= PlayerDied;
		MailBox.Instance.HitSpike					+= PlayerDiedSpike;
		MailBox.Instance.InvokeRobotAnnouncement(_transform);	
	}

	public override void PrepareSliceAttack (Collider whoHit, GameObject wall, float pos)
	{
		// The slice fires at wallPos, as for the robot, but the demon animation receives the raw pos.
		wallPos = pos+0.5f;
		// The wall object and lane z reach DemonAnimation here and are used later by SwordAttack
		// and SwordAttacking.
		_demonAnim.SetPlatformTarget(wall, pos);
		CurrentMetaAction = RobotMetaAction.SpeedUpToSlice;
	}

	public override void PrepareMissileAttack (Collider whoHit, Transform zone)
	{
		CurrentMetaAction = RobotMetaAction.SpeedUpToMissile;		
	}

	public override void ProcessMovement ()
	{
		AdjustHeight();
		base.ProcessMovement();
	}

	private void DemonIsDamaged()
	{
		
	}
	
	public void AdjustHeight()
	{
		// At equal heights neither branch runs, so _direction[1] keeps its previous value.
		if(_playerRef.transform.position.y < _transform.position.y)
		{
			_direction[1] = -2f;
		} 
		else if(_playerRef.transform.position.y > _transform.position.y)
		{
			// A player less than 3 units above gets an upward speed of 3.3 to 5.5; a player
			// farther up gets 2.3 to 4.5.
			if(_playerRef.transform.position.y - _transform.position.y < 3f)
			{
				_direction[1] = 2f + Random.Range(1.3f, 3.5f);
			}
			else
			{
				_direction[1] = 1f + Random.Range(1.3f, 3.5f);
			}
		}
	}
}
