using System.Collections.Generic;
using UnityEngine;
using Action = ButtonStateControls.ButtonActionsType;
using Zone = AiAreaMechanic.NewAiState;

/// <summary>
/// A stage level, named stage + level as "_1sky_3", and the race the tutorial is built on: the
/// racers, the HUD in front of the GUI camera, the results screen and a track of about 100 units
/// along z, with the lanes at x 0.35, 0 and -0.35.
/// </summary>
public static class StageScene {
	// Screen pixels of the start button's centre (960x640): its world point in front of the GUI
	// camera is GuiCameraPosition + (0, -0.8).
	public static readonly Vector2 StartButton = new Vector2(480f, 160f);

	public static void Build(string level) {
		Race(level, true);
	}

	// The scene's objects; the tutorial leaves out the finish and adds to the track it returns.
	public static Transform Race(string level, bool finish) {
		Prefabs.PlatformSpecificCreator();
		Prefabs.Digits();

		CharacterInformation information = new GameObject("CharacterInformation").AddComponent<CharacterInformation>();
		information.GenericController = Characters.GenericController();
		information.NormalMaterial = new Material(Shader.Find("Diffuse")) { name = "normal" };
		information.SuperMaterial = new Material(Shader.Find("Diffuse")) { name = "super" };
		information.NewNormalMaterial = new Material(Shader.Find("Diffuse")) { name = "new_normal" };
		information.NewSuperMaterial = new Material(Shader.Find("Diffuse")) { name = "new_super" };
		information.Characters = Characters.All();
		// The level's goals; the racers keep the class's speeds.
		foreach (string name in new[] { level, "tutorial" })
			information.PerLevelCharacterSpeeds.Add(new CharacterInformation.CharacterSpeeds(name) { TargetScore = 200, TargetTime = 60 });
		new GameObject("NewLevelStatistics").AddComponent<NewLevelStatistics>();
		// Counts every racer's tricks and points from the moment the racers are created. A trick
		// landed gives 10 to the bar, so six fill it: a level of about 40 s gives at most about 150.
		new GameObject("TrickScorePowerTracker").AddComponent<TrickScorePowerTracker>().MaxBarLength = 60;

		GameObject main = new GameObject("MainCamera");
		main.tag = "MainCamera";
		main.transform.position = new Vector3(0.4f, 0.3f, -0.5f);
		main.AddComponent<Camera>();
		main.AddComponent<CameraControls>();

		Hud();
		Results();
		// Tags over the racers in their order; the player's is the place a finished race announces.
		TagMaster tags = new GameObject("TagMaster").AddComponent<TagMaster>();
		for (int i = 0; i < 3; i++)
			tags.Tags.Add(Prefabs.Art("Tag" + (i + 1), tags.transform, Vector3.zero).AddComponent<TagFollower>());
		Transform track = Track(finish);

		// Last, because its Start spawns the racers and announces the level's goals: the pickups
		// count themselves in their Start and the results screen listens from its Start, and the
		// stand-in runs Start in creation order.
		CharacterSpawners spawners = new GameObject("CharacterSpawners").AddComponent<CharacterSpawners>();
		spawners.DebugStartingPositions = new CharacterSpawners.SpawnInformation { SpawnAi = true };
		return track;
	}

