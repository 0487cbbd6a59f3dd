using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class AchievementAndLanguageTests
{
	// The number of times the game logs the text while the action runs.
	static int Logged(string text, Action action)
	{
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
		Host.Build(() => {
			new GameObject("Tracker").AddComponent<TrickScorePowerTracker>();
			player = new GameObject("1axel");
			ai = new GameObject("2colton");
		});
		MailBox.Instance.InvokeNewCharacterCreated(player);
		MailBox.Instance.InvokeNewCharacterCreated(ai);
		MailBox.Instance.InvokeAssignPlayerControls(player.transform);
	}

	static void Tricks(string racer, int count)
	{
		for (int i = 0; i < count; i++) MailBox.Instance.InvokeTrickComplete(racer);
	}

	[Fact]
	public void TenLandedTricksByThePlayerUnlockTheAchievementOnceAndRecordIt()
	{
		Host.Reset();
		RaceTracker();
		int unlocks = Logged("Achievement 10_tricks not reported", () => {
			Tricks("1axel", 10);
			MailBox.Instance.InvokeTrickLanded("1axel");
			MailBox.Instance.InvokeTrickLanded("1axel");
		});
		Assert.Equal(1, unlocks);
		Assert.Equal(1, PlayerPrefs.GetInt("10_tricks"));
	}

	[Fact]
	public void NineTricksAnAisTenAndACrashedTenUnlockNothing()
	{
		Host.Reset();
		RaceTracker();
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
		Assert.False(PlayerPrefs.HasKey("10_tricks"));
	}

	[Fact]
	public void EverySceneAsksForTheGameCenterInstanceButOneLivesOnAndSignsInOnce()
	{
		Host.Reset();
		Host.RegisterScene("menu", () => {
			PlatformSpecificCreator creator = new GameObject("Creator").AddComponent<PlatformSpecificCreator>();
			creator.SpawnAlwaysObjects = false;
			creator.SpawnAspectSpecificObjects = false;
		});
		int signIns = Logged("authenticateLocalPlayer", () => {
			Host.LoadScene("menu");
			Host.LoadScene("menu");
		});
		Assert.Single(UnityEngine.Object.FindObjectsOfType<GameCenterController>());
		Assert.Equal(1, signIns);
	}

	static Renderer SpriteManager(string name, Material sheet)
	{
		Renderer spriteManager = new GameObject(name).AddComponent<SkinnedMeshRenderer>();
		spriteManager.sharedMaterial = sheet;
		return spriteManager;
	}

	static Material Sheet(Texture texture)
	{
		Material sheet = new Material(Shader.Find("Sprite"));
		sheet.mainTexture = texture;
		return sheet;
	}

	static LanguageTextureController.MaterialType Type(params Texture[] byLanguage)
	{
		return new LanguageTextureController.MaterialType { LanguageTextures = byLanguage };
	}

	static ObjectAnimation Still()
	{
		return new ObjectAnimation { MyMovement = new MovementAnimation(), MyScaling = new ScaleAnimation(), MyRotation = new RotateAnimation(), MyColor = new ColorAnimation(), MyFade = new FadeAnimation() };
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
			button = new GameObject("German").AddComponent<ButtonStateControls>();
			button.DoTheseActions = new List<ButtonStateControls.ButtonActionsType> { ButtonStateControls.ButtonActionsType.SelectLanguage };
			button.AccessLevelValue = "1";
			button.SwitchFromCameras = new List<Camera>();
			button.SwitchToCameras = new List<Camera>();
			button.DownAnimate = Still();
			button.ReleaseAnimate = Still();
		});
		button.ButtonActivation();
		Host.RunFrame();
		Assert.Same(german, menu.sharedMaterial.mainTexture);
		Assert.Equal(1, SpeedBlazersSettings.Language);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EachSheetTakesItsOwnLanguageTextureFadedCopiesTooOtherTexturesStay()
	{
		Host.Reset();
		Texture menuEn = new Texture(), menuDe = new Texture(), hudEn = new Texture(), hudDe = new Texture(), road = new Texture();
		Renderer menu = null, faded = null, hud = null, track = null;
		Host.Build(() => {
			new GameObject("Languages").AddComponent<LanguageTextureController>().MaterialTypes = new[] { Type(menuEn, menuDe), Type(hudEn, hudDe) };
			Material menuSheet = Sheet(menuEn);
			menu = SpriteManager("Menu", menuSheet);
			faded = SpriteManager("Faded menu", menuSheet);
			hud = SpriteManager("Hud", Sheet(hudEn));
			track = SpriteManager("Track", Sheet(road));
		});
		// A fade (SpriteManagerFadeIn) gives this manager its own copy of the sheet.
		faded.material.color = new Color(1f, 1f, 1f, 0.5f);
		LanguageTextureController controller = LanguageTextureController.Instance;
		controller.AssignMaterialTypesSpriteManager();
		controller.ChangeSpriteManagerTextures(1);
		Assert.Same(menuDe, menu.sharedMaterial.mainTexture);
		Assert.Same(menuDe, faded.sharedMaterial.mainTexture);
		Assert.Same(hudDe, hud.sharedMaterial.mainTexture);
		Assert.Same(road, track.sharedMaterial.mainTexture);
		// A sheet already shown in another language is still found.
		controller.AssignMaterialTypesSpriteManager();
		controller.ChangeSpriteManagerTextures(0);
		Assert.Same(menuEn, faded.sharedMaterial.mainTexture);
		Assert.Same(hudEn, hud.sharedMaterial.mainTexture);
	}
}
