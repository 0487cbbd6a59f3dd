/*
 * Announces this zone's stage number when the player enters its trigger. Start learns the player's
 * transform from AssignPlayerControls, and OnTriggerEnter checks each entering collider against
 * it.
 */
using UnityEngine;

public class TutorialZoneEntered : MonoBehaviour
{
    public int AtTutorialStage;
    private Collider _comparision;
    private EasyTouchJoystickController playerJoystick;
    private Component[] playerButtons;
    private Transform _comparison;

    void Start()
    {
        MailBox.Instance.AssignPlayerControls += AssignComparisonCollider;

        playerJoystick = FindObjectOfType<EasyTouchJoystickController>().GetComponentInChildren<EasyTouchJoystickController>();
        playerButtons = FindObjectsOfType<EasyButton>();
    }

    void AssignComparisonCollider(Transform player)
    {
         _comparison = player;
    }

    /// <summary>
    /// The player entering the zone announces the stage; AtTutorialStage becomes TutorialState in
    /// the manager.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // Until AssignPlayerControls fires, _comparison is null and nothing matches; a collider on
        // a child of the player also fails, because its own transform is compared.
        if (other.transform != _comparison) return;
        MailBox.Instance.InvokeNewTutuorialEntered(AtTutorialStage);
    }
}
