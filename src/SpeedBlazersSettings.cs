using UnityEngine;
using System.Linq;

/// <summary>
/// The game's settings and the saved records of every level. A record is saved with PlayerPrefsX
/// under character + stage + level, as "1axel_1sky_3", and the stages and champions that are
/// available under "_settings".
/// </summary>
public static class SpeedBlazersSettings {
	private const string SettingsKey = "_settings";
	// unlocked, time goal met, king, then collected, goal and goal met for orbs, coins, marks and
	// score: the layout CheatToStage9 writes
	private const int RecordLength = 15;

	// The menus index their portraits, panels and buttons in this order.
	public static readonly string[] GlobalCharacterNames = {"1axel", "2colton", "3trixie", "4aquila", "5shingen", "6lorelei", "7kyra", "8pyrhon"};
	public static readonly string[] GlobalStageNames = {"_1sky_", "_2texas_", "_3amazon_", "_4crystal_", "_5japan_", "_6aqua_", "_7tech_", "_8inferno_"};
	public static readonly string[] GlobalLevelNames = {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9"};

	public static string ChosenLevel = GlobalLevelNames[0];
	public static int Language;
	public static AspectRatioMode aspectRatioMode = AspectRatioMode._4to3;
	// Index i is both the champion and the stage at index i.
	public static bool[] StageChampionAvailability;
	// The unlock announcements FadeInAchievement has yet to show: the next stage, the next champion
	// (both set by a win on a stage's last level) and a third, whose panel goes without the items
	// the others share, for nothing a race opens. Null once it has shown one: it shows once per run.
	public static bool[] ShowUnlockScreen = new bool[3];

	private static string _chosenChampion = GlobalCharacterNames[0];
	private static string _chosenStage = GlobalStageNames[0];

	public static string ChosenChampion {
		get { return _chosenChampion; }
		set {
			if (!StageChampionAvailability[GlobalCharacterNames.ToList().IndexOf(value)])
				return;
			_chosenChampion = value;
			MailBox.Instance.InvokeNewCharacterSelected(value);
		}
	}

	public static string ChosenStage {
		get { return _chosenStage; }
		set {
			if (!StageChampionAvailability[GlobalStageNames.ToList().IndexOf(value)])
				return;
			_chosenStage = value;
			MailBox.Instance.InvokeNewStageSelected(value);
		}
	}

	public class LevelKeys {
		public int Unlocked;
		public int LevelTime;
		public int LevelKing;
		public int[] LevelOrbs;
		public int[] LevelCoins;
		public int[] LevelMarks;
		public int[] LevelScore;

		public LevelKeys(int[] record) {
			Unlocked = record[0];
			LevelTime = record[1];
			LevelKing = record[2];
			LevelOrbs = record.Skip(3).Take(3).ToArray();
			LevelCoins = record.Skip(6).Take(3).ToArray();
			LevelMarks = record.Skip(9).Take(3).ToArray();
			LevelScore = record.Skip(12).Take(3).ToArray();
		}
	}

	/// <summary>
	/// Loads what is saved. The first champion and stage are always available.
	/// </summary>
	public static void GenerateInstance() {
		StageChampionAvailability = PlayerPrefsX.GetBoolArray(SettingsKey, false, GlobalCharacterNames.Length);
		StageChampionAvailability[0] = true;
		OpenFirstLevels();
	}

	/// <summary>
	/// A level never saved reads as locked, with no results.
	/// </summary>
	public static LevelKeys ObtainKeyInformation(string key) {
		return new LevelKeys(PlayerPrefsX.GetIntArray(key, 0, RecordLength));
	}

	/// <summary>
	/// Keeps the best of the saved and the new results. A win opens the next level; a win on the last
	/// level of a stage makes the next stage and champion available and flags their announcements.
	/// </summary>
	public static void SaveLevelRecord(string champion, string level, int[] record, bool won) {
		int[] saved = PlayerPrefsX.GetIntArray(champion + level, 0, RecordLength);
		for (int i = 0; i < RecordLength; i++)
			record[i] = Mathf.Max(record[i], saved[i]);
		PlayerPrefsX.SetIntArray(champion + level, record);
		if (!won)
			return;
		int stage = GlobalStageNames.ToList().FindIndex(e => level.StartsWith(e));
		int next = GlobalLevelNames.ToList().IndexOf(level.Substring(GlobalStageNames[stage].Length)) + 1;
		if (next < GlobalLevelNames.Length) {
			UnlockLevel(champion + GlobalStageNames[stage] + GlobalLevelNames[next]);
		} else if (stage + 1 < GlobalStageNames.Length) {
			StageChampionAvailability[stage + 1] = true;
			PlayerPrefsX.SetBoolArray(SettingsKey, StageChampionAvailability);
			OpenFirstLevels();
			if (ShowUnlockScreen != null)
				ShowUnlockScreen[0] = ShowUnlockScreen[1] = true;
		}
	}

	public static void CheatUnlockAll() {
		for (int i = 0; i < StageChampionAvailability.Length; i++)
			StageChampionAvailability[i] = true;
		PlayerPrefsX.SetBoolArray(SettingsKey, StageChampionAvailability);
		foreach (string champion in GlobalCharacterNames)
			foreach (string stage in GlobalStageNames)
				foreach (string level in GlobalLevelNames)
					UnlockLevel(champion + stage + level);
	}

	/// <summary>
	/// World and character count from 1.
	/// </summary>
	public static void CheatUnlockAllWorldLevelsExceptLast(int world, int character) {
		for (int i = 0; i < GlobalLevelNames.Length - 1; i++)
			UnlockLevel(GlobalCharacterNames[character - 1] + GlobalStageNames[world - 1] + GlobalLevelNames[i]);
	}

	/// <summary>
	/// Deletes every level record and the availability, then starts over as a new game.
	/// </summary>
	public static void ClearGame() {
		foreach (string champion in GlobalCharacterNames)
			foreach (string stage in GlobalStageNames)
				foreach (string level in GlobalLevelNames)
					PlayerPrefs.DeleteKey(champion + stage + level);
		PlayerPrefs.DeleteKey(SettingsKey);
		GenerateInstance();
	}

	// The first level of every available stage is open to every available champion.
	private static void OpenFirstLevels() {
		for (int champion = 0; champion < GlobalCharacterNames.Length; champion++)
			for (int stage = 0; stage < GlobalStageNames.Length; stage++)
				if (StageChampionAvailability[champion] && StageChampionAvailability[stage])
					UnlockLevel(GlobalCharacterNames[champion] + GlobalStageNames[stage] + GlobalLevelNames[0]);
	}

	// An unlocked level with no results yet; a saved record is left as it is.
	private static void UnlockLevel(string key) {
		if (PlayerPrefs.HasKey(key))
			return;
		int[] record = new int[RecordLength];
		record[0] = 1;
		PlayerPrefsX.SetIntArray(key, record);
	}
}
