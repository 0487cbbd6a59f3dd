/*
 * Drives level loading and the race's start and results screens through MailBox events and
 * SpeedBlazersSettings. Level registers a scene holding a level's goals, statistics and pickups.
 * Race loads that scene, builds the results screen by reflection, replays the player's pickups and
 * score, and then ends the race, after which the tests read the screen's numbers, ticks and
 * buttons and the records saved under each champion-and-level key. The loading tests instead
 * register scenes that each hold one ButtonStateControls, and follow
 * GuiSplashScreen.CurrentLevelName.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Action = ButtonStateControls.ButtonActionsType;
using PickUp = PickUpObject.PickUpType;

public class LevelLoadingTests
{
	/// <summary>
	/// A static number display whose placeholders are places objects from SettingsTests.Objects,
	/// parented under it so they move with it.
	/// </summary>
	static StaticNumberVisualizer Number(int places)
	{
		StaticNumberVisualizer number = new GameObject("number").AddComponent<StaticNumberVisualizer>();
		number.ZeroNumbers = SettingsTests.Objects(places);
		number.ZeroNumbers.ForEach(z => z.transform.parent = number.transform);
		return number;
	}

	// A stage level as its scene holds it: goals 500 points in 90 seconds, and these pickups.
	static void Level(string level, params PickUp[] pickUps)
	{
		// Registering only stores the builder; these objects exist once Host.LoadScene loads the
		// level.
		Host.RegisterScene(level, () => {
			Prefabs.Digits();
			CharacterInformation info = new GameObject("info").AddComponent<CharacterInformation>();
			info.PerLevelCharacterSpeeds.Add(new CharacterInformation.CharacterSpeeds(level) { TargetScore = 500, TargetTime = 90 });
			new GameObject("statistics").AddComponent<NewLevelStatistics>();
			foreach (PickUp type in pickUps) {
				PickUpObject pickUp = new GameObject(type.ToString()).AddComponent<PickUpObject>();
				pickUp.MyPickUpType = type;
				pickUp.PickUpAutoDestroyParticles = new EmitterObjects[0];
				pickUp.PickUpAutoDestroyMeshes = new OneShotObjects[0];
			}
		});
	}

	[Fact]
	public void LoadButtonsLoadTheirScenesBetweenLoadingEventsAndCurrentLevelNameFollows()
	{
		Host.Reset();
		Host.Build(() => new GameObject("splash").AddComponent<GuiSplashScreen>());
		SpeedBlazersSettings.GenerateInstance();
		// Every stage and level open: locked ones are not chosen or loaded.
		SpeedBlazersSettings.CheatUnlockAll();
		// The stage is set before any load because the level button combines it with its own name,
		// so button "3" loads "_2texas_3".
		SpeedBlazersSettings.ChosenStage = "_2texas_";
		List<string> loading = new List<string>();
		ButtonStateControls button = null;
		foreach (string scene in new[] { "Main_Menu_Android", "_2texas_3" })
			Host.RegisterScene(scene, () => {
				// Each scene's build subscribes to both loading events, tagging every entry with
				// the level name current at the moment the event fires.
				MailBox.Instance.LoadingBegun += () => loading.Add("begun " + GuiSplashScreen.CurrentLevelName);
				MailBox.Instance.LoadingEnded += () => loading.Add("ended " + GuiSplashScreen.CurrentLevelName);
				// A level button holds its level; the menu button its scene.
				button = scene == "_2texas_3" ? SettingsTests.Button("x", Action.LoadMainMenu) : SettingsTests.Button("3", Action.NewLevel, Action.LoadLevel);
			});
		Host.LoadScene("Main_Menu_Android");
		button.ButtonActivation();
		Host.Run(0.1f);
		Assert.Equal("_2texas_3", GuiSplashScreen.CurrentLevelName);
		button.ButtonActivation();
		Host.Run(0.1f);
		// In both directions LoadingBegun fires while the old level's name is still current, and
		// LoadingEnded fires after the new name is set.
		Assert.Equal(new[] { "begun Main_Menu_Android", "ended _2texas_3", "begun _2texas_3", "ended Main_Menu_Android" }, loading);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NextLevelFollowsTheLevelOrderIntoTheNextStage()
	{
		Host.Reset();
		Host.Build(() => new GameObject("splash").AddComponent<GuiSplashScreen>());
		SpeedBlazersSettings.GenerateInstance();
		SpeedBlazersSettings.CheatUnlockAll();
		foreach (string scene in new[] { "_1sky_3", "_1sky_4", "_1sky_9", "_2texas_0" })
			Host.RegisterScene(scene, () => SettingsTests.Button("next", Action.NextLevel));
		// _1sky_3 moves on to _1sky_4 within its stage, while _1sky_9, the stage's last level,
		// moves on to the next stage's _2texas_0.
		Host.LoadScene("_1sky_3");
		Object.FindObjectOfType<ButtonStateControls>().ButtonActivation();
		Host.Run(0.1f);
		Assert.Equal("_1sky_4", GuiSplashScreen.CurrentLevelName);
		Host.LoadScene("_1sky_9");
		Object.FindObjectOfType<ButtonStateControls>().ButtonActivation();
		Host.Run(0.1f);
		Assert.Equal("_2texas_0", GuiSplashScreen.CurrentLevelName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RaceSetUpAnnouncesTheGoalsToTheStartScreenAndTheTrackers()
	{
		Host.Reset();
		// Two orbs, three coins, a mark and a bomb; the start screen's counts must match these.
		Level("_1sky_3", PickUp.Orb, PickUp.Orb, PickUp.Coin, PickUp.Coin, PickUp.Coin, PickUp.Mark, PickUp.Bomb);
		ObtainStartGameStats start = null;
		StaticNumberVisualizer score = null, bombs = null;
		Host.LoadScene("_1sky_3");
		Host.Build(() => {
			start = new GameObject("start").AddComponent<ObtainStartGameStats>();
			start.HisOrbs = Number(3);
			start.HisCoins = Number(3);
			start.HisMarks = Number(3);
			start.HisTime = Number(3);
			score = Number(4);
			start.HisScore = score.gameObject.AddComponent<CommaNumberWrapper>();
			TrackerFlipIn tracker = new GameObject("bombs").AddComponent<TrackerFlipIn>();
			tracker.ChoosePickUpType = PickUp.Bomb;
			IdleMenuState state = tracker.gameObject.AddComponent<IdleMenuState>();
			state.EnterAnimate = Prefabs.Still();
			state.LeaveAnimate = Prefabs.Still();
			bombs = Number(2);
			// The tracker's bomb count is the StaticNumberVisualizer placed under it; the
			// DynamicNumberVisualizer under it is given places but is not asserted.
			bombs.transform.parent = tracker.transform;
			DynamicNumberVisualizer collected = new GameObject("collected").AddComponent<DynamicNumberVisualizer>();
			collected.ZeroNumbers = SettingsTests.Objects(2);
			collected.transform.parent = tracker.transform;
		});
		Host.RunFrame();
		// As CharacterSpawners does once the racers stand at the start.
		MailBox.Instance.InvokeGamePlayersSpawned();
		// The counts come from the scene's pickups, 500 comes from TargetScore, and 130 is the
		// 90-second TargetTime shown as minutes and seconds (1:30).
		Assert.Equal(new[] { 2, 3, 1, 500, 130, 1 }, new[] { start.HisOrbs, start.HisCoins, start.HisMarks, score, start.HisTime, bombs }.Select(n => n.VisualNumber));
		Assert.Empty(Host.Errors);
	}

	// The results screen of a level with two orbs, a coin and a mark, after a race that the player
	// ends in position with these pickups and score.
	static ObtainEndGameStats Race(string level, int position, int score, params PickUp[] taken)
	{
		Level(level, PickUp.Orb, PickUp.Orb, PickUp.Coin, PickUp.Mark);
		Host.LoadScene(level);
		ObtainEndGameStats end = null;
		Host.Build(() => {
			new GameObject("tags").AddComponent<TagMaster>().PlayerPosition = position;
			end = new GameObject("end").AddComponent<ObtainEndGameStats>();
			// Every public StaticNumberVisualizer field gets a three-place display and every
			// GameObject field gets a named object, so the screen has no unset references;
			// HisScore is then replaced by a four-place comma wrapper.
			foreach (FieldInfo field in typeof(ObtainEndGameStats).GetFields())
				if (field.FieldType == typeof(StaticNumberVisualizer))
					field.SetValue(end, Number(3));
				else if (field.FieldType == typeof(GameObject))
					field.SetValue(end, new GameObject(field.Name));
			end.HisScore = Number(4).gameObject.AddComponent<CommaNumberWrapper>();
			end.ScoreStatementsFailureSuccess = SettingsTests.Objects(2).ToArray();
			end.PositionsSignifiersFirstToLast = SettingsTests.Objects(4).ToArray();
			end.PositionStatementsFirstToLast = SettingsTests.Objects(4).ToArray();
		});
		// One frame passes before any event so that the results screen has started; the score is
		// then written straight into NewLevelStatistics before the race ends.
		Host.RunFrame();
		// As PickUpObject does for the player's pickups, and ScoreSpawner for the player's score.
		foreach (PickUp type in taken)
			MailBox.Instance.InvokeRecievedPickUp(type, 10);
		NewLevelStatistics.Instance.ScoreCollected = score;
		// The tests that call Race choose "1axel", the same name this event carries.
		MailBox.Instance.InvokePlayerRaceEnds("1axel-Player");
		return end;
	}

	static string Ticks(ObtainEndGameStats end)
	{
		// Reads the orb, coin, mark and time ticks in that order, "+" for shown and "-" for
		// hidden, so "++-+" means every goal except the mark.
		return string.Concat(new[] { end.orbTick, end.coinTick, end.markTick, end.timeTick }.Select(t => t.activeSelf ? "+" : "-"));
	}

	[Fact]
	public void WinShowsTheResultsSavesTheRecordAndOpensTheNextLevel()
	{
		Host.Reset();
		SpeedBlazersSettings.GenerateInstance();
		SpeedBlazersSettings.ChosenChampion = "1axel";
		SpeedBlazersSettings.ChosenStage = "_1sky_";
		// Position 0 is a win; taking both orbs and the coin but not the mark misses one goal, so
		// the crown stays hidden while the next level opens.
		ObtainEndGameStats end = Race("_1sky_3", 0, 600, PickUp.Orb, PickUp.Orb, PickUp.Coin);
		Assert.Equal(new[] { 2, 1, 0, 130 }, new[] { end.HisOrbs, end.HisCoins, end.HisMarks, end.HisTime }.Select(n => n.VisualNumber));
		Assert.Equal("++-+", Ticks(end));
		Assert.False(end.HisKing.activeSelf);
		Assert.True(end.NextLevelButton.activeSelf);
		LevelButtonController[] icons = null;
		// The icons are built after the race, so they show the records it saved;
		// SettingsTests.Shown renders each icon as one string.
		Host.Build(() => icons = new[] { "3", "4", "5" }.Select(SettingsTests.LevelButton).ToArray());
		SpeedBlazersSettings.ChosenChampion = "1axel";
		Assert.Equal(new[] { "0 1 1 0 1 False True", "0 0 0 0 0 False True", "8 -1 -1 -1 -1 False False" }, icons.Select(SettingsTests.Shown));
		// The saved record keeps the 600 scored in this race.
		Assert.Equal(new[] { 600, 500, 1 }, SpeedBlazersSettings.ObtainKeyInformation("1axel_1sky_3").LevelScore);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AWinWithEveryGoalOnTheLastLevelCrownsAndOpensTheNextStageAndChampion()
	{
		Host.Reset();
		SpeedBlazersSettings.GenerateInstance();
		SpeedBlazersSettings.ChosenChampion = "1axel";
		// On the stage's last level, every goal plus a win earns the crown, and the stage has no
		// next level to offer.
		ObtainEndGameStats end = Race("_1sky_9", 0, 500, PickUp.Orb, PickUp.Orb, PickUp.Coin, PickUp.Mark);
		Assert.Equal("++++", Ticks(end));
		Assert.True(end.HisKing.activeSelf);
		Assert.False(end.NextLevelButton.activeSelf);
		Assert.Equal(1, SpeedBlazersSettings.ObtainKeyInformation("1axel_1sky_9").LevelKing);
		Assert.Equal(new[] { true, true, false }, PlayerPrefsX.GetBoolArray("_settings").Take(3));
		// The win unlocks the next stage for 1axel and both stages for 2colton.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { "1axel_2texas_0", "2colton_1sky_0", "2colton_2texas_0" }.Select(k => SpeedBlazersSettings.ObtainKeyInformation(k).Unlocked));
	}

	[Fact]
	public void ALossKeepsTheBestRecordAndOpensNothing()
	{
		Host.Reset();
		SpeedBlazersSettings.GenerateInstance();
		SpeedBlazersSettings.ChosenChampion = "1axel";
		// A better record is already saved, with a LevelScore of 900, so a lower score and a loss
		// must leave it as it was.
		PlayerPrefsX.SetIntArray("1axel_1sky_3", 1, 1, 0, 0, 2, 0, 1, 1, 1, 1, 1, 1, 900, 500, 1);
		// Every goal met, but no win: no crown.
		ObtainEndGameStats end = Race("_1sky_3", 1, 600, PickUp.Orb, PickUp.Orb, PickUp.Coin, PickUp.Mark);
		Assert.Equal("++++", Ticks(end));
		Assert.False(end.HisKing.activeSelf);
		Assert.False(end.NextLevelButton.activeSelf);
		SpeedBlazersSettings.LevelKeys record = SpeedBlazersSettings.ObtainKeyInformation("1axel_1sky_3");
		Assert.Equal(new[] { 0, 2, 1, 900 }, new[] { record.LevelKing, record.LevelOrbs[0], record.LevelOrbs[2], record.LevelScore[0] });
		// A loss opens nothing, so the next level stays locked.
		Assert.Equal(0, SpeedBlazersSettings.ObtainKeyInformation("1axel_1sky_4").Unlocked);
	}
}
