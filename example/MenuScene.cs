using System.Collections.Generic;
using UnityEngine;
using Action = ButtonStateControls.ButtonActionsType;

/// <summary>
/// Main_Menu_Android: a camera for each menu screen (main, champion, stage, level) with its buttons
/// in front of it; a button switches from its screen's camera to the next one. On a 960x640
/// screen a button at (x, y) in front of its camera is at pixel (480 + 200x, 320 + 200y).
/// </summary>
public static class MenuScene {
	public static void Build() {
		Prefabs.PlatformSpecificCreator();

		Camera main = MenuCamera("Main", 0);
		Camera champion = MenuCamera("Champion", 1);
		Camera stage = MenuCamera("Stage", 2);
		Camera level = MenuCamera("Level", 3);

		// The switchers the menu opens with: the main screen, or the level screen when a level
		// sends the player back to choose another.
		CameraMasterSwitcher mainState = Switcher("MainmenuState", main, champion, stage, level);
		CameraMasterSwitcher levelState = Switcher("LevelState", level, main, champion, stage);
		CameraMasterSwitcher originalState = Switcher("OriginalMainmenuState", main, champion, stage, level);
		MainMenuStateSwitcher states = new GameObject("MainMenuStateSwitcher").AddComponent<MainMenuStateSwitcher>();
		states.MainmenuState = mainState;
		states.LevelState = levelState;
		states.OriginalMainmenuState = originalState;

		// The language sheets of the menu's sprite manager.
		LanguageTextureController language = new GameObject("LanguageTextureController").AddComponent<LanguageTextureController>();
		LanguageTextureController.MaterialType sheet = new LanguageTextureController.MaterialType {
			LanguageTextures = new Texture[] { new Texture { name = "menu_english" }, new Texture { name = "menu_japanese" } }
		};
		language.MaterialTypes = new[] { sheet };

		Transform panel = Panel("MainPanel", main);
		Prefabs.Art("Logo", panel, new Vector3(0f, 1f, 0f)).GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { mainTexture = sheet.LanguageTextures[0] };
		Switch(Prefabs.Button("StartButton", panel, new Vector3(0f, 0.4f, 0f)), main, champion);
		Prefabs.Button("TutorialButton", panel, new Vector3(0f, -0.2f, 0f), Action.LoadTutorial);
		Toggler("MusicButton", panel, new Vector3(-1.8f, -1.2f, 0f), ButtonToggler.ToggleType.Music);
		Toggler("SoundButton", panel, new Vector3(-1.2f, -1.2f, 0f), ButtonToggler.ToggleType.Sound);
		Prefabs.Button("LanguageButton", panel, new Vector3(1.2f, -1.2f, 0f), Action.SelectLanguage).AccessLevelValue = "1";
		Prefabs.Button("ClearButton", panel, new Vector3(-1.8f, 1.2f, 0f), Action.ClearGame);
		Prefabs.Button("CheatButton", panel, new Vector3(1.8f, 1.2f, 0f), Action.CheatGame);

		// Two rows of four, in the order of the settings' names.
		panel = Panel("ChampionPanel", champion);
		for (int i = 0; i < SpeedBlazersSettings.GlobalCharacterNames.Length; i++) {
			ButtonStateControls button = Prefabs.Button(SpeedBlazersSettings.GlobalCharacterNames[i], panel, Grid(i, 4, 1f), Action.NewCharacter);
			button.AccessLevelValue = SpeedBlazersSettings.GlobalCharacterNames[i];
			Switch(button, champion, stage);
		}

		panel = Panel("StagePanel", stage);
		for (int i = 0; i < SpeedBlazersSettings.GlobalStageNames.Length; i++) {
			ButtonStateControls button = Prefabs.Button(SpeedBlazersSettings.GlobalStageNames[i], panel, Grid(i, 4, 1f), Action.NewStage);
			button.AccessLevelValue = SpeedBlazersSettings.GlobalStageNames[i];
			Switch(button, stage, level);
		}

		// Two rows of five level buttons of the chosen stage, each showing its saved results.
		panel = Panel("LevelPanel", level);
		DelayedLevelChange change = panel.gameObject.AddComponent<DelayedLevelChange>();
		change.StageNamesFirstToLast = new Sprite[SpeedBlazersSettings.GlobalStageNames.Length];
		for (int i = 0; i < change.StageNamesFirstToLast.Length; i++)
			change.StageNamesFirstToLast[i] = Prefabs.Art(SpeedBlazersSettings.GlobalStageNames[i] + "Title", panel, new Vector3(0f, 1.3f, 0f)).AddComponent<Sprite>();
		change.AnimationStatesToRun = new IdleMenuState[0];
		for (int i = 0; i < SpeedBlazersSettings.GlobalLevelNames.Length; i++)
			LevelButton(panel, SpeedBlazersSettings.GlobalLevelNames[i], Grid(i, 5, 0.8f));

		Unlocks();
	}

