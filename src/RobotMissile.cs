/*
 * Flies one robot missile from above the robot to a point near the player along a curved path,
 * then explodes it and reports a hit if the player is close. Start moves the missile under a new
 * container object, which is what actually moves and turns toward the target, and spawns an
 * optional mesh trail. Initiate places the container and starts MissileUpdate, which slerps around
 * a lowered pivot until the missile reaches the ground. It then hands off to MissileExplode, which
 * waits explosionTime before Reset checks the distance and hides the missile. _playerRef comes
 * from the AssignPlayerControls event, which must fire before Initiate.
 */
using UnityEngine;
using System.Collections;
// this is unique to robot, rest of demon and bomb are very similar, even to the missile preparation, also they relate to player, the robot stands alone
public class RobotMissile : MonoBehaviour {
	public GameObject MissileMeshTrail;
	[System.Serializable]
	public class RobotMissileUniqueTrail{
		public GameObject MissileMeshTrailPrefab;
		public Transform MeshTransform;
		public OptimisedMeshTrail MeshTrail;
		/// <summary>
		/// Caches the spawned trail's transform and OptimisedMeshTrail, so updates during flight
		/// skip GetComponent.
		/// </summary>
		public RobotMissileUniqueTrail(GameObject spawnedTrail){
			MissileMeshTrailPrefab = spawnedTrail;
			MeshTransform = spawnedTrail.transform;
			MeshTrail = spawnedTrail.GetComponent<OptimisedMeshTrail>();
		}
	}
	private bool _hasMeshTrail;
	public float ellapsed;
	public AudioClip MissileTrackingSound;
	public AudioClip MissileHitSound;
	public float MissileSoundVolume = 0.5f;
	// spherical target to enable spherical interpolation know as Slerp
	private Vector3 _targetVelocity = Vector3.zero;
	private Vector3 _targetPosition = Vector3.zero;
	private Transform _transform;
	public OneShotObjects[] ExplosionObjectOneShot = new OneShotObjects[0];
	private Renderer _renderer;
	private GameObject _playerRef;
	private float InitialMissileSpeed = 3f;
	private float TrackingMissileSpeed = 3f;
	private float UpwardSpeed = 1.1f;
	private float Gravity = 0.08f;
	private float FireAnchorTime = 1.5f;
	/************* Rotation *****************/
	private float startTime;
	private float zPos;
	/// <summary>
	/// Added once in Start to the missile's local rotation, before it moves under the container
	/// that LookAt turns.
	/// </summary>
	private Vector3 _offsetVec = new Vector3(90f, 180f, 180f);
	private bool isReady;
	private GameObject parentContainer;
	/// <summary>
	/// Reset compares squared distance with 0.2 * 0.2 = 0.04, so it needs no square root.
	/// </summary>
	private float ExplosionRadius = 0.2f;
	private System.Collections.Generic.List<RobotMissileUniqueTrail> _meshTrails = new System.Collections.Generic.List<RobotMissileUniqueTrail>();
	private Vector3[] _previousPoint = new Vector3[3];
	void Awake(){
		_transform = transform;
		_renderer = gameObject.renderer;
		MailBox.Instance.AssignPlayerControls += GetPlayer;
	}
	// Use this for initialization
	void Start () {
		parentContainer = new GameObject();
		parentContainer.name = _transform.name + " (parent)";
		BaseClasses.CreateObjectInherited(ExplosionObjectOneShot, _transform);
		
		// put to parent for solibilioty
		_transform.localPosition = Vector3.zero;
		_transform.localEulerAngles += _offsetVec;
		// Setting transform.parent keeps the current world pose, so the zeroing and rotation above
		// are relative to the previous parent.
		_transform.parent = parentContainer.transform;
		
		
		
		if(MissileMeshTrail !=  null)
		{
			_hasMeshTrail = true;
			// Start adds at most one trail, which is why MissileUpdate uses _meshTrails[0].
			// Emission stays off until a flight begins.
			_meshTrails.Add (new RobotMissileUniqueTrail(BaseClasses.CreateObjectInherited(MissileMeshTrail, _transform)));
		}
		foreach(RobotMissileUniqueTrail m in _meshTrails){
			m.MeshTrail.Emit = false;
		}
		
	}
	public void GetPlayer(Transform player){
		_playerRef = player.gameObject;
	}
	