	// In front of the GUI camera, 200 pixels to the unit on a 960x640 screen.
	static void Hud() {
		Transform hud = new GameObject("Hud").transform;
		hud.position = Prefabs.GuiCameraPosition + Vector3.forward * 10f;

		ButtonStateControls start = Prefabs.Button("StartButton", hud, new Vector3(0f, -0.8f, 0f), Action.StartGame, Action.ChangeAudioToLevel);
		start.GetComponent<BoxCollider>().size = new Vector3(1.2f, 0.4f, 0.1f);
		// Pressed, it leaves the screen.
		start.DownAnimate = Prefabs.MoveTo(Vector3.down * 2f, 0.3f);

		GameStartControl countdown = new GameObject("GameStartControl").AddComponent<GameStartControl>();
		countdown.transform.parent = hud;
		countdown.Ready = Prefabs.Label("Ready", hud, new Vector3(0f, 0.3f, 0f));
		countdown.Go = Prefabs.Label("Go", hud, new Vector3(0f, 0.3f, 0f));
		countdown.WaitBeforeGo = 0.5f;
		countdown.WaitBeforeStart = 1f;

		// The level's goals, shown before the race.
		ObtainStartGameStats goals = new GameObject("StartStats").AddComponent<ObtainStartGameStats>();
		goals.transform.parent = hud;
		goals.transform.localPosition = new Vector3(0f, 0.6f, 0f);
		goals.HisOrbs = Prefabs.StaticNumber("Orbs", goals.transform, new Vector3(-1f, 0f, 0f), 2);
		goals.HisCoins = Prefabs.StaticNumber("Coins", goals.transform, new Vector3(-0.5f, 0f, 0f), 2);
		goals.HisMarks = Prefabs.StaticNumber("Marks", goals.transform, new Vector3(0f, 0f, 0f), 2);
		goals.HisScore = Prefabs.Score(Prefabs.StaticNumber("Score", goals.transform, new Vector3(0.7f, 0f, 0f), 5));
		goals.HisTime = Prefabs.StaticNumber("Time", goals.transform, new Vector3(1.3f, 0f, 0f), 3);

		DynamicNumberVisualizer score = Prefabs.DynamicNumber("Score", hud, new Vector3(2.2f, 1.4f, 0f), 6);
		ScoreSpawner scoring = score.gameObject.AddComponent<ScoreSpawner>();
		scoring.CommaThousand = Prefabs.Art(",", score.transform, Vector3.left * 0.3f);
		scoring.CommaMillion = Prefabs.Art(",", score.transform, Vector3.left * 0.66f);

		Prefabs.DynamicNumber("Clock", hud, new Vector3(0.2f, 1.4f, 0f), 3).gameObject.AddComponent<TimerCountDown>();

		PlayerPowerBar bar = Prefabs.Art("PowerBar", hud, new Vector3(-2.2f, 1.4f, 0f)).AddComponent<PlayerPowerBar>();
		bar.StaticSparkParticles = new List<OneShotObjects>();
		bar.StaticSuperParticles = new List<OneShotObjects>();

		// A panel per pickup kind slides in when the player takes one.
		PickUpObject.PickUpType[] kinds = { PickUpObject.PickUpType.Orb, PickUpObject.PickUpType.Coin, PickUpObject.PickUpType.Mark };
		for (int i = 0; i < kinds.Length; i++) {
			GameObject panel = Prefabs.Art(kinds[i] + "Tracker", hud, new Vector3(2f, 0.9f - 0.3f * i, 0f));
			Prefabs.Idle(panel, null, Vector3.right * 1f);
			Prefabs.StaticNumber("Goal", panel.transform, new Vector3(0.2f, 0f, 0f), 2);
			Prefabs.DynamicNumber("Collected", panel.transform, new Vector3(-0.2f, 0f, 0f), 2);
			TrackerFlipIn tracker = panel.AddComponent<TrackerFlipIn>();
			tracker.ChoosePickUpType = kinds[i];
			tracker.DelayPanelExit = 2f;
		}

		PositionViewer position = new GameObject("PositionViewer").AddComponent<PositionViewer>();
		position.transform.parent = hud;
		position.TagNumbers = new List<GameObject>();
		foreach (string place in new[] { "1st", "2nd", "3rd" })
			position.TagNumbers.Add(Prefabs.Art(place, position.transform, new Vector3(-2f, 0.9f, 0f)));
		position.UpdateFrequency = 10;

		// The on-screen controls: the stick at the lower left moves, the buttons at the lower right
		// jump and set off the super.
		GameObject stick = new GameObject("Joystick");
		stick.transform.parent = hud;
		EasyJoystick joystick = stick.AddComponent<EasyJoystick>();
		joystick.joystickPosition = new Vector2(120f, 120f);
		joystick.zoneRadius = 100f;
		stick.AddComponent<EasyTouchJoystickController>();
		InGameButton("JumpButton", hud, new Rect(790f, 20f, 150f, 150f), EasyTouchInGameButton.ButtonActionsType.JumpButton);
		InGameButton("SuperButton", hud, new Rect(790f, 190f, 150f, 150f), EasyTouchInGameButton.ButtonActionsType.SuperButton);
		// Along the top, clear of the results screen's buttons: pause stops the race, unpause goes on.
		Prefabs.Button("PauseButton", hud, new Vector3(-0.6f, 1.4f, 0f), Action.PauseGame);
		Prefabs.Button("UnpauseButton", hud, new Vector3(0.6f, 1.4f, 0f), Action.UnpauseGame);
	}

	static void InGameButton(string name, Transform hud, Rect rect, EasyTouchInGameButton.ButtonActionsType action) {
		GameObject go = new GameObject(name);
		go.transform.parent = hud;
		go.AddComponent<EasyButton>().buttonRect = rect;
		go.AddComponent<EasyTouchInGameButton>().DoAction = action;
	}