	// The unlock announcement on its own camera, off until it shows: the panels of the flags in
	// SpeedBlazersSettings.ShowUnlockScreen (the new stage on the left, the new champion on the
	// right, the third in the middle), each with its person and a text its material animator fades,
	// and the title and touch hint the panels share, which the third hides.
	static void Unlocks() {
		FadeInAchievement unlocks = new GameObject("FadeInAchievement").AddComponent<FadeInAchievement>();
		unlocks.ThisCamera = new GameObject("UnlockCamera").AddComponent<Camera>();
		unlocks.ThisCamera.transform.position = new Vector3(140f, 0f, -10f);
		unlocks.ThisCamera.orthographic = true;
		unlocks.ThisCamera.orthographicSize = 1.6f;
		unlocks.ThisCamera.enabled = false;
		Transform panel = new GameObject("UnlockPanel").transform;
		panel.position = unlocks.ThisCamera.transform.position + Vector3.forward * 10f;
		string[] names = { "NewStage", "NewChampion", "Third" };
		Vector3[] at = { Vector3.left * 1.1f, Vector3.right * 1.1f, Vector3.zero };
		for (int i = 0; i < names.Length; i++) {
			GameObject shown = Prefabs.Art(names[i] + "Panel", panel, at[i]);
			unlocks.AnimatePanels[i] = shown.GetComponent<MeshRenderer>();
			unlocks.AnimatePeople[i] = Prefabs.Art(names[i] + "Person", shown.transform, Vector3.zero).GetComponent<MeshRenderer>();
			MaterialAnimator text = Prefabs.Art(names[i] + "Text", shown.transform, Vector3.up * 0.6f).AddComponent<MaterialAnimator>();
			text.ChosenMaterial = text.GetComponent<MeshRenderer>().sharedMaterial;
			text.MaterialAnimation = new FadeAnimation();
			text.InitialColor = Color.white;
			text.FinalColor = new Color(1f, 1f, 1f, 0f);
			unlocks.AnimateMaterials[i] = text;
		}
		unlocks.AnimateGeneric = new[] {
			Prefabs.Art("UnlockedTitle", panel, Vector3.up * 1.3f).GetComponent<MeshRenderer>(),
			Prefabs.Art("TouchToGoOn", panel, Vector3.down * 1.3f).GetComponent<MeshRenderer>()
		};
	}

	// The camera of screen i, ten units apart along x; only the switcher's current one is enabled.
	static Camera MenuCamera(string name, int i) {
		return Prefabs.GuiCamera(name + "Camera", new Vector3(100f + 10f * i, 0f, -10f), 1.6f);
	}

	static CameraMasterSwitcher Switcher(string name, Camera current, params Camera[] others) {
		CameraMasterSwitcher switcher = new GameObject(name).AddComponent<CameraMasterSwitcher>();
		switcher.CurrentCameras = new List<Camera> { current };
		switcher.DisableCameras = new List<Camera>(others);
		return switcher;
	}

	// The buttons of a screen, which leave its camera's view when it is switched off.
	static Transform Panel(string name, Camera camera) {
		GameObject panel = new GameObject(name);
		panel.transform.position = camera.transform.position + Vector3.forward * 10f;
		Prefabs.Idle(panel, camera, Vector3.down * 4f);
		return panel.transform;
	}

	static void Switch(ButtonStateControls button, Camera from, Camera to) {
		button.SwitchFromCameras.Add(from);
		button.SwitchToCameras.Add(to);
	}

	// Place i of rows of the given length, from the top left.
	static Vector3 Grid(int i, int row, float spacing) {
		return new Vector3((i % row - (row - 1) / 2f) * spacing, i < row ? 0.5f : -0.5f, 0f);
	}

	static void Toggler(string name, Transform panel, Vector3 at, ButtonToggler.ToggleType type) {
		GameObject go = Prefabs.Art(name, panel, at);
		go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.3f, 0.1f);
		ButtonToggler toggler = go.AddComponent<ButtonToggler>();
		toggler.ButtonToggleType = type;
		toggler.ToggleOnSprites = new[] { Prefabs.Art("On", go.transform, Vector3.zero).AddComponent<Sprite>() };
		toggler.ToggleOffSprites = new[] { Prefabs.Art("Off", go.transform, Vector3.zero).AddComponent<Sprite>() };
	}

	// A level button loads its level of the chosen stage; its icons show the stage's panel (the
	// last one when locked), the orb, coin, mark and time goals met and the crown.
	static void LevelButton(Transform panel, string levelName, Vector3 at) {
		ButtonStateControls button = Prefabs.Button("Level" + levelName, panel, at, Action.NewLevel, Action.LoadLevel);
		button.AccessLevelValue = levelName;
		Transform t = button.transform;
		LevelButtonController icons = button.gameObject.AddComponent<LevelButtonController>();
		icons.StagePanelsDisabledLast = new List<GameObject>();
		foreach (string stage in SpeedBlazersSettings.GlobalStageNames)
			icons.StagePanelsDisabledLast.Add(Prefabs.Art(stage + "Panel", t, Vector3.zero));
		icons.StagePanelsDisabledLast.Add(Prefabs.Art("LockedPanel", t, Vector3.zero));
		icons.OrbInactiveThenActive = Icons("Orb", t);
		icons.CoinInactiveThenActive = Icons("Coin", t);
		icons.MarkInactiveThenActive = Icons("Mark", t);
		icons.TimeInactiveThenActive = Icons("Time", t);
		icons.KingCrown = Prefabs.Art("Crown", t, new Vector3(0f, 0.15f, 0f));
		icons.Number = Prefabs.Art(levelName, t, Vector3.zero);
	}

	static List<GameObject> Icons(string name, Transform button) {
		return new List<GameObject> { Prefabs.Art(name + "Off", button, Vector3.down * 0.1f), Prefabs.Art(name + "On", button, Vector3.down * 0.1f) };
	}
}
