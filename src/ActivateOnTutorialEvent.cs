/*
 * Shows or hides the IdleMenuState on this object whenever the mailbox announces a tutorial step:
 * it animates in when the step equals ActiveTutorialState and animates out on any other step.
 */
using UnityEngine;

[RequireComponent(typeof(IdleMenuState))]
public class ActivateOnTutorialEvent : MonoBehaviour
{

    public int ActiveTutorialState = 0;
    IdleMenuState _myState;
	// Use this for initialization
	void Start ()
	{
	    this._myState = this.GetComponent<IdleMenuState>();
        MailBox.Instance.NewTutorialAnnounced += this.SetActiveState;
	}
    void SetActiveState(int newstate)
    {
        if (this.ActiveTutorialState == newstate)
        {
            this._myState.AnimateIn(this._myState.ActiveCamera);
        }
        else
        {
            this._myState.AnimateOut(this._myState.ActiveCamera);
        }
    }
	
}
