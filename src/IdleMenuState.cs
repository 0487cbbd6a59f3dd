using UnityEngine;

/// <summary>
/// This was created to help set up the states for Buttons and
/// Coins etc, it subscribes to the menu animation events and
/// animates this object in and out.
/// </summary>
public class IdleMenuState : MonoBehaviour
{
	public enum AnchorPointLeftRight
	{
		Left,
		Center,
		Right
	}

	public enum AnchorPointTopBottom
	{
		Top,
		Middle,
		Bottom
	}

	delegate Vector3 OneInputDelegateReturnVector<in T>(T input);
	
	/// <summary>
	/// The active camera.
	/// *NOTE* This needs to be the one that is enabled
	/// at runtime, this is used to subscribe to events.
	/// </summary>
	public Camera ActiveCamera;
	
	/// <summary>
	/// Only if ActiveCamera is null, this is read
	/// the DoAnchor algorithm, so it matches the
	/// ActiveCamera if it were orthographic.
	/// </summary>
	public Camera SecondaryCamera;
	
	/// <summary>
	/// The cleaner for anchor stuff in SetUp.
	/// </summary>
	[HideInInspector]
	public Cleaner Anchoring;
	
	/// <summary>
	/// The anchor point left right.
	/// </summary>
	public AnchorPointLeftRight AnchorLeftToRight;
	
	/// <summary>
	/// The anchor point top bottom.
	/// </summary>
	public AnchorPointTopBottom AnchorTopToBottom;
	
	/// <summary>
	/// The do anchor.
	/// When set, the anchoring is done on Start.
	/// </summary>
	public bool doAnchor;
	
	/// <summary>
	/// After animating in, do we reset to the original position?
	/// Useful when Anchoring so you don't drift off target.
	/// </summary>
	public bool LeaveOriginalEnterPosition;
	
	/// <summary>
	/// This is used to fix a bug when you switch resolutions using
	/// the Game tab in Unity at Playtime.
	/// </summary>
	[HideInInspector]
	public float FieldDifference;
	
	/// <summary>
	/// Sometimes we want to be a child of the active camera,
	/// other times not.
	/// </summary>
	public GameObject AlternateParent;

	/// <summary>
	/// Used for the anchoring calculations.
	/// </summary>
	OneInputDelegateReturnVector<AnchorPointLeftRight> _calculateWidth;
	
	/// <summary>
	/// Used for the anchoring calculations.
	/// </summary>
	OneInputDelegateReturnVector<AnchorPointTopBottom> _calculateHeight;
	
	/// <summary>
	/// The cleaner for anchor stuff in Update.
	/// </summary>
	[HideInInspector]
	public Cleaner OldAnchorStuff;

	/// <summary>
	/// This is the delay for all the objects to 'enter'.
	/// </summary>
	public float EnterDelay;
	
	/// <summary>
	/// This is the delay for all the objects to 'leave'.
	/// </summary>
	public float LeaveDelay;
	
	/// <summary>
	/// This is the gravity offset from the anchor position,
	/// the best results from fine tuning are application
	/// specific.
	/// </summary>
	public Vector3 AtOffSet = Vector3.forward * 5;
	
	/// <summary>
	/// A list of prefabs, and idle particles.
	/// </summary>
	public GameObject[] IdleParticles = new GameObject[0];
	
	/// <summary>
	/// Animate in data.
	/// </summary>
	public ObjectAnimation EnterAnimate = new ObjectAnimation();
	
	/// <summary>
	/// Animate out data.
	/// </summary>
	public ObjectAnimation LeaveAnimate = new ObjectAnimation();

	ParticleEmitter[] _idleEmitters;
	GameObject _myGameObject;
	Transform _transform;
	
	/// <summary>
	/// After it has animated, this is where
	/// it will return to.
	/// </summary>
	Vector3 origPosition = Vector3.zero;
	
	/// <summary>
	/// Setup here.
	/// </summary>
	void Awake ()
	{
		_myGameObject = gameObject;
		_transform = transform;
		// ToPoint is set in the inspector as an offset and turned into a world target here, so it
		// must run before any anchoring that adds to it again.
		EnterAnimate.MyMovement.ToPoint = _transform.position + EnterAnimate.MyMovement.ToPoint;
		LeaveAnimate.MyMovement.ToPoint = _transform.position + LeaveAnimate.MyMovement.ToPoint;
		// Particles are spawned as children before their emitters are gathered, so the emitter
		// list covers the new instances.
		BaseClasses.CreateObjectInherited(ref IdleParticles, _transform);
		_idleEmitters = BaseClasses.AquireParticleEmitters(IdleParticles);
		
		// Subscribing in Awake means an animation event fired before Start can still reach this
		// object.
		MailBox.Instance.ObjectAnimationIn += AnimateIn;
		MailBox.Instance.ObjectAnimationOut += AnimateOut;
	}

	/// <summary>
	/// Anchors on start if requested.
	/// </summary>
	void Start()
	{
		if(doAnchor)
			DoTestAnchorOffset();
	}

