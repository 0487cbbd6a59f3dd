/*
 * A bomb that sits in the player's path: touching it during a trick launches it in an arc, and
 * leaving it without a trick makes it explode on the player. Robot and player references arrive
 * through MailBox events subscribed in Awake. A launch sets isTrick and starts FiringUpdate, which
 * moves the bomb each fixed step until it nears the robot or leaves the play area. Every ending
 * calls Explode, which deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class BombTrajectory : MonoBehaviour 
{
	public AudioClip ExplodeOnRobotSound;
	public AudioClip ActivateUponTrickSound;
	public AudioClip ExplosionOnPlayerSound;
	
	public OneShotObjects[] ExplodeOnRobotOneShot = new OneShotObjects[0];
	public OneShotObjects[] ActivateUponTrickOneShot = new OneShotObjects[0];
	public OneShotObjects[] ExplosionOnPlayerOneShot = new OneShotObjects[0];
	
	private GameObject _robo;
	private GameObject _player;
	
	private CharacterBaseMovement _playerControls;
		
	/// <summary>
	/// True from a trick launch until the explosion. Only then can the robot be hit, and while it
	/// is set the player can neither relaunch the bomb nor be smashed by it on exit.
	/// </summary>
	private bool isTrick = false;
				
	private Transform _transform;
	
	private float _playerRoboDistance;
	
	private Vector3 _direction = Vector3.zero;
	private float BombSpeed = 5.6f;
	private float UpwardSpeed = 1.2f;
	private float Gravity = 0.052f;
	
	void Awake()
	{
		MailBox.Instance.AssignRoboReference += GetRobo;
		MailBox.Instance.AssignPlayerControls += GetPlayer;
		_transform = transform;
	}
	
	void Start()
	{		
		// pre instatiate one shot objects			
		BaseClasses.CreateObjectInherited(ExplodeOnRobotOneShot, _transform);			
		BaseClasses.CreateObjectInherited(ExplosionOnPlayerOneShot, _transform);			
		BaseClasses.CreateObjectInherited(ActivateUponTrickOneShot, _transform);				
	}
		
	void GetRobo(Transform transform)
	{
		_robo = transform.gameObject;		
	}
	
	void GetPlayer(Transform transform)
	{
		_player = transform.gameObject;
		_playerControls = _player.GetComponent<CharacterBaseMovement>();
	}
	
	void OnTriggerEnter(Collider other)
	{					
		if(other.name == _robo.name && isTrick)
		{									
			isTrick = false;						
			MailBox.Instance.InvokeRobotDamage();					
			Explode();
		}
		
		// A trick on contact launches the bomb. It aims at the robot only if the robot is ahead by
		// under 4 units: robot z 12 and player z 9 give 3 and a hit, while a gap of 5 or a
		// negative gap gives a miss.
		if(other.name == _player.name && isTrick == false && _playerControls.CurrentTrick != CharacterTrick.NoTrick && isTrick == false)
		{
			// trick is successful, need to calculate player distance to robot			
			_playerRoboDistance = _robo.transform.position.z - _player.transform.position.z;
			
			isTrick = true;						
				
			if(_playerRoboDistance > 0 && _playerRoboDistance < 4f)
				StartCoroutine(FiringUpdate(true));
			else 
				StartCoroutine(FiringUpdate(false));				
		}
	}
	
	void OnTriggerStay(Collider other)
	{		
		if(_player == null || _robo == null)
			return;
			
		// Repeats the Enter checks each physics step for colliders already inside, so a trick
		// begun after contact still launches the bomb; here the robot is matched by tag and the
		// hit window is 5 units.
		if(other.tag == "robo" && isTrick)
		{
			isTrick = false;						
			MailBox.Instance.InvokeRobotDamage();					
			Explode();
		}
		
		if(other.name == _player.name  && isTrick == false && _playerControls.CurrentTrick != CharacterTrick.NoTrick && isTrick == false)
		{					
			isTrick = true;
								
			_playerRoboDistance = _robo.transform.position.z - _player.transform.position.z;
					
			if(_playerRoboDistance > 0 && _playerRoboDistance < 5f)
				StartCoroutine(FiringUpdate(true));
			else 
				StartCoroutine(FiringUpdate(false));
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(isTrick == false)
		{
			if(other.name == _player.name)
			{						
				BaseClasses.SetOneShotState(ExplosionOnPlayerOneShot, true);				
				AudioGameMaster.PlaySoundEffect(ExplosionOnPlayerSound);
								
				MailBox.Instance.InvokePlayerSmashed(gameObject.collider, other);
				Explode();				
			}			
		}			
	}
	
	IEnumerator FiringUpdate(bool isHit)
	{
		BaseClasses.SetOneShotState(ActivateUponTrickOneShot, true);				
		AudioGameMaster.PlaySoundEffect(ActivateUponTrickSound);
		
		if(isHit)
		{										
			// add hit offset
			_direction = (_robo.transform.position - _player.transform.position).normalized;						
			_direction[1] = UpwardSpeed;				
		}
		else
		{													
			// add miss offset
			Vector3 targetOffset = new Vector3(-5.8f, _player.transform.position.z, 1.0f);
			
			_direction = (targetOffset).normalized;			
			_direction[1] = UpwardSpeed;								
		
		}		
		
		
		
		while(true)
		{					
			// The vertical part drops by 0.052 per fixed step and is clamped at -1; starting at
			// 1.2 it turns negative on step 24 and reaches the clamp on step 43.
			_direction[1] -= Gravity;
			
			if(_direction[1] < -1.0f)
				_direction[1] = -1.0f;
			
			_transform.Translate(_direction * BombSpeed * Time.deltaTime, Space.World);
			
			
			// 6.25 is 2.5 squared, so the robot is hit once the bomb is within 2.5 units of it.
			if((_robo.transform.position - _transform.position).sqrMagnitude < 6.25f)
			{
				MailBox.Instance.InvokeRobotDamage();
				
				BaseClasses.SetOneShotState(ExplodeOnRobotOneShot, true);				
				AudioGameMaster.PlaySoundEffect(ExplodeOnRobotSound);
				Explode();
				yield break;
			}
			
			// destroy once it leaves the play area
			if(_transform.position.x < -6f || _transform.position.y < 0)
			{
				BaseClasses.SetOneShotState(ExplodeOnRobotOneShot, true);				
				AudioGameMaster.PlaySoundEffect(ExplodeOnRobotSound);				
				Explode();
				yield break;
			}					
			
				yield return new WaitForFixedUpdate();
		}		
	}
	
	private void Fire()
	{
		
	}
		
	private void Explode()
	{
		// The bomb is deactivated rather than destroyed, so it can be reused, unthrown.
		isTrick = false;
		// Deactivation also stops any FiringUpdate still running on this object.
		gameObject.active = false;	
	}
}
