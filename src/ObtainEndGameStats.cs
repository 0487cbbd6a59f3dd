/*
 * Fills the end-of-level screen from two MailBox announcements. The start one writes the goal orb,
 * coin and mark counts. The end one writes the player's totals and sets a tick or cross per goal.
 * It also picks the score and position statements, formats the time and shows the king marker and
 * next-level button. The goals behind the ticks are read from NewLevelStatistics when the end
 * event arrives, not taken from the start announcement.
 */
using System;
using UnityEngine;

public class ObtainEndGameStats : MonoBehaviour {
	public StaticNumberVisualizer HisOrbs;
	public StaticNumberVisualizer GoalOrbs;
	public GameObject orbCross;
	public GameObject orbTick;


	public StaticNumberVisualizer HisCoins;
	public StaticNumberVisualizer GoalCoins;
	public GameObject coinCross;
	public GameObject coinTick;

    public StaticNumberVisualizer HisMarks;
    public StaticNumberVisualizer GoalMarks;
	public GameObject markCross;
	public GameObject markTick;



	public CommaNumberWrapper HisScore;

	public StaticNumberVisualizer HisTime;
	public GameObject timeCross;
	public GameObject timeTick;

	
	public GameObject HisKing;
	


	/// <summary>
	/// Index 0 is the failure statement and 1 the success one; the losing one is hidden and the
	/// other is left as it was.
	/// </summary>
	public GameObject[] ScoreStatementsFailureSuccess = new GameObject[2];
	/// <summary>
	/// Both arrays are indexed by finishing position, 0 for first; the loop runs over
	/// PositionStatementsFirstToLast's length, so this array needs at least as many entries.
	/// </summary>
	public GameObject[] PositionsSignifiersFirstToLast = new GameObject[4];
	public GameObject[] PositionStatementsFirstToLast = new GameObject[4];

	public GameObject NextLevelButton;
	void Start () {
		HisKing.active = false;
		MailBox.Instance.AnnounceStartLevelStats += SetGoalStats;
		MailBox.Instance.AnnounceEndLevelStats += EndGameStats;
	}

    private void EndGameStats(int orbs, int coins, int marks, int score, int time, int position, int hasKing, int bombs)
    {
		HisOrbs.VisualNumber = orbs;
		HisCoins.VisualNumber = coins;
		HisMarks.VisualNumber = marks;
		HisScore.ChangeNumber(score);
		GoalCheck(orbs, NewLevelStatistics.Instance.OrbsTotal, orbTick, orbCross);
		GoalCheck(coins, NewLevelStatistics.Instance.CoinsTotal, coinTick, coinCross);
		GoalCheck(marks, NewLevelStatistics.Instance.MarksTotal, markTick, markCross);
		// A goal above the score hides the success statement; equal counts as success.
		if (NewLevelStatistics.Instance.ScoreGoal > score) {
			ScoreStatementsFailureSuccess[1].active = false;
		} else {
			ScoreStatementsFailureSuccess[0].active = false;
		}
		// time is the seconds left: met with time above 0 left, as the saved record judges it.
		GoalCheck(time, 1, timeTick, timeCross);
		var timeSpan = TimeSpan.FromSeconds(time);
		// Packs minutes and seconds for a digit display: 125 seconds gives 2 * 100 + 5 = 205, read
		// as 2:05, and hours are dropped.
		HisTime.VisualNumber = timeSpan.Minutes * 100 + timeSpan.Seconds;
		for (int i = 0; i < PositionStatementsFirstToLast.Length; i++) {
			PositionStatementsFirstToLast[i].active = i == position;
			PositionsSignifiersFirstToLast[i].active = i == position;
		}

		HisKing.active = hasKing == 1;

		Debug.Log("EndGameStats() Method was called. time:" + time.ToString() + " orbs:" + orbs.ToString() +
		          " coins:" + coins.ToString() + "marks:" + marks.ToString() + " score:" + score.ToString() + " position:" +
		          position.ToString());
		var currentLevel = GuiSplashScreen.CurrentLevelName;
		//show the link to the next level only after a win and not on the last story level
		if (position == 0 && !currentLevel.Contains("_9")) {
			NextLevelButton.SetActiveRecursively(true);
		} else {
			NextLevelButton.SetActiveRecursively(false);
		}
	}

    private void SetGoalStats(int maxorbs, int maxcoins, int maxmarks, int maxscore, int time, int position, int hasKing, int bombs)
    {
		GoalOrbs.VisualNumber = maxorbs;
		GoalCoins.VisualNumber = maxcoins;
		GoalMarks.VisualNumber = maxmarks;
		Debug.Log("SetGoalStats() Method was called. time:" + time.ToString() + " orbs:" + maxorbs.ToString() +
		          " coins:" + maxcoins.ToString() + "marks:" + maxmarks.ToString() + " score:" + maxscore.ToString() + " hasKing:" +
		          hasKing.ToString());
	}

	/// <summary>
	/// A value equal to the goal counts as met; the tick and the cross are always set opposite to
	/// each other.
	/// </summary>
	private void GoalCheck(int current, int goal, GameObject tick, GameObject cross) {
		if (current >= goal) {
			tick.SetActive(true);
			cross.SetActive(false);
		} else {
			tick.SetActive(false);
			cross.SetActive(true);
		}
	}
}
