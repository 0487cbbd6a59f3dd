/*
 * Shows a menu element while the local player's super is charged or running, and hides it
 * otherwise. It is driven by MailBox events that carry a player name; all of them except the pause
 * event are filtered to PlayerControls.PlayerName. Three flags hold the state: _superFull when the
 * bar fills, _superDone once the super is active, and _activeHit once it has been activated.
 * StopSuper clears all three. Pausing hides the element, and unpausing shows it again only for a
 * super that is full or running and not yet activated.
 */
using UnityEngine;

[RequireComponent(typeof(IdleMenuState))]
public class AnimateObjectOnSuper : MonoBehaviour
{
    private IdleMenuState _idle;
    private bool _superFull;
    private bool _superDone;
    private bool _activeHit;
    // Use this for initialization
    void Start()
    {
        _idle = GetComponent<IdleMenuState>();
        // The element starts hidden until the first matching bar-full or super-active event.
        _idle.AnimateOut(_idle.ActiveCamera);
        MailBox.Instance.AnnouncePowerBarFull += BarFull;
        MailBox.Instance.AnnounceSuperActive += SuperActive;
        MailBox.Instance.SuperHasBeenActivated += ActiveHit;
        MailBox.Instance.TrickCrashed += RemovePower;
        MailBox.Instance.AnnounceSuperInactive += StopSuper;
        MailBox.Instance.PausedGame += PauseGame;
    }

    private void BarFull(string player)
    {
        if (player != PlayerControls.PlayerName) return;
        // After activation, a refilled bar does not bring the element back until StopSuper clears
        // _activeHit.
        if(_activeHit) return;
        _superFull = true;
        _idle.AnimateIn(_idle.ActiveCamera);
    }

    private void SuperActive(string player)
    {
        if (player != PlayerControls.PlayerName) return;
        _superDone = true;
        _superFull = false;
        _idle.AnimateIn(_idle.ActiveCamera);
    }

    private void ActiveHit(string player)
    {
        if (player != PlayerControls.PlayerName) return;
        _idle.AnimateOut(_idle.ActiveCamera);
        _activeHit = true;
    }
    private void RemovePower(string player)
    {
        if (player != PlayerControls.PlayerName) return;
        // A crash hides the element only while the bar is merely full; once the super is running,
        // _superDone keeps it shown.
        if (_superDone) return;
        _superFull = false;
        _idle.AnimateOut(_idle.ActiveCamera);
    }

    private void StopSuper(string player)
    {
        if (player != PlayerControls.PlayerName) return;
        _superDone = false;
        _activeHit = false;
        _superFull = false;
        _idle.AnimateOut(_idle.ActiveCamera);
    }

    private void PauseGame(bool paused)
    {
        if (paused)
        {
            // Pausing only hides the element; the flags are kept so that unpausing can restore it.
            _idle.AnimateOut(_idle.ActiveCamera);
        }
        else
        {
            if (_superDone || _superFull)
            {
                // For example, with _superFull set and _activeHit clear, unpausing shows the
                // element again; once _activeHit is set, it stays hidden after the pause.
                if (!_activeHit)
                {
                    // LOLHACK runs before AnimateIn, and LeaveOriginalEnterPosition is set only
                    // after it, in that order.
                    _idle.LOLHACK();
                    _idle.AnimateIn(_idle.ActiveCamera);
                    _idle.LeaveOriginalEnterPosition = true;
                }
            }
        }
    }
}
