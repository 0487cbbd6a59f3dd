/*
 * Keeps this object at a target's position plus AtOffSet on each physics step. The target is
 * either the assigned transform or, with FollowMainCamera set, the CameraControls.CurrentVersion
 * camera once that exists.
 */
using System.Collections;
using UnityEngine;

public class FollowTransform : MonoBehaviour
{
    public bool FollowMainCamera;
    public Transform FollowingTransform;
    public Vector3 AtOffSet = Vector3.zero;

    private Transform _transform;

    void Start()
    {
        _transform = transform;
        if (FollowMainCamera)
        {
            StartCoroutine(WaitForCamera());
            return;
        }
        StartCoroutine(WaitBeforeStarting());
    }

    private IEnumerator WaitForCamera()
    {
        // Polls once per frame until CameraControls has a current camera, then adopts its
        // transform as the target.
        while (CameraControls.CurrentVersion == null)
        {
            yield return null;
        }
        FollowingTransform = CameraControls.CurrentVersion.transform;
    }

    IEnumerator WaitBeforeStarting()
    {
        while (FollowingTransform == null)
        {
            yield return null;
        }
    }

    void FixedUpdate()
    {
        // Until a target exists, the object stays where it is.
        if (FollowingTransform == null)
        {
            return;
        }
        _transform.position = FollowingTransform.position + AtOffSet;
    }
}
