/*
 * Pins an object to an edge, corner or center of an orthographic camera view. Start reparents it
 * under ActiveCamera and binds the two delegates. Each Update with RunOnupdate set adds the
 * vertical anchor, the horizontal anchor and AtOffSet into a camera-local position, then records
 * that point's screen position.
 */
using UnityEngine;

public class AnchorToCamera : MonoBehaviour
{
	//Anchor Points
	public enum AnchorPointLeftRight {
	    Left, Center, Right
	};

	public enum AnchorPointTopBottom {
	    Top, Middle, Bottom
	};

	private delegate Vector3 OneInputDelegateReturnVector<in T>(T input);

	public Vector3 ScreenPosition;

	public AnchorPointLeftRight AnchorLeftToRight;
	public AnchorPointTopBottom AnchorTopToBottom;
	public bool RunOnupdate;

	public float FieldDifference;
	public Camera ActiveCamera;

	/// <summary>
	/// Added last in SetPosition; the default (0,0,5) sits five units along the camera's forward
	/// axis.
	/// </summary>
	public Vector3 AtOffSet = Vector3.forward*5;
	public GameObject AlternateParent;

	private Transform _myTransform;

	private OneInputDelegateReturnVector<AnchorPointLeftRight> _calculateWidth;
	private OneInputDelegateReturnVector<AnchorPointTopBottom> _calculateHeight;

	// Use this for initialization
	void Start()
	{
		_myTransform = transform;

		if (AlternateParent != null) {
			// Multiplies the local scale by the current parent's scale per axis, then by 10,
			// before the camera becomes the parent.
			Vector3 newScale = new Vector3 (_myTransform.localScale.x * _myTransform.parent.localScale.x, _myTransform.localScale.y * _myTransform.parent.localScale.y, _myTransform.localScale.z * _myTransform.parent.localScale.z);

			Debug.Log ("M:" + newScale + "S:" + _myTransform.localScale + "P:" + _myTransform.parent.localScale);

			_myTransform.localScale = newScale * 10;

			Debug.Log ("LS:" + _myTransform.localScale);

			_myTransform.parent = ActiveCamera.transform;
		} else {
			_myTransform.parent = ActiveCamera.transform;
		}//end if

		if (!ActiveCamera.isOrthoGraphic) return;

		_calculateWidth = OrthographicWidth;
		_calculateHeight = OrthographicHeight;
	}
	
	/// <summary>
	/// Top gives (0,size,0) and Bottom its negative, e.g. orthographicSize 5 gives (0,5,0); Middle
	/// stays at zero.
	/// </summary>
	private Vector3 OrthographicHeight(AnchorPointTopBottom anchor) {	    
	    switch (anchor)
	    {		
	        case AnchorPointTopBottom.Bottom:
                return -Vector3.up * ActiveCamera.orthographicSize;            
	        case AnchorPointTopBottom.Top:
	            return Vector3.up * ActiveCamera.orthographicSize;
            default:
                return Vector3.zero;
	    }
	}

	/// <summary>
	/// Half the view width is orthographicSize times aspect: size 5 at aspect 1.5 gives (7.5,0,0)
	/// for Right and its negative for Left.
	/// </summary>
	private Vector3 OrthographicWidth(AnchorPointLeftRight anchor) {	    
	    switch (anchor)
	    {		
	        case AnchorPointLeftRight.Right:
	            return -Vector3.left * ActiveCamera.orthographicSize * ActiveCamera.aspect;            
	        case AnchorPointLeftRight.Left:
	            return Vector3.left * ActiveCamera.orthographicSize * ActiveCamera.aspect;            
            default:
                return Vector3.zero;
	    }
	}

	void Update()
	{

		if (RunOnupdate)
		{
			_myTransform.localPosition = SetPosition();
			ScreenPosition = ActiveCamera.WorldToScreenPoint(_myTransform.position);
		}
	}

	private Vector3 SetPosition()
	{
		if (AlternateParent != null) {
			Debug.Log ("LS:" + _myTransform.localScale);
		}

		// Top-Right with those numbers and the default offset gives the local position (7.5,5,5).
		return _calculateHeight(AnchorTopToBottom) + _calculateWidth(AnchorLeftToRight) + AtOffSet;
    }
}
