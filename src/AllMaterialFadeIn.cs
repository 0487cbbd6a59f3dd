/*
 * Plays a delayed fade on a set of material animators when a camera-change message names one of
 * this object's cameras. Start subscribes AnimateIn and AnimateOut to the MailBox camera events.
 * Each handler ignores cameras outside ActiveCameras and objects that are inactive. Otherwise it
 * starts a coroutine that waits out the enter or leave delay and then hands the matching
 * FadeAnimation to every MaterialAnimator in MaterialsToAnimate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllMaterialFadeIn : MonoBehaviour
{
    public List<Camera> ActiveCameras;
    public FadeAnimation EnterAnimate = new FadeAnimation();
    public FadeAnimation LeaveAnimate = new FadeAnimation();
    public MaterialAnimator[] MaterialsToAnimate;
    public float EnterDelay;
    public float LeaveDelay;

    private GameObject _gameObject;

    void Start()
    {
        _gameObject = this.gameObject;
        MailBox.Instance.ObjectAnimationIn += AnimateIn;
        MailBox.Instance.ObjectAnimationOut += AnimateOut;
    }

    public void AnimateIn(Camera toState)
    {
        if (!ActiveCameras.Contains(toState))
        {
            return;
        }
        if (!_gameObject.active)
        {
            return;
        }
        StartCoroutine(DelayThenRun(EnterAnimate, EnterDelay, true));
    }

    /// <summary>
    /// The wait uses Time.realtimeSinceStartup, so a Time.timeScale of zero does not stall it. For
    /// example, a delay of 0.5 ends half a real second after the call.
    /// </summary>
    private IEnumerator DelayThenRun(FadeAnimation objectAnimation, float enterDelay, bool animateIn)
    {
        float targetTime = Time.realtimeSinceStartup + enterDelay;
        while (targetTime > Time.realtimeSinceStartup)
        {
            yield return null;
        }
        if (animateIn)
        {
            foreach (var animator in MaterialsToAnimate)
            {
                animator.AnimateIn(objectAnimation);
            }
        }
        else
        {
            foreach (var animator in MaterialsToAnimate)
            {
                animator.AnimateOut(objectAnimation);
            }
        }
    }

    public void AnimateOut(Camera toState)
    {
        if (!ActiveCameras.Contains(toState))
        {
            return;
        }
        if (!_gameObject.active)
        {
            return;
        }
        StartCoroutine(DelayThenRun(LeaveAnimate, LeaveDelay, false));
    }
}
