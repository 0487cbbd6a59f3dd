/*
 * A falling meteor that flies in a straight line from a launch point to a spot on the ground, then
 * damages characters near where it lands. Start wraps the meteor in a new parent container, and
 * all movement is applied to that container, which Update turns toward the target once a launch
 * has begun. The two launch coroutines differ in start point, aim and speed, and the Pyrhon one
 * also smashes characters during flight. Both end in MeteorExplode, whose Reset applies the
 * landing damage and parks the container below the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DemonMeteor : MonoBehaviour
{
	public GameObject meshObject; 
	/// <summary>
	/// Caches a spawned trail's transform and OptimisedMeshTrail component so emission can be
	/// toggled without repeated lookups.
	/// </summary>
	public class DemonUniqueTrail
	{				
		public GameObject MissileMeshTrailPrefab;
		public Transform  MeshTransform;
		public OptimisedMeshTrail MeshTrail;
		
		public DemonUniqueTrail(GameObject spawnedTrail)
		{
			MissileMeshTrailPrefab = spawnedTrail;
			MeshTransform = spawnedTrail.transform;
			MeshTrail = spawnedTrail.GetComponent<OptimisedMeshTrail>();	
		}		
	}
	
	private List<DemonUniqueTrail> _meshTrails = new List<DemonUniqueTrail>();		
	private Vector3[] _previousPoint = new Vector3[3];
	
	private Transform _transform;
	private GameObject _playerRef;
	
	private float InitialMissileSpeed = 4.0f;
	private float TrackingMissileSpeed = 4.5f;
	private float TrackingPyrhonMissileSpeed = 7.0f;
	
	public GameObject 	MeteorMeshTrail;
	private bool 		_hasMeshTrail = false;
	
	public AudioClip MissileTrackingSound;
	public AudioClip MissileHitSound;
	
	private float ExplosionRadius = 1.0f;
	
	private Vector3 _targetPosition = Vector3.zero;
	
	private bool isReady = false;
	
	/// <summary>
	/// Added to the meteor's own rotation in Start before parenting, so it stays fixed relative to
	/// the container that LookAt turns.
	/// </summary>
	Vector3 _offsetVec = new Vector3(180.0f,30.0f,0.0f);	
	
	private GameObject parentContainer;
	/// <summary>
	/// Collider of the character that launched the last Pyrhon meteor; Reset skips it when applying
	/// landing damage.
	/// </summary>
	private Collider _immunity;
	
	// Use this for initialization
	void Start ()
	{		
		
		_transform = transform;
		
		parentContainer = new GameObject();
		parentContainer.name = _transform.name + " (parent)";
		
		// Zeroing the local position after reparenting puts the meteor at the container's origin.
		_transform.localEulerAngles += _offsetVec;
		_transform.parent = parentContainer.transform;
		_transform.localPosition = Vector3.zero;
		parentContainer.transform.position = new Vector3(0.0f, 20.0f, 0.0f);
		
		
		// meteorMeshTrail
		if(MeteorMeshTrail != null)
		{
			_hasMeshTrail = true;
			_meshTrails.Add(new DemonUniqueTrail(BaseClasses.CreateObjectInherited(MeteorMeshTrail,_transform)));			
		}				
		
		foreach(DemonUniqueTrail trail in _meshTrails)
			trail.MeshTrail.Emit = false;
			
		MailBox.Instance.AssignPlayerControls += GetPlayerReference;
	}
	
	public void LaunchMeteorFromDemon(Transform _info)
	{
		StartCoroutine(LaunchMeteorDemon(_info));		
	}
	
	public void LaunchMeteorFromPyrhon(Transform _info, Collider ImmunityToCharacter)
	{
		_immunity = ImmunityToCharacter;
		StartCoroutine(LaunchMeteorPyrhon(_info, ImmunityToCharacter));		
	}
	
	public IEnumerator LaunchMeteorDemon(Transform info)
	{				
		parentContainer.transform.position = new Vector3(info.position.x, info.position.y + 1.3f, info.position.z + 1.0f);
		
		Debug.Log("CHANGE POSITION" + this.gameObject.name + parentContainer.transform.position.ToString());
		
		float zPos = Random.Range(2f, 3.5f);
		float yPos = 0.0f;
		Vector3 normal = Vector3.zero;
		RaycastHit hitInfo;					
		
	
		// Casts down from 6 units above a point 2 to 3.5 units ahead of the player. Only ground
		// whose normal has a y above 0.6 sets the landing height; otherwise it stays 0.
		if(Physics.Raycast(new Vector3(_playerRef.transform.position.x, _playerRef.transform.position.y + 6.0f, _playerRef.transform.position.z + zPos), -Vector3.up, out hitInfo))
		{
			if(hitInfo.normal.y > 0.6f)
			{
				yPos = hitInfo.point.y;				
				normal = hitInfo.normal;
			}
		}
					
		_targetPosition = new Vector3(_playerRef.transform.position.x, yPos, _playerRef.transform.position.z + zPos);
		
				
		if(_hasMeshTrail)
		{	
			_meshTrails[0].MeshTrail.Emit = true;			
		}	
				
		isReady = true;
		
		float startTime = Time.time;
		float ellapsed = Time.time - startTime;		
		
		// The heading is fixed here from the launch position and is not updated in flight, so the
		// meteor lands where the player was at launch plus zPos.
		Vector3 _direction = (_targetPosition - _transform.position).normalized;
		
		
		AudioGameMaster.ContinueSfxLoop(MissileTrackingSound);		
		while(true)
		{
			yield return new WaitForFixedUpdate();
			
			parentContainer.transform.Translate(_direction * TrackingMissileSpeed * Time.deltaTime, Space.World);			

			// Landing counts once the container falls within 0.05 of the ground height; it is then
			// snapped onto that height before the explosion starts.
			if(parentContainer.transform.position.y < yPos + 0.05f)
			{
				AudioGameMaster.StopSfxLoop();
				parentContainer.transform.position = new Vector3(parentContainer.transform.position.x, yPos, parentContainer.transform.position.z);							
				if(_hasMeshTrail)
				{
					_meshTrails[0].MeshTrail.Emit = false;	
				}					
				StartCoroutine(MeteorExplode(0.0f));				
				yield break;
			}
		} 
	}
	
	public IEnumerator LaunchMeteorPyrhon(Transform info, Collider ImmunityToCharacter)
	{				
		parentContainer.transform.position = new Vector3(info.position.x, info.position.y + 1.5f, info.position.z + Random.Range(0.0f, 0.7f));
		
		float zPos = Random.Range(0.1f, 1f);
		float yPos = 0.0f;			
		float xPos = Random.Range(-0.3f, 0.3f);
		
		Vector3 normal = Vector3.zero;
		RaycastHit hitInfo;					
		
	
		if(Physics.Raycast(new Vector3(info.position.x, info.position.y + 6.0f, info.position.z + zPos), -Vector3.up, out hitInfo))
		{
			if(hitInfo.normal.y > 0.6f)
			{
				yPos = hitInfo.point.y;				
				normal = hitInfo.normal;
			}
		}
					
		// Unlike the demon launch, x here is an absolute world x between -0.3 and 0.3, not an
		// offset from the launcher.
		_targetPosition = new Vector3(xPos, yPos, info.transform.position.z + zPos);
		
				
		if(_hasMeshTrail)
		{	
			_meshTrails[0].MeshTrail.Emit = true;			
		}	
				
		isReady = true;
		
		float startTime = Time.time;
		float ellapsed = Time.time - startTime;		
		
		Vector3 _direction = (_targetPosition - _transform.position).normalized;
		
		
		AudioGameMaster.ContinueSfxLoop(MissileTrackingSound);		
		while(true)
		{
			yield return new WaitForFixedUpdate();
			
			parentContainer.transform.Translate(_direction * TrackingPyrhonMissileSpeed * Time.deltaTime, Space.World);			

			if(parentContainer.transform.position.y < yPos + 0.05f)
			{
				AudioGameMaster.StopSfxLoop();
				parentContainer.transform.position = new Vector3(parentContainer.transform.position.x, yPos + 0.028f, parentContainer.transform.position.z);							
				if(_hasMeshTrail)
				{
					_meshTrails[0].MeshTrail.Emit = false;	
				}					
				StartCoroutine(MeteorExplode(0.0f));				
				yield break;
			}
					
			// On every fixed step of flight, each character other than the launcher that is within
			// ExplosionRadius is reported smashed by the launcher, and the screen shakes if that
			// character is the local player. For the launcher itself only the shake runs, again
			// only when it is the local player.
			foreach(CharacterInformation.CharacterValues values in CharacterInformation.Instance.CharacterStatistics)
			{				
				
				if(values.CharacterCollider == ImmunityToCharacter)
				{				
					if(PlayerControls.PlayerName != values.CharacterName) 
						continue;
					
					CameraControls.RunEarthQuakeForLength(0.5f);
				}	
				else
				{				
					if((values.CharacterTransform.position - _transform.position).sqrMagnitude < ExplosionRadius * ExplosionRadius)
					{
						MailBox.Instance.InvokePlayerSmashed(ImmunityToCharacter, values.CharacterCollider);
						
						if(PlayerControls.PlayerName != values.CharacterName) 
							continue;
						
						CameraControls.RunEarthQuakeForLength(0.5f);						
					}								
				}
			}			
		} 
	}
	
	
	/// <summary>
	/// With explosionTime 0, the first check compares 0 &gt; 0 and fails because elapsed is read
	/// before the wait, so Reset runs on a later fixed step.
	/// </summary>
	IEnumerator MeteorExplode(float explosionTime)
	{
		float startTime = Time.time;
			
		while(true)
		{
			float ellapsed = Time.time - startTime;
			
			yield return new WaitForFixedUpdate();
			
			if(ellapsed > explosionTime)
			{									
				Reset();			
				yield break;
			}
		}
	}
	
	void Update()
	{
		if(!isReady) return;
		
				
		parentContainer.transform.LookAt(_targetPosition);
	}
	
	void Reset()
	{				
		foreach(CharacterInformation.CharacterValues values in CharacterInformation.Instance.CharacterStatistics)
		{
			// Landing damage reaches every character within 1 unit except _immunity, reported with
			// a null source; the local player's screen shakes for 1 second whether or not they
			// were in range.
			if(values.CharacterCollider != _immunity && (values.CharacterTransform.position - _transform.position).sqrMagnitude < ExplosionRadius * ExplosionRadius)
			{
				MailBox.Instance.InvokePlayerSmashed(null, values.CharacterCollider);
			}	
			
			if(PlayerControls.PlayerName != values.CharacterName) 
				continue;
				
			CameraControls.RunEarthQuakeForLength(1.0f);		
		}
		
			
		// Parking the container at y = -10 hides the meteor until the next launch repositions it.
		parentContainer.transform.position = new Vector3(0, -10, 0);
		Debug.Log("METEOR RESETTED");
	}
	
	
	void GetPlayerReference(Transform _player)
	{
		_playerRef = _player.gameObject;
	}
} 
