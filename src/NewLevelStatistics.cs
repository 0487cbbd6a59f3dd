using UnityEngine;

/// <summary>
/// The current level's goals and the player's results. The goals are announced when the racers are
/// spawned; when the player's race ends the results are announced and saved as the level's record.
/// </summary>
public class NewLevelStatistics : MonoBehaviour {
	private static NewLevelStatistics _instance;

	public static NewLevelStatistics Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(NewLevelStatistics)) as NewLevelStatistics;
			return _instance;
		}
	}

	public int ScoreGoal;
	// Starts as the level's time; TimerCountDown counts it down to the seconds left.
	public int TimeRemaining;
	public int ScoreCollected;

	// Indexed by PickUpObject.PickUpType: the pickups in the level and those the player took.
	private int[] _inLevel = new int[System.Enum.GetValues(typeof(PickUpObject.PickUpType)).Length];
	private int[] _collected = new int[System.Enum.GetValues(typeof(PickUpObject.PickUpType)).Length];

	public int OrbsTotal { get { return _inLevel[(int)PickUpObject.PickUpType.Orb]; } }
	public int CoinsTotal { get { return _inLevel[(int)PickUpObject.PickUpType.Coin]; } }
	public int MarksTotal { get { return _inLevel[(int)PickUpObject.PickUpType.Mark]; } }

	void Awake() {
		CharacterInformation.CharacterSpeeds level = CharacterInformation.Instance.PerLevelCharacterSpeeds.Find(e => e.LevelName == GuiSplashScreen.CurrentLevelName);
		ScoreGoal = level.TargetScore;
		TimeRemaining = level.TargetTime;
		MailBox.Instance.AnnouncePickUp += CountPickUp;
		MailBox.Instance.RecievedPickUp += CollectPickUp;
		MailBox.Instance.GamePlayersSpawned += AnnounceGoals;
		MailBox.Instance.PlayerRaceEnds += RaceEnded;
	}

	private void CountPickUp(PickUpObject.PickUpType type, int scoreGain) {
		_inLevel[(int)type]++;
	}

	// Only the player's pickups are received.
	private void CollectPickUp(PickUpObject.PickUpType type, int scoreGain) {
		_collected[(int)type]++;
	}

	private void AnnounceGoals() {
		MailBox.Instance.InvokeAnnounceStartLevelStats(OrbsTotal, CoinsTotal, MarksTotal, ScoreGoal, TimeRemaining, _inLevel[(int)PickUpObject.PickUpType.Bomb]);
	}

	/// <summary>
	/// The time goal is met with time still left on the clock; the king is a win with every goal met.
	/// </summary>
	private void RaceEnded(string charName, int position) {
		int orbs = _collected[(int)PickUpObject.PickUpType.Orb];
		int coins = _collected[(int)PickUpObject.PickUpType.Coin];
		int marks = _collected[(int)PickUpObject.PickUpType.Mark];
		int[] record = {
			1, TimeRemaining > 0 ? 1 : 0, 0,
			orbs, OrbsTotal, orbs >= OrbsTotal ? 1 : 0,
			coins, CoinsTotal, coins >= CoinsTotal ? 1 : 0,
			marks, MarksTotal, marks >= MarksTotal ? 1 : 0,
			ScoreCollected, ScoreGoal, ScoreCollected >= ScoreGoal ? 1 : 0
		};
		record[2] = position == 0 && record[1] + record[5] + record[8] + record[11] + record[14] == 5 ? 1 : 0;
		MailBox.Instance.InvokeAnnounceEndGameStats(orbs, coins, marks, ScoreCollected, TimeRemaining, position, record[2], _collected[(int)PickUpObject.PickUpType.Bomb]);
		SpeedBlazersSettings.SaveLevelRecord(SpeedBlazersSettings.ChosenChampion, GuiSplashScreen.CurrentLevelName, record, position == 0);
	}
}
