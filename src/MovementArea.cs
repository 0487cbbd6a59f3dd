using UnityEngine;

[RequireComponent(typeof(Collider))]
public class MovementArea : MonoBehaviour
{
    /// <summary>
    /// Specifies the force value for the current object.
    /// </summary>
    public Vector3 ForceValue;

    /// <summary>
    /// Reports every physics step while another collider stays inside.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        MailBox.Instance.InvokeInsideMovementZone(ForceValue,other);
    }
}
