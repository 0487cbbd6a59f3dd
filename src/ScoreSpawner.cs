/*
 * Displays the player's score. Once AssignPlayerControls names the player, it announces a score of
 * zero for that name. Each score announcement for that name then updates the number, the comma
 * objects and the level's collected score.
 */
using UnityEngine;

public class ScoreSpawner : MonoBehaviour {
    public GameObject CommaThousand;
    public GameObject CommaMillion;

    private string _playerName;
    private DynamicNumberVisualizer _number;

    private void Start() {
        _number = GetComponent<DynamicNumberVisualizer>();
        // Commas show while the score is above 999 and 999999.
        CommaThousand.active = false;
        CommaMillion.active = false;
        MailBox.Instance.AssignPlayerControls += AssignPointSystem;
        MailBox.Instance.AnnounceScore += ChangeScore;
    }

    private void AssignPointSystem(Transform player) {
        _playerName = player.name;
        MailBox.Instance.InvokeAnnounceScore(_playerName, 0);
    }

    private void ChangeScore(string charname, int ammount) {
        if (charname != _playerName )
            return;
        // For example, 1500 shows only the thousands comma and 1200000 shows both.
        CommaThousand.active = ammount > 999;
        CommaMillion.active = ammount > 999999;
        _number.VisualNumber = ammount;
        NewLevelStatistics.Instance.ScoreCollected = ammount;
    }
}