	/// <summary>
	/// Animates in.
	/// </summary>
	/// <param name='toState'>
	/// To state.
	/// </param>
	public void AnimateIn(Camera toState)
	{
		// Events are broadcast for every camera, so only the one matching ActiveCamera is acted
		// on.
		if(toState != ActiveCamera) return;
		if(!_myGameObject.active) return;
		
		RunMethodMaster.Instance.RunFunctionAfterDelay(EnterDelay,DoAnimationIn, true);
	}

	/// <summary>
	/// Does the animation in.
	/// </summary>
	void DoAnimationIn()
	{
		BaseClasses.ChangeEmittingState(_idleEmitters, true);
		// When set, only the particles restart and the object stays where anchoring placed it
		// instead of moving to EnterAnimate's target.
		if(LeaveOriginalEnterPosition) return; 
		EnterAnimate.RunAnimation(_myGameObject);
	}
	
	/// <summary>
	/// Animates out.
	/// </summary>
	/// <param name='toState'>
	/// To state.
	/// </param>
	public void AnimateOut(Camera toState)
	{
		if(toState != ActiveCamera) return;
		if(!_myGameObject.active) return;
		// Particles stop at once, before the delay, while the move out waits for LeaveDelay.
		BaseClasses.ChangeEmittingState(_idleEmitters, false);
		
		RunMethodMaster.Instance.RunFunctionAfterDelay(LeaveDelay, DoAnimateOut, true);
	}

	/// <summary>
	/// Does the animate out.
	/// </summary>
	void DoAnimateOut()
	{
		LeaveAnimate.RunAnimation(_myGameObject);
	}
	
	#region Anchor Maths
	Vector3 OrthographicHeight(AnchorPointTopBottom anchor)
	{
		switch (anchor)
		{
		case AnchorPointTopBottom.Bottom:
			// Orthographic size is half the view height, so this is the bottom edge relative to
			// the camera centre.
			return (-Vector3.up * ActiveCamera.orthographicSize);
		case AnchorPointTopBottom.Top:
			return (Vector3.up * ActiveCamera.orthographicSize);
		default:
			return Vector3.zero;
		}
	}
	
	Vector3 OrthographicWidth(AnchorPointLeftRight anchor)
	{
		switch (anchor)
		{
		case AnchorPointLeftRight.Right:
			// Half width equals orthographic size times aspect; for size 5 and aspect 1.5 this is
			// 7.5 units to the right.
			return (-Vector3.left * ActiveCamera.orthographicSize * ActiveCamera.aspect);
		case AnchorPointLeftRight.Left:
			return (Vector3.left * ActiveCamera.orthographicSize * ActiveCamera.aspect);
		default:
			return Vector3.zero;
		}
	}
	
	Vector3 SetPosition()
	{
		// Middle and Center give zero, so those anchors leave only AtOffSet, for example (0,0,5)
		// by default.
		return _calculateHeight(AnchorTopToBottom) + _calculateWidth(AnchorLeftToRight) + AtOffSet;
	}

	/// <summary>
	/// Does the test anchor offset.
	/// </summary>
	void DoTestAnchorOffset()
	{
		Vector3 origPos = _transform.position;
		Vector3 origPosLocal = _transform.localPosition;

		// ActiveCamera takes priority; SecondaryCamera is only read when ActiveCamera is null, and
		// anchoring stops for any perspective camera.
		if (ActiveCamera != null)
		{
			// Parenting happens before the orthographic check, so a perspective ActiveCamera still
			// adopts this object but leaves it unanchored.
			_transform.parent = ActiveCamera.transform;
			if (!ActiveCamera.isOrthoGraphic)
				return;
		}
		else if (SecondaryCamera != null)
		{
			if (!SecondaryCamera.isOrthoGraphic)
				return;
			// From here ActiveCamera is never null, because every null path above has already
			// returned.
			ActiveCamera = SecondaryCamera;
		}
		else
			return;

		_calculateWidth = OrthographicWidth;
		_calculateHeight = OrthographicHeight;
		Transform trans = _transform;
		// The anchor vector is applied in camera-local space, so it follows the camera's position
		// and rotation.
		trans.localPosition = SetPosition();
		origPosition = _transform.position + EnterAnimate.MyMovement.ToPoint;
		Vector3 screenPos;
		if (ActiveCamera != null)
			screenPos = ActiveCamera.WorldToScreenPoint(trans.position);
		else
			screenPos = SecondaryCamera.WorldToScreenPoint(trans.position);
		Vector3 oldPos = Vector3.zero;
		if (ActiveCamera != null)
			oldPos = ActiveCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, ActiveCamera.nearClipPlane)) - origPosition;
		else
			oldPos = SecondaryCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, SecondaryCamera.nearClipPlane)) - origPosition;
		// LeaveOriginalEnterPosition is cleared after five seconds, so entries after that run
		// EnterAnimate again.
		if (LeaveOriginalEnterPosition)
			Invoke("LOLHACK", 5f);

		// ToPoint already holds a world position from Awake, so the transform position is added a
		// second time here.
		EnterAnimate.MyMovement.ToPoint = _transform.position + EnterAnimate.MyMovement.ToPoint + oldPos;
		LeaveAnimate.MyMovement.ToPoint = _transform.position + LeaveAnimate.MyMovement.ToPoint + oldPos;
	}

	public void LOLHACK()
	{
		LeaveOriginalEnterPosition = false;
	}
#endregion
}
