/*
 * Turns collider touches reported through MailBox into game actions. Movement buttons forward to a
 * JoyStickController, and jump and super raise MailBox events. A pressed button grows by
 * ScaleDifferenceOnPress and returns to its default scale on release. The component is disabled
 * while configuring and re-enabled on exit. At that point it re-reads its scale as the new
 * default, since configuration may have resized it.
 */
using UnityEngine;

public class InGameButton : MonoBehaviour {

    public enum ButtonActionsType
    {
        LeftMovement,
        RightMovement,
        JumpButton,
        SuperButton
    }
    private Collider _collider;
    public float ScaleDifferenceOnPress;
    public ButtonActionsType DoAction;
    public JoyStickController TargetController;

    /// <summary>
    /// The target controller's collider is handed to JoyStickHeld and JoyStickRelease in place of
    /// the touched one.
    /// </summary>
    private Collider _targetCollider;
    private Transform _transform;
    private Vector3 _defaultScale;


    // Use this for initialization
    void Awake()
    {
        _transform = transform;
        _defaultScale = _transform.localScale;
        _collider = GetComponent<Collider>();
    }
    void Start () {

        if (TargetController != null) {
            _targetCollider = TargetController.GetComponent<Collider>();
        }
        MailBox.Instance.EnteredConfiguration += DisableMe;
        MailBox.Instance.ExitedConfiguration += EnableMe;
        MailBox.Instance.ButtonPressed += MyButtonPressed;
        // Holds route to the same handler as presses, so each ButtonHeld event repeats the action.
        MailBox.Instance.ButtonHeld += MyButtonPressed;
        MailBox.Instance.ButtonReleased += MyButtonReleased;
    }

    private void EnableMe()
    {
        // Recaptures the default scale after configuration, which may have changed localScale.
        _defaultScale = _transform.localScale;
        enabled = true;
    }

    private void DisableMe()
    {
        enabled = false;
    }

    private void MyButtonReleased(int finger, Collider whoHit, Vector2 position)
    {
        if (!enabled)
        {
            return;
        }

        if (whoHit != _collider)
        {
            return;
        }

        _transform.localScale = _defaultScale;
        switch (DoAction)
        {
            case ButtonActionsType.JumpButton:
                
                MailBox.Instance.InvokeJumpButtonReleased();
                break;
            case ButtonActionsType.LeftMovement:
                
                TargetController.JoyStickRelease(finger, _targetCollider, Vector2.zero);
                break;
            case ButtonActionsType.RightMovement:

                TargetController.JoyStickRelease(finger, _targetCollider, Vector2.zero);
                break;
        }
    }

    private void MyButtonPressed(int finger, Collider whoHit, Vector2 position)
    {
        if (!enabled)
        {
            return;
        }
        if (whoHit != _collider)
        {
            return;
        }
        // Computed from _defaultScale rather than the current scale, so repeated held events do
        // not compound the growth.
        _transform.localScale = _defaultScale + (Vector3.one * ScaleDifferenceOnPress);
        switch (DoAction)
        {
            // Left and right differ only in the position passed to JoyStickHeld: zero versus
            // (1000, 0).
            case ButtonActionsType.LeftMovement:
                TargetController.JoyStickHeld(finger, _targetCollider, Vector2.zero);
                break;
            case ButtonActionsType.RightMovement:
                TargetController.JoyStickHeld(finger, _targetCollider, Vector2.right * 1000);
                break;
            case ButtonActionsType.JumpButton:
                MailBox.Instance.InvokeJumpButtonDown();
                break;
            case ButtonActionsType.SuperButton:
                MailBox.Instance.InvokeAnnounceSuperPressed(PlayerControls.PlayerName);
                break;
        }
    }

}
