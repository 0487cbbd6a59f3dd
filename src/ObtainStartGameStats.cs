/*
 * Shows a level's goal statistics at start: when MailBox announces them, orbs, coins, marks, score
 * and time go to their number visualizers. Instance looks for the component in the scene first.
 * Failing that, it adds one to a --INSTANTIATED-- object, creating that object if none exists.
 */
using UnityEngine;

public class ObtainStartGameStats : MonoBehaviour {
    private static ObtainStartGameStats _instance;

    public StaticNumberVisualizer HisOrbs;
    public StaticNumberVisualizer HisCoins;
    public StaticNumberVisualizer HisMarks;
    public CommaNumberWrapper HisScore;
    public StaticNumberVisualizer HisTime;

    private int[] _level;

    public static ObtainStartGameStats Instance { get {
        if (_instance == null) {
            _instance = FindObjectOfType(typeof(ObtainStartGameStats)) as ObtainStartGameStats;

            if (_instance == null) {
                GameObject obj = GameObject.Find("--INSTANTIATED--");

                if (obj != null)
                    _instance = obj.AddComponent<ObtainStartGameStats>();
                else {
                    GameObject g = new GameObject {name = "--INSTANTIATED--"};
                    _instance = g.AddComponent<ObtainStartGameStats>();
                }
            }
        }
        return _instance;
    }}

    private void Awake() {
        MailBox.Instance.AnnounceStartLevelStats += SetGoalStartGame;
    }

    /// <summary>
    /// Position, hasKing and bombs arrive here but are not shown.
    /// </summary>
    private void SetGoalStartGame(int orbs, int coins, int marks, int score,
                               int time, int position, int hasKing, int bombs) {
        HisOrbs.VisualNumber = orbs;
        HisCoins.VisualNumber = coins;
        HisMarks.VisualNumber = marks;
        HisScore.ChangeNumber(score);
        // Time arrives in seconds and shows as minutes times 100 plus seconds, e.g. 95 s is 1 min
        // 35 s, so 135. Hours are dropped, so 3700 s shows 140.
        var newTime = System.TimeSpan.FromSeconds(time);
        HisTime.VisualNumber = newTime.Minutes * 100 + newTime.Seconds;
    }
}
