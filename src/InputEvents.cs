using UnityEngine;

/// <summary>
/// Summary:
///     Input Events:
///     Handles all touch inputs regardless of device.
///     Sends a callback of finger index and position of finger
/// </summary>
public class InputEvents : MonoBehaviour
{
    //**********************************
    // Const Variables
    //**********************************
    public const float GesturePercentage = 0.07f;

    // Private Static Instance
    private static InputEvents _instance;

    /// <summary>
    /// Holds one finger's last seen position and the movement summed since the last gesture fired
    /// or the finger went down.
    /// </summary>
    [System.Serializable]
    public class Vector2Additive
    {
        public Vector2 CurrentPosition = Vector2.zero;
        public Vector2 AdditiveDirection = Vector2.zero;
    }

    //the actual screen instance
    public static InputEvents Instance
    {
        // Lazy lookup: an existing component in the scene wins, then an object named "--DELETE--"
        // gets one added, and only then a new object is created.
        get
        {
            // if there is no object, create it
            if (_instance == null)
            {
                // FindObjectOfType is slow, so it only runs while the cached instance is null or
                // its object has been destroyed.
                _instance = (InputEvents)FindObjectOfType(typeof(InputEvents));

                // Object is Null
                if (_instance == null)
                {
                    // try and find it in the stage
                    var ifNull = GameObject.Find("--DELETE--");

                    // try and create it
                    if (ifNull != null)
                    {
                        _instance = ifNull.AddComponent<InputEvents>();
                    }
                    else
                    {
                        // otherwise create it yourself
                        var go = new GameObject
                        {
                            name = "--DELETE--"
                        };
                        _instance = go.AddComponent<InputEvents>();
                    }
                }
            }
            return _instance;
        }
    }

    //Screen 
    private Vector2 _normalMouse = new Vector2();

    //enable input events for level
    private bool _inputEnabled;

    /// <summary>
    /// Swipes only count on the right half of the screen; with a 1080 wide screen this is 540.
    /// </summary>
    private static float _halfScreenPoint;

    // Screen Percentage is meant for gestures repetivity fix
    public static float DoGestureAfterScreenPercentage;

    //Touch Elements
    private static Vector2Additive[] _touchElements = new Vector2Additive[12];

    //****************************************
    // Updates The Instance so it updates when
    // it starts
    //****************************************
    void Start()
    {
        // Compute Percentage Values
        DoGestureAfterScreenPercentage = Screen.height*GesturePercentage;
        // Both values depend on screen size, so they are recomputed here and again after each
        // level load. A 1920 high screen gives a swipe threshold of 1920 * 0.07 = 134.4 pixels.
        _halfScreenPoint = (Screen.width/2.0f);

        // Add Me
        MailBox.Instance.LoadingBegun += DisableInput;
        // These handlers are added again in OnLevelWasLoaded and never removed, so several loads
        // can stack duplicate subscriptions on MailBox.
        MailBox.Instance.LoadingEnded += EnableInput;

        // Enable Input
        EnableInput();
    }

    //****************************************
    // Updates a singular instance
    //****************************************
    void OnLevelWasLoaded()
    {
        // Compute Percentage Values
        DoGestureAfterScreenPercentage = Screen.height*GesturePercentage;
        _halfScreenPoint = (Screen.width/2.0f);

        // Add Me        
        MailBox.Instance.LoadingBegun += DisableInput;
        // Each load adds another pair of handlers, so one loading event can then call EnableInput
        // several times.
        MailBox.Instance.LoadingEnded += EnableInput;
    }

    //******************************
    // Turns Input Back On
    //******************************
    private void EnableInput()
    {
        // Turn Input On
        _inputEnabled = true;

        // Reset Touch Elements
        EmptyElements();

        // Default Assignment
        FingerPress += SetInitialPosition;
        // Every EnableInput call adds these handlers again with no matching removal first.
        // Repeated calls make each press and hold run more than once, and the extra runs add to
        // the swipe sum again.
        FingerHold += AddToFingerHeld;
    }

    //******************************
    // Turns input off
    //******************************
    private void DisableInput()
    {
        // Turn off
        _inputEnabled = false;

        // Default Assignment
        FingerPress -= SetInitialPosition;
        FingerHold -= AddToFingerHeld;
    }

