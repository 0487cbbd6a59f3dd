/*
 * Checks two things through the shared Host: that ten tricks by the player unlock the 10_tricks
 * achievement once and record it in PlayerPrefs, and that a language button swaps a renderer's
 * sprite sheet texture and stores the language. Each test resets the Host first. It builds its
 * objects inside Host.Build, then drives the game through MailBox events or a button press.
 * Unlocks are observed by counting how often a text reaches the console while the events run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class AchievementAndLanguageTests
{
	// The number of times the game logs the text while the action runs.
	internal static int Logged(string text, Action action)
	{
		// The console writer is swapped for a StringWriter, and the finally block puts the old one
		// back even if the action throws. Counting is Split(text).Length - 1, on non-overlapping
		// matches. For example, "Achievement a Achievement b" split on "Achievement" gives 3
		// parts, so 2. Empty output gives one part, so 0.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString().Split(text).Length - 1;
	}

	// The tracker with the player "1axel" and the AI "2colton" registered as the race does.
	static void RaceTracker()
	{
		GameObject player = null, ai = null;
		// player and ai are captured out of the lambda so that the MailBox calls below can use
		// them once Build has returned.
		Host.Build(() => {
			new GameObject("Tracker").AddComponent<TrickScorePowerTracker>();
			player = new GameObject("1axel");
			ai = new GameObject("2colton");
		});
		// Both characters are announced before player controls are assigned, so "1axel" is the
		// player and "2colton" is left as the AI.
		MailBox.Instance.InvokeNewCharacterCreated(player);
		MailBox.Instance.InvokeNewCharacterCreated(ai);
		MailBox.Instance.InvokeAssignPlayerControls(player.transform);
	}

	static void Tricks(string racer, int count)
	{
		// A count of 0 sends nothing.
		for (int i = 0; i < count; i++) MailBox.Instance.InvokeTrickComplete(racer);
	}

	[Fact]
	public void TenLandedTricksByThePlayerUnlockTheAchievementOnceAndRecordIt()
	{
		Host.Reset();
		RaceTracker();
		// The second landing after the first one must not log the unlock again.
		int unlocks = Logged("Achievement 10_tricks not reported", () => {
			Tricks("1axel", 10);
			MailBox.Instance.InvokeTrickLanded("1axel");
			MailBox.Instance.InvokeTrickLanded("1axel");
		});
		// Exactly one log of the unlock text across ten tricks and two landings.
		Assert.Equal(1, unlocks);
		Assert.Equal(1, PlayerPrefs.GetInt("10_tricks"));
	}

	[Fact]
	public void NineTricksAnAisTenAndACrashedTenUnlockNothing()
	{
		Host.Reset();
		RaceTracker();
		// Every log containing "Achievement" counts here, so any unlock message at all fails the
		// test. Three runs fail: nine player tricks then a landing is one short, ten AI tricks
		// then a landing belong to the AI, and ten player tricks end in a crash before the
		// landing.
		int unlocks = Logged("Achievement", () => {
			Tricks("1axel", 9);
			MailBox.Instance.InvokeTrickLanded("1axel");
			Tricks("2colton", 10);
			MailBox.Instance.InvokeTrickLanded("2colton");
			Tricks("1axel", 10);
			MailBox.Instance.InvokeTrickCrashed("1axel");
			MailBox.Instance.InvokeTrickLanded("1axel");
		});
		Assert.Equal(0, unlocks);
		// HasKey must be false, not merely 0, so the key must never have been written.
		Assert.False(PlayerPrefs.HasKey("10_tricks"));
	}

	static Renderer SpriteManager(string name, Material sheet)
	{
		// A SkinnedMeshRenderer, held as a Renderer, whose shared material carries the sheet
		// texture that the language swap is checked against.
		Renderer spriteManager = new GameObject(name).AddComponent<SkinnedMeshRenderer>();
		spriteManager.sharedMaterial = sheet;
		return spriteManager;
	}

	static Material Sheet(Texture texture)
	{
		// The test later checks this texture to see whether the language swap happened.
		Material sheet = new Material(Shader.Find("Sprite"));
		sheet.mainTexture = texture;
		return sheet;
	}

	static LanguageTextureController.MaterialType Type(params Texture[] byLanguage)
	{
		// The test expects a texture's position in this array to match a language number: english
		// at 0, german at 1.
		return new LanguageTextureController.MaterialType { LanguageTextures = byLanguage };
	}

	[Fact]
	public void LanguageButtonShowsTheSpriteSheetInThatLanguageAndStoresIt()
	{
		Host.Reset();
		Texture english = new Texture(), german = new Texture();
		Renderer menu = null;
		ButtonStateControls button = null;
		Host.Build(() => {
			new GameObject("Languages").AddComponent<LanguageTextureController>().MaterialTypes = new[] { Type(english, german) };
			menu = SpriteManager("Menu", Sheet(english));
			button = SettingsTests.Button("1", ButtonStateControls.ButtonActionsType.SelectLanguage);
		});
		// The button named "1" selects language 1. After one frame the menu's shared material must
		// show the texture at index 1 (german), and the stored language must be 1.
		button.ButtonActivation();
		Host.RunFrame();
		// Assert.Same checks reference identity, so the material must hold the very german Texture
		// object, not an equal one.
		Assert.Same(german, menu.sharedMaterial.mainTexture);
		Assert.Equal(1, SpeedBlazersSettings.Language);
		Assert.Empty(Host.Errors);
	}
}
