/*
 * Plays the sibling SpriteManagerFadeIn's in-animation when MailBox reports that configuration was
 * entered, and its out-animation when configuration is exited, always against that component's own
 * ActiveCamera.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteManagerFadeIn))]
public class AnimateManagerOnConfigure : MonoBehaviour
{
    private SpriteManagerFadeIn _idle;
    private bool _in;

	// Use this for initialization
	void Start () {
	    _idle = GetComponent<SpriteManagerFadeIn>();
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
        // _in lets an exit animate out only after an enter has been handled, so an exit event with
        // no earlier enter does nothing.
        if(!_in) return;
        _idle.AnimateOut(_idle.ActiveCamera);
        _in = false;
    }
	
}
