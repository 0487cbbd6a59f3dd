/*
 * Plays the sibling IdleMaterialState's in-animation when MailBox reports that configuration was
 * entered, and its out-animation on exit, passing that component's own ActiveCamera so its camera
 * check passes.
 */
using UnityEngine;

[RequireComponent(typeof(IdleMaterialState))]
public class AnimateMaterialOnConfigure : MonoBehaviour
{
    private IdleMaterialState _idle;
    private bool _in;

    // Use this for initialization
    void Start()
    {
        _idle = GetComponent<IdleMaterialState>();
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
        // An exit with no earlier enter is ignored, and _in is cleared so the next exit waits for
        // another enter.
        if (!_in) return;
        _idle.AnimateOut(_idle.ActiveCamera);
        _in = false;
    }

}
