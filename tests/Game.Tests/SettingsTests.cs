/*
 * Checks that saved progress reaches the menu: the cheat record on a level button, the greyed-out
 * champion and stage buttons, and the switchers that follow the chosen champion. Each test first
 * resets Host and then calls SpeedBlazersSettings.GenerateInstance, so every test starts from a
 * fresh settings state. The helpers build level buttons inside Host.Build, with still animations
 * and empty camera lists so that pressing a button needs no scene. Shown turns a level button's
 * visible pieces into a single string that one assert can compare.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Action = ButtonStateControls.ButtonActionsType;

public class SettingsTests
{
	/// <summary>
	/// Names each new object by its index, "0", "1" and so on, so a list's order can be read back.
	/// </summary>
	internal static List<GameObject> Objects(int count)
	{
		return Enumerable.Range(0, count).Select(i => new GameObject(i.ToString())).ToList();
	}

	/// <summary>
	/// The object's name and AccessLevelValue are both the given value, so a button stands for the
	/// champion or stage it names.
	/// </summary>
	internal static ButtonStateControls Button(string value, params Action[] actions)
	{
		ButtonStateControls button = new GameObject(value).AddComponent<ButtonStateControls>();
		button.AccessLevelValue = value;
		button.DoTheseActions = actions.ToList();
		button.SwitchFromCameras = new List<Camera>();
		button.SwitchToCameras = new List<Camera>();
		button.DownAnimate = Prefabs.Still();
		button.ReleaseAnimate = Prefabs.Still();
		return button;
	}

	internal static LevelButtonController LevelButton(string level)
	{
		// Puts the level controller on the same object as a button whose value is the level
		// number. It gets nine stage panels and an inactive/active pair for each indicator.
		LevelButtonController icon = Button(level).gameObject.AddComponent<LevelButtonController>();
		icon.StagePanelsDisabledLast = Objects(9);
		icon.OrbInactiveThenActive = Objects(2);
		icon.CoinInactiveThenActive = Objects(2);
		icon.MarkInactiveThenActive = Objects(2);
		icon.TimeInactiveThenActive = Objects(2);
		icon.KingCrown = new GameObject("crown");
		icon.Number = new GameObject("number");
		return icon;
	}

	// Stage panel, orb, coin, mark and time indicators (-1: none shown), crown, number.
	internal static string Shown(LevelButtonController icon)
	{
		List<GameObject>[] lists = { icon.StagePanelsDisabledLast, icon.OrbInactiveThenActive, icon.CoinInactiveThenActive, icon.MarkInactiveThenActive, icon.TimeInactiveThenActive };
		// FindIndex returns the first active object in each list. For example, "0 1 1 1 1 True
		// True" means the first stage panel is shown, the active half of every pair is shown, and
		// the crown and number are visible.
		return string.Join(" ", lists.Select(l => l.FindIndex(g => g.activeSelf).ToString())) + " " + icon.KingCrown.activeSelf + " " + icon.Number.activeSelf;
	}

	[Fact]
	public void CheatRecordShowsOnTheLevelButtonUnsavedLevelsAndClearedGamesShowLocked()
	{
		Host.Reset();
		SpeedBlazersSettings.GenerateInstance();
		SpeedBlazersSettings.ChosenStage = "_1sky_";
		LevelButtonController icon = null;
		CheatToStage9 cheat = null;
		Host.Build(() => {
			icon = LevelButton("3");
			cheat = new GameObject("cheat").AddComponent<CheatToStage9>();
			cheat.DoTheseActions = new List<CheatToStage9.WorldToCheat> { CheatToStage9.WorldToCheat.One_HeavensRoad };
			cheat.SwitchFromCameras = new List<Camera>();
			cheat.SwitchToCameras = new List<Camera>();
			cheat.DownAnimate = Prefabs.Still();
			cheat.ReleaseAnimate = Prefabs.Still();
		});
		// The cheat acts only when its button is activated; the 0.1 s run lets the level button
		// take in the change.
		cheat.ButtonActivation();
		Host.Run(0.1f);
		SpeedBlazersSettings.ChosenChampion = "1axel";
		Assert.Equal("0 1 1 1 1 True True", Shown(icon));
		// An unsaved stage shows the last panel (index 8) and no indicators.
		icon.SetLevelIcon("1axel", "_2texas_");
		Assert.Equal("8 -1 -1 -1 -1 False False", Shown(icon));
		// Clearing the game keeps the button locked, but the record for the key built from "1axel"
		// and "_1sky_" still reads Unlocked 1.
		SpeedBlazersSettings.ClearGame();
		SpeedBlazersSettings.ChosenChampion = "1axel";
		Assert.Equal("8 -1 -1 -1 -1 False False", Shown(icon));
		Assert.Equal(1, SpeedBlazersSettings.ObtainKeyInformation("1axel_1sky_0").Unlocked);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MenuGreysOutChampionsAndStagesNotYetAvailable()
	{
		Host.Reset();
		// Only the second stored flag is true, and MenuButtonDisabler reads these flags when it
		// starts.
		PlayerPrefsX.SetBoolArray("_settings", false, true, false, false, false, false, false, false);
		SpeedBlazersSettings.GenerateInstance();
		List<ButtonStateControls> buttons = new List<ButtonStateControls>();
		Host.Build(() => {
			Transform menu = new GameObject("menu").AddComponent<MenuButtonDisabler>().transform;
			foreach (string value in new[] { "1axel", "2colton", "3trixie", "_2texas_", "_8inferno_", "4" }) {
				ButtonStateControls button = Button(value);
				// Each button gets its own material so its colour can be checked for grey.
				button.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprite"));
				button.transform.parent = menu;
				buttons.Add(button);
			}
		});
		// Gives the disabler enough time to repaint the buttons.
		Host.Run(2.1f);
		// The first champion and stage are always available.
		Assert.Equal("False False True False True False", string.Join(" ", buttons.Select(b => b.renderer.material.color == Color.gray)));
	}

	[Fact]
	public void ChoosingAChampionReachesTheModelAndStatsSwitchers()
	{
		Host.Reset();
		SpeedBlazersSettings.GenerateInstance();
		// Trixie available: a champion not yet available is not chosen.
		SpeedBlazersSettings.CheatUnlockAll();
		SpeedBlazersSettings.ChosenChampion = "1axel";
		CharacterSelectSwitcher models = null;
		GameObject[] panels = null;
		ButtonStateControls trixie = null;
		Host.Build(() => {
			// There are eight models and eight stats panels, and a champion's position is its
			// index in these lists.
			models = new GameObject("models").AddComponent<CharacterSelectSwitcher>();
			IdleMenuState state = models.gameObject.AddComponent<IdleMenuState>();
			state.EnterAnimate = Prefabs.Still();
			state.LeaveAnimate = Prefabs.Still();
			models.CharacterObjects = Objects(8);
			CharacterStatsSwitcher stats = new GameObject("stats").AddComponent<CharacterStatsSwitcher>();
			stats.CharacterStatsByUnlock = panels = Objects(8).ToArray();
			// Empty arrays leave the stats switcher nothing to update except its panels.
			stats.AmmountOfLevelsEndNumbers = new StaticNumberVisualizer[0];
			stats.AnimationStatesToRun = new IdleMenuState[0];
			trixie = Button("3trixie", Action.NewCharacter);
		});
		Host.Run(0.2f);
		// "1axel" shows panel 0 before any press.
		Assert.Equal(0, panels.ToList().FindIndex(p => p.activeSelf));
		trixie.ButtonActivation();
		Host.Run(1.2f);
		Assert.Equal("3trixie", SpeedBlazersSettings.ChosenChampion);
		// "3trixie" leaves only index 2 active in both lists, where "1axel" had left index 0.
		Assert.Equal(new[] { 2 }, models.CharacterObjects.Where(g => g.activeSelf).Select(g => models.CharacterObjects.IndexOf(g)));
		Assert.Equal(new[] { 2 }, panels.Where(p => p.activeSelf).Select(p => System.Array.IndexOf(panels, p)));
		Assert.Empty(Host.Errors);
	}
}