	// The results screen has its own camera, switched on when the player's race ends.
	static void Results() {
		Vector3 at = Prefabs.GuiCameraPosition + Vector3.up * 30f;
		Camera camera = Prefabs.GuiCamera("ResultsCamera", at, 1.6f);
		camera.enabled = false;
		Transform panel = new GameObject("Results").transform;
		panel.position = at + Vector3.forward * 10f;

		ObtainEndGameStats results = panel.gameObject.AddComponent<ObtainEndGameStats>();
		results.HisOrbs = Prefabs.StaticNumber("Orbs", panel, new Vector3(-1f, 0.6f, 0f), 2);
		results.GoalOrbs = Prefabs.StaticNumber("OrbGoal", panel, new Vector3(-0.5f, 0.6f, 0f), 2);
		results.orbTick = Prefabs.Art("OrbTick", panel, new Vector3(0f, 0.6f, 0f));
		results.orbCross = Prefabs.Art("OrbCross", panel, new Vector3(0f, 0.6f, 0f));
		results.HisCoins = Prefabs.StaticNumber("Coins", panel, new Vector3(-1f, 0.3f, 0f), 2);
		results.GoalCoins = Prefabs.StaticNumber("CoinGoal", panel, new Vector3(-0.5f, 0.3f, 0f), 2);
		results.coinTick = Prefabs.Art("CoinTick", panel, new Vector3(0f, 0.3f, 0f));
		results.coinCross = Prefabs.Art("CoinCross", panel, new Vector3(0f, 0.3f, 0f));
		results.HisMarks = Prefabs.StaticNumber("Marks", panel, new Vector3(-1f, 0f, 0f), 2);
		results.GoalMarks = Prefabs.StaticNumber("MarkGoal", panel, new Vector3(-0.5f, 0f, 0f), 2);
		results.markTick = Prefabs.Art("MarkTick", panel, new Vector3(0f, 0f, 0f));
		results.markCross = Prefabs.Art("MarkCross", panel, new Vector3(0f, 0f, 0f));
		results.HisScore = Prefabs.Score(Prefabs.StaticNumber("Score", panel, new Vector3(1.2f, 0.6f, 0f), 5));
		results.HisTime = Prefabs.StaticNumber("Time", panel, new Vector3(1.2f, 0.3f, 0f), 3);
		results.timeTick = Prefabs.Art("TimeTick", panel, new Vector3(1.6f, 0.3f, 0f));
		results.timeCross = Prefabs.Art("TimeCross", panel, new Vector3(1.6f, 0.3f, 0f));
		results.HisKing = Prefabs.Art("King", panel, new Vector3(1.6f, 0f, 0f));
		results.ScoreStatementsFailureSuccess = new[] { Prefabs.Art("ScoreFailed", panel, new Vector3(1.2f, 0.9f, 0f)), Prefabs.Art("ScoreMet", panel, new Vector3(1.2f, 0.9f, 0f)) };
		string[] places = { "First", "Second", "Third", "Fourth" };
		results.PositionsSignifiersFirstToLast = new GameObject[places.Length];
		results.PositionStatementsFirstToLast = new GameObject[places.Length];
		for (int i = 0; i < places.Length; i++) {
			results.PositionsSignifiersFirstToLast[i] = Prefabs.Art(places[i] + "Place", panel, new Vector3(-1.5f, -0.5f, 0f));
			results.PositionStatementsFirstToLast[i] = Prefabs.Art(places[i] + "Statement", panel, new Vector3(0f, -0.5f, 0f));
		}

		// Along the top of the screen, clear of the start button and the controls.
		Prefabs.Button("RestartButton", panel, new Vector3(-1.2f, 1.2f, 0f), Action.RestartGame);
		Prefabs.Button("MenuButton", panel, new Vector3(0f, 1.2f, 0f), Action.LoadLevelSelect);
		results.NextLevelButton = Prefabs.Button("NextLevelButton", panel, new Vector3(1.2f, 1.2f, 0f), Action.NextLevel).gameObject;

		// Not touched: it presses itself when the player's race ends.
		GameObject activator = new GameObject("EndGameButtonActivator");
		activator.transform.parent = panel;
		ButtonStateControls end = activator.AddComponent<ButtonStateControls>();
		end.DoTheseActions = new List<Action> { Action.ChangeAudioToEnd };
		end.DownAnimate = Prefabs.Still();
		end.ReleaseAnimate = Prefabs.Still();
		end.SwitchFromCameras = new List<Camera>();
		end.SwitchToCameras = new List<Camera> { camera };
		end.ButtonActionDelay = 1f;
		activator.AddComponent<EndGameButtonActivator>();
	}

