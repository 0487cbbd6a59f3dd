using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Loads the levels and survives the loads. A stage level is named stage + level, as "_1sky_3".
/// </summary>
public class GuiSplashScreen : MonoBehaviour {
	private static GuiSplashScreen _instance;

	public static GuiSplashScreen Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(GuiSplashScreen)) as GuiSplashScreen;
			return _instance;
		}
	}

	public static string CurrentLevelName {
		get { return Application.loadedLevelName; }
	}

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// A bare level name, as a level button holds, is that level of the chosen stage. A stage level
	/// locked for the chosen champion is not loaded. The scene is loaded at the end of the frame.
	/// </summary>
	public void StartNewLevelLoad(string levelName) {
		if (SpeedBlazersSettings.GlobalLevelNames.Contains(levelName))
			levelName = SpeedBlazersSettings.ChosenStage + levelName;
		if (SpeedBlazersSettings.GlobalStageNames.Any(e => levelName.StartsWith(e)) && SpeedBlazersSettings.ObtainKeyInformation(SpeedBlazersSettings.ChosenChampion + levelName).Unlocked == 0)
			return;
		MailBox.Instance.InvokeLoadingBegun();
		Application.LoadLevel(levelName);
	}

	/// <summary>
	/// Loads the level after currentLevel, every level of a stage before the next stage.
	/// </summary>
	public void StartNextLevelLoad(string currentLevel) {
		List<string> levels = (from stage in SpeedBlazersSettings.GlobalStageNames
			from level in SpeedBlazersSettings.GlobalLevelNames
			select stage + level).ToList();
		StartNewLevelLoad(levels[levels.IndexOf(currentLevel) + 1]);
	}

	void OnLevelWasLoaded() {
		MailBox.Instance.InvokeLoadingEnded();
	}
}
