/*
 * Declares one static camera Transform field, shared by every instance.
 */
using UnityEngine;

public class CameraFacing : MonoBehaviour
{
    private static Transform _gameCamera;
}