	// Ground with pickups, a checkpoint, a ramp, a jump zone for the AI, a loop, a split into the
	// upper and bottom lanes, a second checkpoint and the finish.
	static Transform Track(bool finish) {
		Transform track = new GameObject("Track").transform;
		for (float z = -2f; z < 110f; z += 28f)
			Ground(track, z, z + 28f);

		for (int i = 0; i < 5; i++) {
			PickUp(track, PickUpObject.PickUpType.Coin, 0f, 8f + i, 10);
			PickUp(track, PickUpObject.PickUpType.Coin, 0.35f, 10f + i, 10);
		}
		for (int i = 0; i < 3; i++)
			PickUp(track, PickUpObject.PickUpType.Orb, -0.35f + 0.35f * i, 20f + 2f * i, 50);
		PickUp(track, PickUpObject.PickUpType.Mark, 0f, 35f, 100);
		PickUp(track, PickUpObject.PickUpType.Mark, -0.35f, 75f, 100);

		CheckPoint(track, 15f);
		CheckPoint(track, 55f);

		GameObject ramp = Trigger("Ramp", track, 28f, new Vector3(1.2f, 0.1f, 1f));
		ramp.transform.rotation = Quaternion.Euler(-20f, 0f, 0f);
		ramp.AddComponent<RampBoostAlt>().SpeedIncrease = 4f;

		Trigger("JumpZone", track, 42f, new Vector3(1.2f, 1f, 0.5f)).AddComponent<AiAreaMechanic>().MyZoneType = Zone.JumpZone;

		// A loop the racers go round at the speed they come in with.
		GameObject loop = Trigger("Loop", track, 50.3f, new Vector3(1.2f, 1f, 0.2f));
		loop.AddComponent<AiAreaMechanic>().MyZoneType = Zone.PathStart;
		List<Vector3> nodes = new List<Vector3> { new Vector3(0f, 0.05f, 50.5f) };
		for (int angle = -90; angle <= 270; angle += 45)
			nodes.Add(new Vector3(0f, 0.5f + 0.45f * Mathf.Sin(angle * Mathf.Deg2Rad), 51f + 0.45f * Mathf.Cos(angle * Mathf.Deg2Rad)));
		nodes.Add(new Vector3(0f, 0.05f, 52f));
		Path(loop, CharacterBaseMovement.LanePosition.Center, 4f, nodes);

		// A split: an up trick takes the upper lane, a down trick the bottom one; the AI go up.
		GameObject split = Trigger("Split", track, 65f, new Vector3(1.2f, 1f, 0.2f));
		split.AddComponent<AiAreaMechanic>().MyZoneType = Zone.SplitStart;
		SplitPathsDecision decision = split.AddComponent<SplitPathsDecision>();
		decision.isAiTrigger = true;
		decision.LeadsToUpper = Path(new GameObject("UpperPath"), CharacterBaseMovement.LanePosition.Upper, 1.3f,
			new List<Vector3> { new Vector3(0f, 0.05f, 65.2f), new Vector3(-0.35f, 0.05f, 66.5f) });
		decision.LeadsToBottom = Path(new GameObject("BottomPath"), CharacterBaseMovement.LanePosition.Bottom, 1.3f,
			new List<Vector3> { new Vector3(0f, 0.05f, 65.2f), new Vector3(0.35f, 0.05f, 66.5f) });

		if (finish)
			Trigger("Finish", track, 95f, new Vector3(1.2f, 2f, 0.5f)).AddComponent<AiAreaMechanic>().MyZoneType = Zone.EndRace;
		return track;
	}

	static void Ground(Transform track, float from, float to) {
		GameObject ground = Prefabs.Art("Ground", track, new Vector3(0f, -0.1f, (from + to) / 2f));
		ground.AddComponent<BoxCollider>().size = new Vector3(1.2f, 0.2f, to - from);
	}

	public static GameObject Trigger(string name, Transform track, float z, Vector3 size) {
		GameObject go = Prefabs.Art(name, track, new Vector3(0f, size.y / 2f, z));
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		return go;
	}

	static void PickUp(Transform track, PickUpObject.PickUpType type, float x, float z, int points) {
		GameObject go = Prefabs.Art(type.ToString(), track, new Vector3(x, 0.1f, z));
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = 0.1f;
		PickUpObject pickUp = go.AddComponent<PickUpObject>();
		pickUp.MyPickUpType = type;
		pickUp.AddPointsToScoreOrSlowDownTime = points;
		pickUp.PickUpAutoDestroyParticles = new EmitterObjects[0];
		pickUp.PickUpAutoDestroyMeshes = new OneShotObjects[0];
	}

	static void CheckPoint(Transform track, float z) {
		CheckPointRespawn checkPoint = Trigger("CheckPoint", track, z, new Vector3(1.2f, 1f, 0.2f)).AddComponent<CheckPointRespawn>();
		checkPoint.PlaySound = new AudioClip { name = "checkpoint" };
	}

	// A path whose nodes are the object's children, in order.
	static SetPathTween Path(GameObject go, CharacterBaseMovement.LanePosition lane, float traverse, List<Vector3> nodes) {
		foreach (Vector3 node in nodes) {
			Transform t = new GameObject("Node").transform;
			t.parent = go.transform;
			t.position = node;
		}
		SetPathTween path = go.AddComponent<SetPathTween>();
		path.LaneSwitchToPath = lane;
		path.TraversePathAtSpeed = traverse;
		return path;
	}
}
