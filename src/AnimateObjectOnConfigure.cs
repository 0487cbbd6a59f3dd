/*
 * Shows the sibling IdleMenuState while configuration is active and hides it otherwise, driven by
 * MailBox's configuration enter and exit events.
 */
using UnityEngine;

[RequireComponent(typeof(IdleMenuState))]
public class AnimateObjectOnConfigure : MonoBehaviour
{
    private IdleMenuState _idle;
    private bool _in;

    // Use this for initialization
    void Start()
    {
        _idle = GetComponent<IdleMenuState>();
        // The object is animated out at Start so that it begins hidden until the first
        // configuration entry.
        _idle.AnimateOut(_idle.ActiveCamera);
        MailBox.Instance.EnteredConfiguration += AnimateIn;
        MailBox.Instance.ExitedConfiguration += AnimateOut;
    }

    private void AnimateIn()
    {
        _in = true;
        _idle.AnimateIn(_idle.ActiveCamera);
    }

    private void AnimateOut()
    {
        // An exit with no earlier enter is ignored; after the first exit, _in must be set again by
        // another enter.
        if (!_in) return;
        _idle.AnimateOut(_idle.ActiveCamera);
        _in = false;
    }

}