	void Update(){
		if(!isReady)
			return;
		// The container, and the missile with it, faces the target every frame while in flight.
		parentContainer.transform.LookAt(_targetPosition);
		
	}
	// Called by Robot class to initialize missile parameters
	public void Initiate(Vector3 roboPos, Vector3 offset, Vector3 targetOffset, float zTarget, float explosionTime){
		// The spawn point is the robot position plus offset, raised 4 units. zTarget is kept as a
		// z offset from the player, and the renderer that Reset hid is shown again.
		Vector3 spawnPos = roboPos + offset;
		spawnPos.y += 4f;
		parentContainer.transform.position = spawnPos;
		_renderer.enabled = true;
		zPos = zTarget;
		StartCoroutine(MissileUpdate(targetOffset, explosionTime));
	}
	// reset the Missile on every end or hit
	public void Reset ()
	{
		// Distance is measured from the missile at reset time. A player within 0.2 units is
		// reported through the spike-hit event, which RobotBaseMovement handles as a death.
		if((_playerRef.transform.position - _transform.position).sqrMagnitude < ExplosionRadius * ExplosionRadius){
			MailBox.Instance.InvokeHitSpike(_playerRef.collider);	
		}
		BaseClasses.SetOneShotState(ExplosionObjectOneShot, true);
		isReady = false;
		_renderer.enabled = false;
	}
	// explodes the missile
	IEnumerator MissileExplode(float explosionTime)
	{
		startTime = Time.time;
		AudioSource.PlayClipAtPoint(MissileHitSound, transform.position, MissileSoundVolume);
		while(true)
		{
			// Elapsed time is read before the fixed-update wait and tested after it, so the
			// explosion lasts at least explosionTime.
			ellapsed = Time.time - startTime;
			yield return new WaitForFixedUpdate();
			if(ellapsed > explosionTime){
				Reset();
				yield break;
			}
			
		}
	}
	// orients Y => Z axes
	private static int RecycleInt(int i)
	{
		// Subtracts 3 until i is 2 or less, for example 7 to 4 to 1. Input of 2 or below is
		// returned unchanged.
		while(i > 2)
			i -=3;
		return i;
	}
	// moves the missile to location of player
	IEnumerator MissileUpdate(Vector3 targetOffset, float explosionTime){
		// The target is fixed at launch as player x plus targetOffset.x, height 0, and player z
		// plus zPos. Later player movement does not change it.
		_targetPosition = new Vector3(_playerRef.transform.position.x + targetOffset.x, 0, _playerRef.transform.position.z + zPos);
		if(_hasMeshTrail){
			_meshTrails[0].MeshTrail.Emit = true;
			_meshTrails[0].MeshTransform.position = _transform.position;
		}
		isReady = true;
		// The pivot is 0.45 of the summed positions, lowered by 1 unit, and slerping the offsets
		// from it bends the path into an arc. Example: a start of (0,4,0) and a target of (0,0,10)
		// give a pivot of (0,0.8,4.5).
		Vector3 center = (_targetPosition + parentContainer.transform.position) *0.45f;
		center.y -= 1;
		Vector3 startRelCenter = parentContainer.transform.position - center;
		Vector3 endRelCenter = _targetPosition - center;
		Debug.Log("" + gameObject.name + " " + endRelCenter);
		startTime = Time.time;
		AudioGameMaster.ContinueSfxLoop(MissileTrackingSound);
		while(true){
			ellapsed = Time.time - startTime;
			// Progress is elapsed time over 1.7 seconds. Vector3.Slerp clamps t at 1, where the
			// container sits on the target at height 0.
			parentContainer.transform.position = Vector3.Slerp(startRelCenter, endRelCenter, ellapsed / 1.7f);
			parentContainer.transform.position +=center;
			if(_hasMeshTrail){
				_meshTrails[0].MeshTransform.position = _transform.position;
			}
			yield return new WaitForFixedUpdate();
			// Landing is detected below a height of 0.05. The container is then set to 0.028, the
			// trail and the tracking loop stop, and the explosion timer starts.
			if(parentContainer.transform.position.y < 0.05f){
				AudioGameMaster.StopSfxLoop();
				parentContainer.transform.position = new Vector3(parentContainer.transform.position.x, 0.028f, parentContainer.transform.position.z);
				// end parameters for missile
				if(_hasMeshTrail){
					_meshTrails[0].MeshTrail.Emit = false;
				}
				StartCoroutine(MissileExplode(explosionTime));
				yield break;
			}
		}
	}
}
