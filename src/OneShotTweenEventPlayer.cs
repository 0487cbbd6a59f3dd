/*
 * Replays a burst of child iTweenEvents each time the component is enabled, then hides everything
 * again. Start records the initial local position, scale and rotation of this transform and all of
 * its children. It also makes every tween call DisableIfDisabled on completion, and after one
 * second disables the component. Enabling zeroes the scales, waits DelayBeforeEmitting, restores
 * the scales and plays the tweens. After DisableAfterTime the component disables itself, and
 * OnDisable restores positions with the scale left at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OneShotTweenEventPlayer : MonoBehaviour
{
    public float DisableAfterTime;
    public float DelayBeforeEmitting;
    public bool MakeFaceCamera;
    private iTweenEvent[] _tweenEvents;
    private bool _enabled;
    private int _activatedAmmount;
    private Transform _transform;
    /// <summary>
    /// These four lists are index-aligned: entry i of each describes the same transform, which
    /// includes this object's own transform.
    /// </summary>
    private List<Transform> _transforms = new List<Transform>();
    private List<Vector3> _initialScales = new List<Vector3>();
    private List<Vector3> _initialPositions = new List<Vector3>();
    private List<Quaternion> _initialRotations = new List<Quaternion>();

    void Start()
    {
        _transform = transform;
        _tweenEvents = GetComponentsInChildren<iTweenEvent>();

        foreach (var tweenEvent in _tweenEvents)
        {
            tweenEvent.Values.Add("oncomplete", "DisableIfDisabled");
        }

        _transforms.AddRange(GetComponentsInChildren<Transform>());

        foreach (var trans in _transforms)
        {
            _initialPositions.Add(trans.localPosition);
            _initialScales.Add(trans.localScale);
            _initialRotations.Add(trans.localRotation);
        }

        // OnEnable runs before Start on the first activation, and this flag makes that first call
        // do nothing until the lists exist.
        _enabled = true;

        RunMethodMaster.Instance.RunFunctionAfterDelay(1, Disable, false);
    }

    void DisableIfDisabled()
    {
        // A tween that finishes after the component has been disabled collapses the root to zero
        // scale.
        if (!enabled)
        {
            _transform.localScale = Vector3.zero;
        }
    }

    void Disable()
    {
        enabled = false;
    }

    void OnEnable()
    {
        if (!_enabled)
        {
            return;
        }

        // Counts overlapping activations. Enabled twice within DisableAfterTime, the count goes 1,
        // 2, then 1 after the first timer, and the second timer drops it to 0 and disables.
        _activatedAmmount++;

        for (int i = 0; i < _transforms.Count; i++)
        {
            _transforms[i].localScale = Vector3.zero;
        }

        StartCoroutine(EnableAfterDelay());
    }

    IEnumerator EnableAfterDelay()
    {
        yield return new WaitForSeconds(DelayBeforeEmitting);
        DoEmission();
    }

    void DoEmission()
    {
        if (MakeFaceCamera)
        {
            StartCoroutine(HaveFaceCamera());
        }

        for (int i = 0; i < _transforms.Count; i++)
        {
            _transforms[i].localScale = _initialScales[i];
        }

        for (int i = 0; i < _tweenEvents.Length; i++)
        {
            _tweenEvents[i].Play();
        }
        StartCoroutine(DisableAfterDelay());
    }

    IEnumerator HaveFaceCamera()
    {
        while (enabled)
        {

            _transform.rotation = CameraControls.CurrentTransform.rotation;
            // Updates the facing about thirty times per second until the component is disabled.
            yield return new WaitForSeconds(0.03333333f);
        }
    }

    void OnDisable()
    {
        // If the GameObject itself is deactivated while the component stays enabled, nothing is
        // reset here.
        if (enabled)
            return;

        for (int i = 0; i < _transforms.Count; i++)
        {
            _transforms[i].localPosition = _initialPositions[i];
            _transforms[i].localScale = Vector3.zero;
            // Rotations are not restored when facing the camera, because the facing coroutine
            // keeps rewriting the root's rotation.
            if (!MakeFaceCamera)
                _transforms[i].localRotation = _initialRotations[i];
        }
    }

    IEnumerator DisableAfterDelay()
    {
        yield return new WaitForSeconds(DisableAfterTime);
        _activatedAmmount--;
        if (_activatedAmmount == 0)
        {
            enabled = false;
        }
    }

}
