using UnityEngine;

/// <summary>
/// Protects the player from visually losing them off the screen, this script does the position of the main player camera, and ensures it isn't in a position that
/// obscures the player from the field of view
/// </summary>
public class CameraControls : MonoBehaviour 
{
	//how far the camera moves each frame as a result of an earthquake.
	private const float CameraShakeAmmount = 0.01f;
	//the object for the camera
	public static Camera CurrentVersion;
	//the keyword transform for the camera
	public static Transform CurrentTransform;
	//the transform for the keyword GameObject. this is better than a a reference to the transform keyword "transform" is a 
	//keyword in unity which is why "_transform"  is used
	private static Transform _transform;
	//The way that the camera moves towards the champion, useful for ending slow motion events or adding gradual change to the camera position
	public Vector3 BasePositionOffset = new Vector3(0.42f, 0.2f, -0.06f);
	//the offset that the camera focuses on on the champions position
	public Vector3 LookAtOffSet = new Vector3(.16f, .15f, .05f);
	//how the LookAtOffset is affected by the velocity the player is going
	public float LookOffSetVariance = 0.2f;
	//how far the camera moveds high up depending on the velocity of the player
	public float ZoomVariance = 0.3f;
	//how fast the camera catches up with the player position-vector
	public float LerpMovement = 5;
	//how often in frames the camera updates its position
	public int UpdateFrequency = 1;
	//the importance of the velocities influence on the camera position
	public float ZMovementImportance = 3;
	public float CameraHeightVariance = 1.05f;
	public float YHeightLimit = 2;
	//the rigidbody of the champion that the camera focuses on
	private Rigidbody _championRigid;
	//the transform of the champion that the camera focuses on
	private Transform _championTransform;
	//the percentage of the delay between the new position vector and where the camera currently is
	private float _lerpPosition;
	//the change in position of the player during the look of the camera
	private Vector3 _lerpLook;
	//the extra look offset based on the players height and velocity
	private Vector3 _moveZoomExtra;
	//the change in position of the player during the movement of the camera
	private Vector3 _lerpMovement;
	//alters how the camera changes its horizontal position as a result of the players higher velocity or height
	private float _zoomAxisX;
	//when set, starts an earthquake on the next update
	public bool AddEarthQuake;
	//whether the quake is enabled or not. does the quake occur or not
	private static bool _enableEarthQuakes;
	//how many addearthquake calls were made... this can be used to compound the running time of a quake
	private static int _ammountEarthQuakes;
	//the type of camera position/movement the camera will update
	public CameraPositionType PositionType;
	//the value that is passed in to lerp speed. This is only used when the camera position type is either HardSet or Static
	private float _customLerp;
	//the value that the camera switches to when it is in HardSet or Static mode
	private Vector3 _staticPoint = Vector3.zero;
	public enum CameraPositionType
	{
		Normal,
		Static,
		HardSet
	}

