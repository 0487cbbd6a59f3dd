/*
 * Keeps its transform registered with RunMethodMaster only while some camera renders it.
 */
using UnityEngine;

public class OnScreenCameraFacing : CameraFacing
{   
    private Transform _transform;

    void Awake()
    {
        _transform = transform;
    }

    void OnBecameVisible()
    {
        RunMethodMaster.AnnounceNewTransform(_transform);
    }

    void OnBecameInvisible()
    {
        RunMethodMaster.RemoveTransform(_transform);
    }
}