    //****************************************
    // Assigns Array 
    //****************************************
    private static void EmptyElements()
    {
        // Always 12 slots, one per finger id. A finger id of 12 or more would index past the end
        // in the handlers.
        _touchElements = new Vector2Additive[12];

        // Fill
        for (int i = 0; i < _touchElements.Length; ++i)
        {
            _touchElements[i] = new Vector2Additive();
        }
    }

    // function delegate
    public delegate void InputFunctions<in T, in TS>(T value, TS otherValue);

    // down touch event
    public event InputFunctions<int, Vector2> FingerPress = (a, b) => { };

    // moving touch event
    public event InputFunctions<int, Vector2> FingerHold = (a, b) => { };

    // up touch event
    public event InputFunctions<int, Vector2> FingerRelease = (a, b) => { };

    //screen gesture event
    public event InputFunctions<int, Vector2> OnScreenGesture = (a, b) => { };

    #region Internal Deligatings

    //****************************************
    // Attach Press, Hold, And Release Events
    //****************************************
    private void Update()
    {
        // While input is off no events fire at all, including releases, so a finger lifted during
        // loading is never reported.
        if (!_inputEnabled)
        {
            return;
        }

        // Touch Screens
        for (var i = 0; i < Input.touches.Length; ++i)
        {
            //Get The Phase Of The Touch
            switch (Input.touches[i].phase)
            {
                    //finger is placed on screen
                case TouchPhase.Began:
                {
                    FingerPress(Input.touches[i].fingerId, Input.touches[i].position);
                    break;
                }
                case TouchPhase.Moved:
                // Stationary counts as held, so a resting finger keeps reporting its position
                // every frame.
                case TouchPhase.Stationary:
                {
                    FingerHold(Input.touches[i].fingerId, Input.touches[i].position);
                    break;
                }
                // Ended and Canceled both end up here as a release.
                default:
                {
                    FingerRelease(Input.touches[i].fingerId, Input.touches[i].position);
                    break;
                }
            }
        }
    }

    //******************************
    // Clear Additive Direction
    //******************************
    private static void SetInitialPosition(int i, Vector2 position)
    {
        // A new press clears the summed movement so an earlier swipe cannot carry over.
        _touchElements[i].AdditiveDirection = Vector3.zero;
        _touchElements[i].CurrentPosition = position;
    }

    //******************************
    // Finger is held
    //******************************
    private void AddToFingerHeld(int i, Vector2 position)
    {
        // Disable on the left
        if (position.x < _halfScreenPoint)
        {
            // Left-half touches are ignored here, which leaves that side for the on-screen sticks.
            return;
        }

        // Calculte Additive Directions (X,Y)
        _touchElements[i].AdditiveDirection += (position - _touchElements[i].CurrentPosition);

        // Save Latest Position for Comparision
        _touchElements[i].CurrentPosition = position;

        //********************
        // millimeter fix
        //********************
        if (Mathf.Abs(_touchElements[i].AdditiveDirection.x) < DoGestureAfterScreenPercentage && 
            Mathf.Abs(_touchElements[i].AdditiveDirection.y) < DoGestureAfterScreenPercentage)
        {
            // Movement under the threshold on both axes is kept for later, so slow drags still add
            // up to a swipe.
            return;
        }

        // Left, Right [x+ and x-]
        if (_touchElements[i].AdditiveDirection.x > DoGestureAfterScreenPercentage)
        {
            // reset
            _touchElements[i].AdditiveDirection = Vector2.zero;

            // on gesture complete
            OnScreenGesture(i, Vector2.right);
        }
        else if (_touchElements[i].AdditiveDirection.x < -DoGestureAfterScreenPercentage)
        {
            // Reset
            _touchElements[i].AdditiveDirection = Vector2.zero;

            // on gesture complete
            OnScreenGesture(i, -Vector2.right);
        }
           // Up, Down [y+ and y-]
        else if (_touchElements[i].AdditiveDirection.y > DoGestureAfterScreenPercentage)
        {
            // reset
            _touchElements[i].AdditiveDirection = Vector2.zero;

            // on gesture complete
            OnScreenGesture(i, Vector2.up);
        }
        else if (_touchElements[i].AdditiveDirection.y < -DoGestureAfterScreenPercentage)
        {
            // Reset
            _touchElements[i].AdditiveDirection = Vector2.zero;

            // on gesture complete
            OnScreenGesture(i, -Vector2.up); 
        }
            
    } 

    #endregion
}
