using UnityEngine;

/// <summary>
/// Joystick Controller:
/// Sends signals to On Joy Button Pressed and Joy Button Held
/// </summary>
public class JoyStickController : MonoBehaviour
{
    // Core Variables Center Anchor
    private Transform _transform;
    private Vector3 _defaultPoint;
    private float _relativeLocation;

    /// <summary>
    /// Largest sideways offset of the knob, in world units.
    /// </summary>
    public float BoundaryScale = 0.2f;

    // The Active Camera (Used to convert screen to point)
    public Camera ActiveCamera;
    public float InputAxisPosition;

    private Vector2 _screenPosition;

    // Enabled States
    private bool _previousState;
    private bool _currentState;

    // Attached Collider
    private Collider _collider;
    private GameObject _gameObject;

    void Start()
    {
        // get reference
        _gameObject = gameObject;

        // subscribe to events
        MailBox.Instance.EnteredConfiguration += DisableMe;
        MailBox.Instance.ExitedConfiguration += EnableMe;



        // send signal events
        MailBox.Instance.ButtonReleased += JoyStickRelease;
        MailBox.Instance.ButtonHeld += JoyStickHeld;


        // Leaving configuration re-reads the parent position, so a stick moved during
        // configuration gets a new rest point.
        MailBox.Instance.ExitedConfiguration += AssignNewDefaultPosition;
        
        // Assign
        _transform = transform;
        // Needs a parent transform; with none this throws.
        AssignNewDefaultPosition();

        // Target the collider
        _collider = GetComponent<Collider>();
    }

    private void AssignNewDefaultPosition()
    {
        // match default position to parent
        _defaultPoint = transform.parent.position;
    }

    private void EnableMe()
    {
        // Enable Input Here
        enabled = true;
    }

    private void DisableMe()
    {
        // Disable Input Here
        enabled = false;
    }

    // when joy stick has been held
    public void JoyStickHeld(int objectA, Collider whohit, Vector2 atscreen)
    {
        // is not enabled?
        if (!enabled)
        {
            return;
        }

        // did I get hit?
        if (whohit != _collider)
        {
            return;
        }

        // Get My Screen Position
        _screenPosition = atscreen;

        // Get the Controller Direction
        var screenToPoint = ActiveCamera.ScreenToWorldPoint(_screenPosition).x- _defaultPoint.x;

        // Was A button Pressed
        screenToPoint += Input.GetAxis("Horizontal");

        // Clip the screens size to string distance
        _relativeLocation = Mathf.Clamp(screenToPoint, -BoundaryScale, BoundaryScale);

        // Set the New Position
        _transform.position = (_defaultPoint + Vector3.right*_relativeLocation);

        // Set New Input Axis
        InputAxisPosition = (_relativeLocation == 0) ? 0.0f : 1.0f/(BoundaryScale/_relativeLocation);

        // pass joysick position
        MailBox.Instance.InvokeJoyStickHorizontal(new Vector2(InputAxisPosition, 0.0f));
    }

    // Release Joy Stick
    public void JoyStickRelease(int objectA, Collider whohit, Vector2 objectC)
    {
        // is not enabled?
        if (!enabled)
        {
            return;
        }

        // did I get hit?
        if (whohit != _collider)
        {
            return;
        }

        // send back joy stick to the center
        _transform.position = _defaultPoint;

        // pass joystick position
        MailBox.Instance.InvokeJoyStickReleased(new Vector2(InputAxisPosition, 0));

        // the stick is back at the center, so a later tap, released with no hold, sends no tilt
        InputAxisPosition = 0.0f;
    }
}
