/*
 * Drives the EasyTouch joystick from MailBox game events and relays its movement back to MailBox.
 * Start hides it, while the start button, unpausing and most tutorial exits show it again;
 * pausing, the player's race end and either tutorial entry hide it. OnEnable subscribes to the
 * joystick's static move events and to MailBox, and OnDisable and OnDestroy remove those same
 * handlers.
 */
using UnityEngine;

/// <summary>
/// Shows and hides the EasyTouch joystick to match play state, and forwards its axis to MailBox.
/// </summary>
public class EasyTouchJoystickController : MonoBehaviour {

    private EasyJoystick parentJoystick;

	void Start () {
        DisableMe();
	}

    void OnEnable()
    {
        // Assigned here because Unity runs OnEnable before Start, so DisableMe in Start already
        // has the joystick.
        parentJoystick = gameObject.GetComponent<EasyJoystick>();
        MailBox.Instance.StartButtonPressed += EnableMe;
        EasyJoystick.On_JoystickMove += OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd += JoystickMoveEnd;
        MailBox.Instance.PausedGame += IsPaused;
        MailBox.Instance.RacerEndGame += RaceEnd;
        // Listens to both tutorial-enter events, so either one hides the joystick.
        MailBox.Instance.NewTutuorialEntered += TutorialEnter;
        MailBox.Instance.NewTutorialAnnounced += TutorialEnter;
        MailBox.Instance.NewTutorialExited += TutorialExit;
    }

    public void TutorialEnter(int tutorial) {
        DisableMe();
    }

    public void TutorialExit(int tutorial) {
        // Leaving tutorial 0 keeps the joystick hidden. Any other tutorial id shows it again.
        if (tutorial != 0) {
            EnableMe();
        }
    }

    void RaceEnd(Collider who)
    {
        // Only the player's own finish hides the joystick. Other racers finishing leave it as it
        // is.
        if(who.name == PlayerControls.PlayerName)
        {
            DisableMe();
        }
    }

    void IsPaused(bool paused)
    {
        if (paused)
        {
            DisableMe();
        }
        else
        {
            EnableMe();
        }
    }

    void OnDisable()
    {
        MailBox.Instance.StartButtonPressed -= EnableMe;
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= JoystickMoveEnd;
        MailBox.Instance.PausedGame -= IsPaused;
        MailBox.Instance.RacerEndGame -= RaceEnd;
        MailBox.Instance.NewTutuorialEntered -= TutorialEnter;
        MailBox.Instance.NewTutorialAnnounced -= TutorialEnter;
        MailBox.Instance.NewTutorialExited -= TutorialExit;
    }

    /// <summary>
    /// Removing a handler that is not subscribed does nothing, so repeating OnDisable's removals
    /// here does no harm.
    /// </summary>
    void OnDestroy()
    {
        MailBox.Instance.StartButtonPressed -= EnableMe;
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= JoystickMoveEnd;
        MailBox.Instance.PausedGame -= IsPaused;
        MailBox.Instance.RacerEndGame -= RaceEnd;
        MailBox.Instance.NewTutuorialEntered -= TutorialEnter;
        MailBox.Instance.NewTutorialAnnounced -= TutorialEnter;
        MailBox.Instance.NewTutorialExited -= TutorialExit;
    }
    public void EnableMe()
    {
        parentJoystick.enabled = true;
        parentJoystick.visible = true;
        
    }

    /// <summary>
    /// Only hides the joystick. It leaves it enabled, and EnableMe sets both fields.
    /// </summary>
    public void DisableMe()
    {
        
        parentJoystick.visible = false;
    }

    public void OnJoystickMove(MovingJoystick move)
    {
        // The Horizontal input axis is added to the touch axis with no clamp. For example, a touch
        // x of 0.5 plus a full axis of 1 sends 1.5.
        move.joystickAxis.x += Input.GetAxis("Horizontal");
        MailBox.Instance.InvokeJoyStickHorizontal(move.joystickAxis);
    }

    void JoystickMoveEnd(MovingJoystick move)
    {
        MailBox.Instance.InvokeJoyStickReleased(move.joystickAxis);
    }
}
