/*
 * Lets the player drag an on-screen control to a new place while configuration mode is active, and
 * stores its position and scale in PlayerPrefs. The values are four floats (x, y, z, scale). They
 * are read lazily under one of three keys chosen by ButtonAction, and fall back to the default
 * array for the current aspect ratio. Awake applies the stored values to the transform. MailBox
 * events enable the component on entering configuration, save and disable it on exit, and reload
 * defaults on reset. While enabled, a press on UseCollider registers a finger, holds by that
 * finger move the control, and a release forgets it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigurableControls : MonoBehaviour
{
    private delegate void ResetCoordinates();

    /// <summary>
    /// PlayerPrefs keys: JumpButton and SuperButton each have their own key, and every other
    /// ButtonAction shares the joystick key.
    /// </summary>
    private const string JoyStickPosition = "joy_position";
    private const string JumpPosition = "jump_position";
    private const string SuperPosition = "super_position";
    public InGameButton.ButtonActionsType ButtonAction;
    public Camera ActiveCamera;

    public Collider MovementWithinTrigger;
    public Collider UseCollider;

    private Transform _transform;
    private FingerDragValues _fingers = new FingerDragValues();
    private IdleMenuState _idle;

    /// <summary>
    /// Before use, PositionDefault is overwritten with one of the per-ratio arrays below. Each
    /// array needs at least four entries, because PositionCoordinate reads indices 0 to 2 and
    /// ScaleCoordinate reads index 3.
    /// </summary>
    public float[] PositionDefault; // Default Coordinates for this control.
    public float[] PositionDefault_16to9; // Default Coordinates for this control.
    public float[] PositionDefault_16to10; // Default Coordinates for this control.
    public float[] PositionDefault_3to2; // Default Coordinates for this control.
    public float[] PositionDefault_4to3; // Default Coordinates for this control.
    public float[] PositionDefault_5to4; // Default Coordinates for this control.

    /// <summary>
    /// Used both to clamp the stored scale when reading it and to clamp a new scale before applying
    /// it.
    /// </summary>
    public float MinimumScale = 0.7f;
    public float MaximumScale = 2;

    /// <summary>
    /// Cache of the coordinates loaded from, or last written to, PlayerPrefs; null means nothing
    /// has been loaded yet.
    /// </summary>
    private float[] _acceptedCoordinates;

    /// <summary>
    /// Reset handler for ResetCoordinatesCalled. It picks the default array for the current aspect
    /// ratio and writes it through the HardDriveCoordinates setter, which persists it and refreshes
    /// the cache. It then reruns Awake so the transform jumps to the default position and scale. If
    /// no case matches, PositionDefault keeps its previous array.
    /// </summary>
    private void ObtainPositionFromHardDrive()
    {
        switch (SpeedBlazersSettings.aspectRatioMode)
        {
            case AspectRatioMode._16to9:
                PositionDefault = PositionDefault_16to9;
                break;
            case AspectRatioMode._16to10:
                PositionDefault = PositionDefault_16to10;
                break;
            case AspectRatioMode._3to2:
                PositionDefault = PositionDefault_3to2;
                break;
            case AspectRatioMode._4to3:
                PositionDefault = PositionDefault_4to3;
                break;
            case AspectRatioMode._5to4:
                PositionDefault = PositionDefault_5to4;
                break;
        }
        HardDriveCoordinates = PositionDefault;
        Awake();
    }
    
    /// <summary>
    /// The getter loads from PlayerPrefs only while the cache is null. Example: a JumpButton with
    /// no saved "jump_position" in _16to9 mode returns PositionDefault_16to9. The setter writes to
    /// the key for this ButtonAction and replaces the cache.
    /// </summary>
    private float[] HardDriveCoordinates {
        get {
            // Only the first read touches PlayerPrefs. Later aspect-ratio changes are not seen
            // until the setter runs.
            if (_acceptedCoordinates == null) {
                switch (SpeedBlazersSettings.aspectRatioMode) {
                    case AspectRatioMode._16to9:
                        PositionDefault = PositionDefault_16to9;
                        break;
                    case AspectRatioMode._16to10:
                        PositionDefault = PositionDefault_16to10;
                        break;
                    case AspectRatioMode._3to2:
                        PositionDefault = PositionDefault_3to2;
                        break;
                    case AspectRatioMode._4to3:
                        PositionDefault = PositionDefault_4to3;
                        break;
                    case AspectRatioMode._5to4:
                        PositionDefault = PositionDefault_5to4;
                        break;
                }
                switch (ButtonAction) {
                    case InGameButton.ButtonActionsType.JumpButton:
                        _acceptedCoordinates = PlayerPrefsX.GetFloatArray(JumpPosition, PositionDefault);
                        break;
                    case InGameButton.ButtonActionsType.SuperButton:
                        _acceptedCoordinates = PlayerPrefsX.GetFloatArray(SuperPosition, PositionDefault);
                        break;
                    default:
                        _acceptedCoordinates = PlayerPrefsX.GetFloatArray(JoyStickPosition, PositionDefault);
                        break;
                }
            }
            return _acceptedCoordinates;
        }
        set {
            switch (ButtonAction) {
                case InGameButton.ButtonActionsType.JumpButton:
                    PlayerPrefsX.SetFloatArray(JumpPosition, value);
                    break;
                case InGameButton.ButtonActionsType.SuperButton:
                    PlayerPrefsX.SetFloatArray(SuperPosition, value);
                    break;
                default:
                    PlayerPrefsX.SetFloatArray(JoyStickPosition, value);
                    break;
            }
            _acceptedCoordinates = value;
        }
    }

    /// <summary>
    /// The setter ignores any point outside MovementWithinTrigger's bounds, so a drag past the
    /// allowed area leaves the control at its last accepted spot.
    /// </summary>
    private Vector3 PositionCoordinate {
        get {
            return new Vector3(HardDriveCoordinates[0], HardDriveCoordinates[1], HardDriveCoordinates[2]);
        }
        set {
            if (!MovementWithinTrigger.bounds.Contains(value)) {
                return;
            }
            _transform.position = value;
        }
    }

    /// <summary>
    /// The getter clamps the stored scale; for example, a stored 3 with MaximumScale 2 reads as 2.
    /// The setter applies the clamped value uniformly on all three axes.
    /// </summary>
    public float ScaleCoordinate {
        get {
            return Mathf.Clamp(HardDriveCoordinates[3], MinimumScale, MaximumScale);
        }
        set {
            _transform.localScale = Mathf.Clamp(value, MinimumScale, MaximumScale) * Vector3.one;
        }
    }

    /// <summary>
    /// Tracks the fingers that started on a control, keyed by finger id, each with its latest
    /// screen position.
    /// </summary>
    public class FingerDragValues
    {
        public Dictionary<int, Vector2> DraggedByFingers = new Dictionary<int, Vector2>();
        public Vector2 PreviousPointDistanceChange;
        /// <summary>
        /// Overwrites the position if the finger is already tracked, so a repeated press never
        /// throws on a duplicate key.
        /// </summary>
        public void AddFinger(int finger, Vector2 position)
        {
            if (DraggedByFingers.ContainsKey(finger))
            {
                DraggedByFingers[finger] = position;
            }
            else
            {
                DraggedByFingers.Add(finger, position);
            }
        }
        public void RemoveFinger(int finger)
        {
            DraggedByFingers.Remove(finger);
        }
    }

    /// <summary>
    /// Handler for ExitedConfiguration. Clearing the fingers means a finger still down is not
    /// resumed next time. Setting enabled to false triggers OnDisable, which takes off the input
    /// handlers.
    /// </summary>
    private void DisableAndSavePreferences()
    {
        _fingers.DraggedByFingers = new Dictionary<int, Vector2>();
        enabled = false;
        // Nothing is saved while no coordinates have been loaded.
        if (_acceptedCoordinates == null) {
            return;
        }
        // Scale is saved from localScale.z; since scale is always applied uniformly, any axis
        // gives the same value.
        HardDriveCoordinates = new float[] { _transform.position.x, _transform.position.y, _transform.position.z, _transform.localScale.z };
        Debug.Log("disabled?");
        // Keeps the idle-state entry animation scaling to the newly saved size.
        _idle.EnterAnimate.MyScaling.ToPoint = HardDriveCoordinates[3] * Vector3.one;
    }

    /// <summary>
    /// Also called from ObtainPositionFromHardDrive. Reading PositionCoordinate here triggers the
    /// first PlayerPrefs load. Requires an IdleMenuState component on the same object.
    /// </summary>
    private void Awake()
    {
        _transform = transform;
        // Assigns the transform directly rather than through the PositionCoordinate setter, so a
        // stored position is applied without the MovementWithinTrigger bounds check.
        _transform.position = PositionCoordinate;
        _transform.localScale = ScaleCoordinate * Vector3.one;
        _idle = GetComponent<IdleMenuState>();
        _idle.EnterAnimate.MyScaling.ToPoint = _transform.localScale;
    }

    private void Start()
    {
        // Disabling at the end of Start means OnEnable has already subscribed to input once, and
        // OnDisable takes those handlers off again until configuration enables this.
        MailBox.Instance.ResetCoordinatesCalled += ObtainPositionFromHardDrive;
        MailBox.Instance.EnteredConfiguration += EnableMe;
        MailBox.Instance.ExitedConfiguration += DisableAndSavePreferences;
        MailBox.Instance.ButtonPressed += GotPressed;
        enabled = false;
    }

    /// <summary>
    /// Mirrors OnEnable, so input handlers are attached only while the component is enabled.
    /// </summary>
    private void OnDisable()
    {
        InputEvents.Instance.FingerRelease -= GotReleased;
        InputEvents.Instance.FingerHold -= ConfigureControl;
    }

    private void OnEnable()
    {
        InputEvents.Instance.FingerRelease += GotReleased;
        InputEvents.Instance.FingerHold += ConfigureControl;
    }

    private void EnableMe()
    {
        enabled = true;
    }

    /// <summary>
    /// Only fingers registered by GotPressed move the control. The screen point is converted at
    /// depth 0, then z is forced to the control's current z so it moves only within its own plane.
    /// The PositionCoordinate setter then applies the bounds check.
    /// </summary>
    private void ConfigureControl(int finger, Vector2 position)
    {

        if (!enabled)
        {
            return;
        }

        if (!_fingers.DraggedByFingers.ContainsKey(finger))
        {
            return;
        }
        _fingers.DraggedByFingers[finger] = position;
        Vector3 newFingerPosition = ActiveCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
        newFingerPosition.z = _transform.position.z;
        PositionCoordinate = newFingerPosition;
    }

    /// <summary>
    /// The ActiveCamera check keeps fingers from being tracked when ConfigureControl would have no
    /// camera to convert them with.
    /// </summary>
    private void GotPressed(int finger, Collider whoHit, Vector2 position)
    {
        if (!enabled)
        {
            return;
        }
        if (ActiveCamera == null) {
            return;
        }
        if (UseCollider != whoHit)
        {
            return;
        }
        _fingers.AddFinger(finger, position);
    }

    /// <summary>
    /// Removing a finger that was never tracked does nothing.
    /// </summary>
    private void GotReleased(int finger, Vector2 otherValue)
    {
        _fingers.RemoveFinger(finger);
    }
}
