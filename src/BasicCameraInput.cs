using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Behaviours: This class is the handle for all input from
/// the user, it helps on the setup with GuiButtons.
/// It helps with calling targeted methods by distributing
/// each input event to all active and enabled scripts
/// that isn't doing anything, if it is doing something
/// it'll be bypassed for a script doing nothing.
/// </summary>
public class BasicCameraInput : MonoBehaviour
{
	#region Mesh Trail Functionality
	/// <summary>
	/// Unique mesh trail.
	/// NOTE: In the main game, it takes up too many
	/// resources just for the look of it, replace it
	/// with a simple trail that doesn't account for
	/// different sizes when adjusting the trail visually.
	/// </summary>
	[System.Serializable]
	public class UniqueMeshTrail
	{
		public UniqueMeshTrail(GameObject spawnedTrail)
		{
			SpawnMeshPrefab = spawnedTrail;
			MeshTransform = spawnedTrail.transform;
			MeshTrail = spawnedTrail.GetComponent<OptimisedMeshTrail>();
		}
		
		/// <summary>
		/// The spawn mesh prefab.
		/// </summary>
		public GameObject SpawnMeshPrefab;
		
		/// <summary>
		/// The mesh transform.
		/// </summary>
		[HideInInspector]
		public Transform MeshTransform;
		
		/// <summary>
		/// The mesh trail.
		/// </summary>
		[HideInInspector]
		public OptimisedMeshTrail MeshTrail;
	}
	
	delegate void DoMethod<in T, in TS>(T value, TS otherValue);
	
	/// <summary>
	/// The hold mesh trail, this is used to show
	/// off a unique mesh trail for when you press and
	/// hold one of your fingers.
	/// </summary>
	public GameObject HoldIdleUniqueMeshTrail;
	
	bool _hasMeshTrail;

	/// <summary>
	/// The trigger mesh trail.
	/// </summary>
	List<UniqueMeshTrail> _meshTrails = new List<UniqueMeshTrail>();
	
	/// <summary>
	/// One shot effects spawned where you press.
	/// </summary>
	public OneShotObjects[] PressOneShotSpawn;
	#endregion
	
	#region Standard Stuff
	/// <summary>
	/// The collider pressed.
	/// </summary>
	List<Collider> _collidersPressed = new List<Collider>();
	
	/// <summary>
	/// The ray cast used, with or without the trail.
	/// </summary>
	DoMethod<int, Vector2> _doRayCast;
	
	/// <summary>
	/// The previous trail point of each finger.
	/// </summary>
	Vector3[] _previousPoint = new Vector3[3];
	
	Camera _camera;
	
	Ray _myRay;

	Transform _transform;
	
	RaycastHit _hit;
	
	bool _disabled;
	
	bool _isPerspective;
	
	/// <summary>
	/// VFXs for when pressed, helps with almost certain
	/// leak issues etc.
	/// </summary>
	List<OneShotObjects[]> _pressObjects = new List<OneShotObjects[]>();
	
	/// <summary>
	/// Cache, useful for the setup phase.
	/// </summary>
	List<OneShotObjects> _tempOneShots = new List<OneShotObjects>();

	/// <summary>
	/// The normal update.
	/// </summary>
	public const float NormalUpdate = 0.033333333f;
	
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start()
	{
		_transform = transform;
		_camera = camera;
		_isPerspective = !_camera.isOrthoGraphic;

		// The first three slots each get their own trail and press effects, one per recycled
		// finger index.
		while(_collidersPressed.Count < 3)
		{
            _collidersPressed.Add(null);
				if(HoldIdleUniqueMeshTrail != null)
				{
					// The raycast delegate is chosen from whether the trail prefab is set and
					// stays the same for every finger.
					_doRayCast = DoRayCastTrail;
					_hasMeshTrail = true;
					_meshTrails.Add(new UniqueMeshTrail(BaseClasses.CreateObjectInherited(HoldIdleUniqueMeshTrail, _transform)));
				}
				else 
					_doRayCast = DoRayCastNoTrail;

			for(int i = 0; i < _meshTrails.Count; i++)
			   _meshTrails[i].MeshTrail.Emit = false;

			BaseClasses.CreateObjectInherited(PressOneShotSpawn, _transform);
			
			foreach(OneShotObjects t in PressOneShotSpawn)
			{
				_tempOneShots.Add(new OneShotObjects());
				_tempOneShots[_tempOneShots.Count -1].OneShotObject = t.OneShotObject;
				_tempOneShots[_tempOneShots.Count -1].OffSet = t.OffSet;
				_tempOneShots[_tempOneShots.Count -1].SetNewParticle();
			}
			// Copies are stored so each finger index owns separate particle instances.
			_pressObjects.Add(_tempOneShots.ToArray());
            _tempOneShots.Clear();
		}
		
		// Collider slots are indexed by the raw finger id, so ids up to 19 are covered; higher ids
		// fall outside the list.
		while(_collidersPressed.Count < 20) //Reasonable I think
		{
			_collidersPressed.Add(null);
		}
	}

	void OnEnable()
	{
		InputEvents.Instance.FingerPress += DoPress;
		InputEvents.Instance.FingerHold += DoHold;
		InputEvents.Instance.FingerRelease += DoRelease;
	}

	void OnDisable()
	{
		// Unsubscribing is skipped outside play mode, where the InputEvents instance is not
		// touched.
		if(!Application.isPlaying)
			return;

		InputEvents.Instance.FingerPress -= DoPress;
		InputEvents.Instance.FingerHold -= DoHold;
		InputEvents.Instance.FingerRelease -= DoRelease;
	}
	
