/*
 * Resizes the ConfigurableControls it belongs to while configuration mode is active. The player
 * drags a finger that pressed this object's collider toward or away from the parent. Start scales
 * the growth speed by screen size and hooks MailBox events. Each hold by a tracked finger turns
 * the change in its distance from the parent's centre into a new ScaleCoordinate.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigurableScalingButton : MonoBehaviour {
    public ConfigurableControls ParentConfigurableControls;
    public Camera ActiveCamera;
    public float TransformGrowthSpeed = 0.05f;
    private Collider _collider;
    private ConfigurableControls.FingerDragValues _fingers = new ConfigurableControls.FingerDragValues();
    private Transform _transform;
    private Transform _parent;
    // Use this for initialization
    void Start () {
        _transform = transform;
        _parent = ParentConfigurableControls.transform;
        _collider = GetComponent<Collider>();
        // Normalizes the speed for screen size. When width plus height is 1792 the factor is 1. At
        // 1920x1080 the sum is 3000, giving a factor of about 0.597, so 0.05 becomes about 0.03.
        TransformGrowthSpeed = (1792F / (Screen.width + Screen.height)) * TransformGrowthSpeed;
        MailBox.Instance.EnteredConfiguration += EnableMe;
        MailBox.Instance.ExitedConfiguration += DisableMe;
        MailBox.Instance.ButtonPressed += GotPressed;
        // Disabled after subscribing, so OnEnable has already attached input handlers and
        // OnDisable takes them off until configuration enables this.
        enabled = false;
    }

    void OnEnable()
    {
        InputEvents.Instance.FingerRelease += GotReleased;
        InputEvents.Instance.FingerHold += ConfigureControl;
    }
    void OnDisable()
    {
        if (enabled) {
            return;
        }
        InputEvents.Instance.FingerRelease -= GotReleased;
        InputEvents.Instance.FingerHold -= ConfigureControl;
    }

    private void EnableMe()
    {
        enabled = true;
    }

    private void DisableMe()
    {
        // A fresh dictionary drops every tracked finger, so a finger held across exiting
        // configuration is not resumed later.
        _fingers.DraggedByFingers = new Dictionary<int, Vector2>();
        enabled = false;
    }

    private void GotPressed(int finger, Collider whoHit, Vector2 position)
    {
        if(!enabled)
        {
            return;
        }
        if (ActiveCamera == null) {
            return;
        }
        if (_collider == whoHit) {
            _fingers.AddFinger(finger, position);
        }
    }

    private void GotReleased(int finger, Vector2 otherValue)
    {
        _fingers.RemoveFinger(finger);
    }

    /// <summary>
    /// Both finger positions are converted to world space at this object's z. Their distances from
    /// the parent's position are compared, and the difference times TransformGrowthSpeed is added
    /// to the parent's current x scale; the setter then clamps the result. Example: moving from 1.0
    /// to 1.5 units away at speed 0.05 adds 0.025.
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
        // The previous position must be read before it is overwritten on the next line.
        Vector2 previousPosition = _fingers.DraggedByFingers[finger];
        _fingers.DraggedByFingers[finger] = position;
        Vector3 previousFingerPosition = ActiveCamera.ScreenToWorldPoint(previousPosition);
        previousFingerPosition.z = _transform.position.z;
        Vector3 newFingerPosition = ActiveCamera.ScreenToWorldPoint(_fingers.DraggedByFingers[finger]);
        newFingerPosition.z = _transform.position.z;

        float scaleChange = ((Vector3.Distance(newFingerPosition, _parent.position)) - (Vector3.Distance(previousFingerPosition, _parent.position))) * TransformGrowthSpeed;

        ParentConfigurableControls.ScaleCoordinate = scaleChange + _parent.localScale.x;
    }

}
