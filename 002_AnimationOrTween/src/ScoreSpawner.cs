using UnityEngine;

public class ScoreSpawner : MonoBehaviour {
    public GameObject CommaThousand;
    public GameObject CommaMillion;

    private string _playerName;
    private DynamicNumberVisualizer _number;

    private void Start() {
        _number = GetComponent<DynamicNumberVisualizer>();
        // Commas appear once the score passes 999 and 999999 and are never hidden again.
        CommaThousand.active = false;
        CommaMillion.active = false;
        MailBox.Instance.AssignPlayerControls += AssignPointSystem;
        MailBox.Instance.AnnounceScore += ChangeScore;
    }

    private void AssignPointSystem(Transform player) {
        _playerName = player.name;
        // Resets the shown score to zero for the newly assigned player.
        MailBox.Instance.InvokeAnnounceScore(_playerName, 0);
    }

    private void ChangeScore(string charname, int ammount) {
        if (charname != _playerName )
            return;
        if (ammount > 999)
            CommaThousand.active = true;
        if (ammount > 999999)
            CommaMillion.active = true;
        _number.VisualNumber = ammount;
        // Also stores the score in the level statistics.
        NewLevelStatistics.Instance.ScoreCollected = ammount;
    }
}