	/// <summary>
	/// This resets the input
	/// </summary>
	void IsDisabled()
	{
		if(_disabled) return;
		_disabled = true;

		// All held buttons are forgotten without sending release events, and the flag stops this
		// from repeating on every input.
		for(int i = 0; i < _collidersPressed.Count; i++)
			_collidersPressed[i] = null;
	}
	
	/// <summary>
	/// Recycles the int in a call from the event to the correct
	/// Index for the array.
	/// </summary>
	/// <param name='i'>
	/// Index from the event.
	/// </param>
	static int RecycleInt(int i)
	{
		// Folds finger ids onto the three trail slots; for example 7 gives 1.
		while(i > 2)
		{
			i -= 3;
		}
		return i;
	}
	
	/// <summary>
	/// Dos the press.
	/// </summary>
	/// <param name='i'>
	/// I.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	void DoPress(int i, Vector2 position)
	{
		// While this camera is off, input only clears state, so a different active camera handles
		// the buttons.
		if(!_camera.enabled)
		{
			IsDisabled();
			return;
		}
		
		if(!enabled) return;
		_disabled = false;
		_doRayCast(RecycleInt(i), position);
		// Press state is stored under the raw id while trails and effects use the folded id.
		_collidersPressed[i] = _hit.collider;
		if (_hit.collider != null)
			MailBox.Instance.InvokeButtonPressed(i, _hit.collider, position);

		i = RecycleInt(i);
		if(_hasMeshTrail)
			_meshTrails[i].MeshTrail.Emit = true;

		// Press effects are not shown while the game is paused with a zero time scale. A perspective
		// camera shows them one unit along the pressed ray, where the trail sits.
		if(Time.timeScale > 0f)
			BaseClasses.EnableParticleOneShot(_pressObjects[i], 
			                                  _isPerspective ? _myRay.origin + _myRay.direction : _camera.ScreenToWorldPoint(position));

	}
	
	/// <summary>
	/// Dos the hold.
	/// </summary>
	/// <param name='i'>
	/// I.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	void DoHold(int i, Vector2 position)
	{
		if(!_camera.enabled)
		{
			IsDisabled();
			return;
		}
		
		if(!enabled) return;
		_disabled = false;
		_doRayCast(RecycleInt(i), position);
		if(_collidersPressed[i] != null)
		{
			// Dragging off a button releases it straight away; the new collider is then stored as
			// the one pressed.
			if(_hit.collider != _collidersPressed[i])
				MailBox.Instance.InvokeButtonReleased(i, _collidersPressed[i], position);
			if (_hit.collider != null)
				MailBox.Instance.InvokeButtonHeld(i, _hit.collider, position);
		}
		_collidersPressed[i] = _hit.collider;
	}
	
	/// <summary>
	/// Dos the release.
	/// </summary>
	/// <param name='i'>
	/// I.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	public virtual void DoRelease(int i, Vector2 position)
	{
		if(!_camera.enabled)
		{
			IsDisabled();
			return;
		}
		
		if(!enabled) return;
		_disabled = false;
		if(_hasMeshTrail)
			_meshTrails[RecycleInt(i)].MeshTrail.Emit = false;
		// A release with no button under the finger sends nothing.
		if(_collidersPressed[i] == null)
		   return;
		
		MailBox.Instance.InvokeButtonReleased(i, _collidersPressed[i], position);
		_collidersPressed[i] = null;
	}
	
	
	/// <summary>
	/// Does the ray cast no trail.
	/// </summary>
	/// <param name='i'>
	/// The index.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	void DoRayCastNoTrail(int i, Vector2 position)
	{
		if(_isPerspective)
		{
			_myRay = camera.ScreenPointToRay(position);
			// The ray keeps the screen point's direction but starts from this object's position
			// instead of the near plane.
			_myRay.origin = transform.position;
			Physics.Raycast(_myRay, out _hit);			
		}
		else
		{
			// An orthographic camera casts straight along its forward axis from the touch point in
			// world space.
			_myRay = new Ray(_camera.ScreenToWorldPoint(position), ( _transform.rotation * Vector3.forward ));
			Physics.Raycast(_myRay.origin, _myRay.direction, out _hit);			
		}
	}
	
	/// <summary>
	/// Does the ray cast trail, this not only does ray casts
	/// but rotates the mesh trail to follow in my example
	/// of my finger.
	/// </summary>
	/// <param name='i'>
	/// The index.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	void DoRayCastTrail(int i, Vector2 position)
	{
		if(_isPerspective)
		{
			_myRay = camera.ScreenPointToRay(position);
			_myRay.origin = transform.position;
			Physics.Raycast(_myRay, out _hit);			
		}
		else
		{
			_myRay = new Ray(_camera.ScreenToWorldPoint(position), ( _transform.rotation * Vector3.forward ));
			Physics.Raycast(_myRay.origin, _myRay.direction, out _hit);			
		}

		// The trail sits one unit along the ray from its origin.
		_meshTrails[i].MeshTransform.position = _myRay.origin + _myRay.direction;
		float rotateMeshTrail = Vector2.Angle(Vector2.right, _meshTrails[i].MeshTransform.position - _previousPoint[i]);
		
		//Clock
		if(_meshTrails[i].MeshTransform.position.y < _previousPoint[i].y)
			rotateMeshTrail = -rotateMeshTrail;

		_meshTrails[i].MeshTransform.rotation = Quaternion.AngleAxis(rotateMeshTrail, Vector3.forward);
		
		// The previous point follows only after the finger moves more than 0.1 units, and the Lerp
		// factor grows with Time.time, reaching 1 at 100 seconds.
		if(Vector3.Distance(_previousPoint[i], _meshTrails[i].MeshTransform.position) > 0.1f)
			_previousPoint[i] = Vector3.Lerp(_previousPoint[i], _meshTrails[i].MeshTransform.position, Time.time * 0.01f);
	}
	
	#endregion
}
