using UnityEngine;

public class InherintPosition : MonoBehaviour
{
    private Transform _followCamera;
    private Transform _transform;

    void Awake()
    {
        // The camera arrives through a message; until then FixedUpdate reads an unset transform.
        MailBox.Instance.AnnounceMainCamera += SetCamera;
        _transform = transform;
    }

    private void SetCamera(Camera player)
    {
        _followCamera = player.transform;
    }

    private void FixedUpdate()
    {
        _transform.position = _followCamera.position;
    }
}