	/// <summary>
	/// Executes the event for a earthquake for a specific amount of time
	/// </summary>
	/// <param name="time">the amount of time (in seconds) that the earthquake last for</param>
	public static void RunEarthQuakeForLength(float time)
	{
		//turn the earthquakes on (and there can be more than one running at once for different amounts of time)
		_enableEarthQuakes = true;
		// Each call adds one to the counter and schedules one EndEarthQuake, so overlapping quakes
		// keep shaking until the last one ends, and the shake grows with the count.
		_ammountEarthQuakes++;
		RunMethodMaster.Instance.RunFunctionAfterDelay(time, EndEarthQuake, false);
	}
	/// <summary>
	/// ends the even unless multiple earth quakes are occuring
	/// </summary>
	private static void EndEarthQuake()
	{
		//decrement the ammount of earth quakes. if only one is running then we can end the earth quake
		_ammountEarthQuakes--;
		// Shaking stops only when every scheduled quake has ended; with two quakes of 3 and 5
		// seconds, shaking lasts 5 seconds.
		if (_ammountEarthQuakes == 0)
		{
			_enableEarthQuakes = false;
		}
	}
	private void Awake() {
		//assign the locally globalled variables the camera transform/gameobject
		CurrentVersion = camera;
		CurrentTransform = transform;
		//need to add an audio listener component so the player can hear all game effects in-game
		if (FindObjectOfType(typeof(AudioListener)) == null)
		{
			gameObject.AddComponent(typeof(AudioListener));
		}
		//Mailbox is globally stored and requests in this case the players control (to use as lookat and lerpoffsets)
        MailBox.Instance.AssignPlayer += NewPlayerAssign;
        MailBox.Instance.AssignPlayerControls += NewPlayer;
			
		// Avoid zones switch the camera mode through these events; StopCameraZoomOut always
		// returns to Normal, even if another zone is still overlapping.
		MailBox.Instance.EnteringCameraAvoidZone += StartCameraZoomingOut;
		MailBox.Instance.ExitingCameraAvoidZone += StopCameraZoomOut;
	}
	/// <summary>
	/// moves the camera according to the values set in the avoid zone
	/// </summary>
	/// <param name="isStatic">True, the camera is set in hard coded position. False: the camera will update using the champion position (basically the player moving away from the point)</param>
	/// <param name="toLerp">The amount that the camera will lerp over time</param>
	/// <param name="toValue">the hard set value that the camera will move towards</param>
	private void StartCameraZoomingOut(bool isStatic, float toLerp, Vector3 toValue)
	{
		//set the camera type
		PositionType = isStatic ? CameraPositionType.Static : CameraPositionType.HardSet;
		//set the new hard coded position
		_staticPoint = toValue;
		// Used as the lerp speed in Static and HardSet; zero would freeze the camera where it is.
		_customLerp = toLerp;
	}
	/// <summary>
	/// resets the camera position when not in an avoid zone
	/// </summary>
	private void StopCameraZoomOut()
	{
		//reset the camera type 
		PositionType = CameraPositionType.Normal;
	}
	/// <summary>
	/// Once the player is assigned to the gameobject
	/// </summary>
	/// <param name="player">The parimative player gameobject</param>
	private void NewPlayerAssign(GameObject player)
	{
		//store the rigidbody as a utility to understand the players movement
		_championRigid = player.rigidbody;
		//store the transform of the champion based on the rigidbodies transform as a utility for searching the players position
		_championTransform = _championRigid.transform;
		//componant link the champions control movement script for grinding use
		_championTransform.GetComponent<CharacterBaseMovement>();
		//announce to the mailbox the camera object
		MailBox.Instance.InvokeAnnounceMainCamera(camera);
	}
	private void Start()
	{
		//cache the transform of the gameobject
		_transform = transform;
	}
	private void NewPlayer(Transform player)
	{
		// A player set through AssignPlayer or an earlier call wins, so later control assignments
		// are ignored.
		if (_championRigid != null)
		{
			return;
		}
		//store the rigidbody as a utility to understand the players movement
		_championRigid = player.rigidbody;
		//store the transform of the champion based on the rigidbodies transform as a utility for searching the players position
		_championTransform = _championRigid.transform;
		//componant link the champions control movement script for grinding use
		_championTransform.GetComponent<CharacterBaseMovement>();
		//announce to the mailbox the camera object
		MailBox.Instance.InvokeAnnounceMainCamera(camera);
	}
	private void FixedUpdate()
	{
		//sanity check if champion has been set on a swap
		if (_championRigid == null)
		{
			// Nothing moves until a player is assigned; the early return also skips the earthquake
			// check.
			return;
		}
		//If a Earthquake has occured, otherwise we dont need to check for this
		//check if you need to run an earth quake, this is usually just for fun.
		if (AddEarthQuake)
		{
			//set the value of the earthquake back to false so it only runs this once
			AddEarthQuake = false;
			//run the earth quake for 3 seconds currently
			RunEarthQuakeForLength(3);
		}
		//begin calculating the values very simply in a manner where they are player centric
		//how high up the camera z offset is determined by the players velocity and height
		_zoomAxisX = ((Mathf.Abs(_championRigid.velocity.z / ZMovementImportance) + Mathf.Clamp(_championTransform.position.y, 0, YHeightLimit)) * ZoomVariance);
		switch (PositionType)
		{
			//The base case where the camera is in position determined by the champions position. this is on most of the time.
			case CameraPositionType.Normal:
				//calculate the position offset with a combination of an offset to the champions facing position with adjustments for velocity
				//also made the Y do exactly the same to ensure that the camera follows the player up along where they go
				_lerpMovement = Vector3.Lerp(_lerpMovement, BasePositionOffset + (Vector3.right * (_championTransform.position.x + _zoomAxisX))
					+ Vector3.up * (_championTransform.position.y * CameraHeightVariance)
					+ Vector3.forward * _championTransform.position.z, Time.deltaTime * LerpMovement);
				
				_transform.position = _lerpMovement;
                break;
			//camera is offset behind the position of the player in a hardlerp manner
			case CameraPositionType.HardSet:
				//sets the camera position to one position hardlerp manner
				_lerpMovement = Vector3.Lerp(_lerpMovement, _staticPoint + Vector3.forward * _championTransform.position.z, Time.deltaTime * _customLerp);
				_transform.position = _lerpMovement;
			break;
			//Hard sets the camera position lerps towards a static position
			case CameraPositionType.Static:
				//sets the camera position to one position lerp  manner
				_lerpMovement = Vector3.Lerp(_lerpMovement, _staticPoint, Time.deltaTime * _customLerp);
				_transform.position = _lerpMovement;
			break;
		}
		//used to bind the camera to the champion as it moves up in velocity
		_moveZoomExtra = new Vector3(0.0f, -Mathf.Clamp(_championTransform.position.y, 0, YHeightLimit), _championRigid.velocity.z / ZMovementImportance) * LookOffSetVariance;
		//sets the orientation of the camera on the player vector with the offset placed by the other variables
		_lerpLook = Vector3.Lerp(_lerpLook, _moveZoomExtra, Time.deltaTime * LerpMovement);
			
		// LookAt runs after the position is set, so the shake added below still affects the final
		// rotation this frame.
		_transform.LookAt(_championTransform.position + LookAtOffSet + _lerpLook);
		//sanity check tha tthe quake actually needs to occur.
		if (!_enableEarthQuakes)
		{
			//this is actually a recurring event, hence it needs to shake EVERY FRAME
			return;
		}
		//adds the shaking effect back to the camera depending on how many are occuring at the time
		//move the camera position by a vector multiplied by the ammount of earth quakes currently running
		_transform.position += _ammountEarthQuakes * GenerateRandomVector3();
		//move the camera rotation by a vector multiplied by the ammount of earth quakes currently running
		_transform.rotation *= Quaternion.Euler(_ammountEarthQuakes * GenerateRandomVector3());
	}
	/// <summary>
	/// generates a very small random vector used for the cameras camera shaking effect
	/// </summary>
	/// <returns>The small vector that the camera shakes at</returns>
	private static Vector3 GenerateRandomVector3()
	{
		//kept as a method in case I feel like changing the shaking effect sometime in the future
		//currently it uses a random value in a small range for each axis
		return new Vector3(Random.Range(-CameraShakeAmmount, CameraShakeAmmount), Random.Range(-CameraShakeAmmount, CameraShakeAmmount), Random.Range(-CameraShakeAmmount, CameraShakeAmmount));
	}
}
