/*
 * When a non-kinematic rigidbody enters the trigger, plays the pad's "touch" animation, fires its
 * one-shot effects and asks MailBox to launch that collider in ShootInDirection.
 */
using UnityEngine;

public class JumpPadBooster : MonoBehaviour
{
    const string AnimationToPlay = "touch";
    public OneShotObjects[] JumpPadOneShots;
    public Vector3 ShootInDirection = Vector3.up;
    void Start()
    {
        BaseClasses.CreateObjectInherited(JumpPadOneShots, transform);
    }
    void OnTriggerEnter(Collider other)
    {
        // Colliders with no rigidbody or a kinematic one are ignored.
        if (other.rigidbody == null)
            return;
        if (other.rigidbody.isKinematic)
            return;
        animation.Play(AnimationToPlay);
        BaseClasses.SetOneShotState(JumpPadOneShots, true);
        MailBox.Instance.InvokeLaunchPlayerFromGround(other, ShootInDirection);
    }
}
