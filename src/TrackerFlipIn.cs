/*
 * Drives a pickup tracker panel for one pickup type. The level's start stats set its goal number.
 * Each pickup of that type adds one to the collected count, slides the panel in, and schedules it
 * to slide out after DelayPanelExit seconds.
 */
using UnityEngine;

public class TrackerFlipIn : MonoBehaviour {
    public  PickUpObject.PickUpType ChoosePickUpType;
    public float DelayPanelExit;

    private DynamicNumberVisualizer _collected;
    private StaticNumberVisualizer _goal;
    private IdleMenuState _animate;

    private void Awake() {
        _animate = GetComponent<IdleMenuState>();
        _goal = GetComponentInChildren<StaticNumberVisualizer>();
        _collected = GetComponentInChildren<DynamicNumberVisualizer>();
        MailBox.Instance.AnnounceStartLevelStats += SetGoalAmmount;

        MailBox.Instance.RecievedPickUp += AddToMenu;
    }

    private void SetGoalAmmount(int orbs, int coins, int marks, int score,
                               int time, int position, int hasKing,int bombs) {
        // Pickup types not listed here leave the goal unchanged.
        switch(ChoosePickUpType) {
            case PickUpObject.PickUpType.Coin:
                _goal.VisualNumber = coins;
                break;
            case PickUpObject.PickUpType.Mark:
                _goal.VisualNumber = marks;
                break;
            case PickUpObject.PickUpType.Orb:
                _goal.VisualNumber = orbs;
                break;
            case PickUpObject.PickUpType.Bomb:
                _goal.VisualNumber = bombs;
                break;
        }
    }

    private void AddToMenu(PickUpObject.PickUpType mytype, int scoreGain) {
        if (mytype != ChoosePickUpType)
            return;
        // Cancelling the pending exit first means pickups in quick succession keep the panel in
        // until DelayPanelExit after the last one.
        CancelInvoke("ExitAnimate");
        _collected.VisualNumber++;
        _animate.AnimateIn(_animate.ActiveCamera);
        Invoke("ExitAnimate",DelayPanelExit);
    }

    private void ExitAnimate() {_animate.AnimateOut(_animate.ActiveCamera);}
}
