using UnityEngine;

public class InherintPosition : MonoBehaviour
{
    private Transform _followCamera;
    private Transform _transform;

    void Awake()
    {
        // The camera arrives through a message; until then FixedUpdate leaves the object where it is.
        MailBox.Instance.AnnounceMainCamera += SetCamera;
        _transform = transform;
    }

    private void SetCamera(Camera gameCamera)
    {
        _followCamera = gameCamera.transform;
    }

    private void FixedUpdate()
    {
        if (_followCamera == null) return;
        _transform.position = _followCamera.position;
    }
}
