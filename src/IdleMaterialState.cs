/*
 * Adds a camera filter and delays to a MaterialAnimator's in- and out-animations. Requests come
 * either directly or through MailBox's ObjectAnimationIn and ObjectAnimationOut events.
 */
using UnityEngine;

public class IdleMaterialState : MaterialAnimator
{
    public Camera ActiveCamera;
    public float EnterDelay;
    public float LeaveDelay;
    void Start()
    {
        MailBox.Instance.ObjectAnimationIn += AnimateIn;
        MailBox.Instance.ObjectAnimationOut += AnimateOut;
    }

    public void AnimateIn(Camera toState)
    {
        // Any request naming a different camera is ignored, so one event can target only the
        // objects that are bound to that camera.
        if (toState != ActiveCamera) return;
        // The in-animation is not played at once but scheduled through RunMethodMaster to run
        // after EnterDelay.
        RunMethodMaster.Instance.RunFunctionAfterDelay(EnterDelay, AnimateIn, true);
    }

    public void AnimateOut(Camera toState)
    {
        if (toState != ActiveCamera) return;
        RunMethodMaster.Instance.RunFunctionAfterDelay(LeaveDelay, AnimateOut, true);
    }
}
