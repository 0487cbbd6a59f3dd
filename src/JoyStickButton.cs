using UnityEngine;

/// <summary>
/// Joy Stick Button:
/// Sends button messages of where the button is located
/// </summary>
public class JoyStickButton : MonoBehaviour
{
    // Enums
    public enum JoyStickType
    {
        /// <summary>
        /// The enum is set in the inspector; this class's logic never reads it.
        /// </summary>
        Movement,       // Joy stick is on the left and used for moving
        Tricks          // Joy stick is on the right and used for tricks
    }

    public JoyStickType MyJoyStickType;

    private Transform _transform;
    private Vector3 _defaultPoint;

    private Vector2 _relativeLocation;
    /// <summary>
    /// Largest offset of the knob from its rest point in world units, per axis.
    /// </summary>
    public Vector2 BoundaryScale = new Vector2(0.2f, 0.2f);

    public Camera ActiveCamera;
    public Vector2 InputAxisPosition;

    private Vector2 _screenPosition;

    private bool _previousState;
    private bool _currentState;

    private Collider _collider;
    private GameObject _gameObject;

    void Awake()
    {
        _gameObject = gameObject;
        // Subscribe Events
        MailBox.Instance.ButtonPressed += JoyStickPressed;
        MailBox.Instance.ButtonReleased += JoyStickRelease;
        MailBox.Instance.ButtonHeld += JoyStickHeld;
    }

    // initialize Components
    void Start()
    {
        // Assign
        _transform = transform;
        // The rest point is captured once at Start; if the button is moved later, clamping still
        // uses the old point.
        _defaultPoint = _transform.position;

        // got get the collider
        _collider = GetComponent<Collider>();
    }

    // State of Held
    private void JoyStickHeld(int objectA, Collider whohit, Vector2 objectC)
    {
        // Did I Hit Myself?
        if (whohit != _collider)
        {
            return;
        }

        // Get The Screen Position
        Vector2 screenToPoint;

        // While Jump is held, the knob is pulled down from its rest point instead of following the
        // finger's press position.
        if (Input.GetAxis("Jump") > 0)
        {
            // While the jump axis is pressed the button distance is lowered
            _screenPosition = ActiveCamera.WorldToScreenPoint(_defaultPoint); // Static screen position
            screenToPoint = (Vector2)ActiveCamera.ScreenToWorldPoint(_screenPosition) + 
                new Vector2(0.0f, (Input.GetAxis("Jump") * -0.05f));
        }
        else
        {
            // Apply Changes
            screenToPoint = ActiveCamera.ScreenToWorldPoint(_screenPosition);
            // Keyboard or gamepad trick axes add straight to the world point, so a full axis of 1
            // goes past any BoundaryScale below 1 and is clamped.
            screenToPoint.x += Input.GetAxis("TrickHorizontal")*1.0f;
            screenToPoint.y += Input.GetAxis("TrickVertical")*1.0f;
        }

        // Clip the screens size to string distance
        _relativeLocation.x = Mathf.Clamp(screenToPoint.x - _defaultPoint.x, -BoundaryScale.x, BoundaryScale.x);
        _relativeLocation.y = Mathf.Clamp(screenToPoint.y - _defaultPoint.y, -BoundaryScale.y, BoundaryScale.y);

        // Noisy fix
        if (Mathf.Abs(_relativeLocation.y) > Mathf.Abs(_relativeLocation.x))
        {
            _relativeLocation.x = 0.0f;
        }
        else
        {
            _relativeLocation.y = 0.0f;
        }

        // set the new position
        _transform.position = (_defaultPoint + (Vector3) _relativeLocation);

        // Assign to Input Axis Position
        InputAxisPosition.x = (_relativeLocation.x == 0) ? 0.0f : 1.0f/(BoundaryScale.x/_relativeLocation.x);
        InputAxisPosition.y = (_relativeLocation.y == 0) ? 0.0f : 1.0f/(BoundaryScale.y/_relativeLocation.y);

        // Signal That Joy Button was Held
        MailBox.Instance.InvokeJoyButtonHeld(InputAxisPosition);
    }

    private void JoyStickRelease(int objectA, Collider whohit, Vector2 objectC)
    {
        // Every button receives every release, so only a release on this button's own collider
        // counts.
        if (whohit != _collider)
        {
            return;
        }

        // Signal That Joy Button was Released
        MailBox.Instance.InvokeJoyButtonReleased(InputAxisPosition);

        // set it back at default
        _transform.position = _defaultPoint;
    }

    // Event Triggered when JoyStick Is Pressed
    private void JoyStickPressed(int objectA, Collider whohit, Vector2 atScreen)
    {
        if (whohit != _collider)
        {
            return;
        }

        // Set to Joy Stick
        _screenPosition = atScreen;
        // The press sets the axis from its own point, so a release with no hold sends that axis.
        JoyStickHeld(objectA, whohit, atScreen);
    }

    // When Joy Stick Is Pressed Down
    void SetJoyStickDown(Object whohit, Vector2 atScreen)
    {
        // Its not me
        if (whohit != _collider)
        {
            return;
        }

        // Set to Joy Stick
        _screenPosition = atScreen;
        _currentState = true;
    }
}
