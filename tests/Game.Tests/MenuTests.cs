/*
 * Checks menu behaviour: the unlock announcement, HUD objects that enter on configuration and
 * power-bar events, locked choices, the language kept across loads, and turning the champion model
 * by swipe. Some tests build small scenes of their own; the rest load Main_Menu_Android through
 * Menu and drive it with Tap, which touches one screen pixel and then gives the menu a second to
 * respond.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class MenuTests {
		/// <summary>
		/// A mesh with its own Sprite-shader material, so its alpha can be read per object.
		/// </summary>
		static MeshRenderer Mesh(string name) {
			MeshRenderer mesh = new GameObject(name).AddComponent<MeshRenderer>();
			mesh.sharedMaterial = new Material(Shader.Find("Sprite"));
			return mesh;
		}

		[Fact]
		public void TheLastUnlockIsAnnouncedThreeSecondsInWithItsPersonFadedIn() {
			Host.Reset();
			// Only the third unlock is flagged, so only the person at index 2 is expected to fade
			// in.
			SpeedBlazersSettings.ShowUnlockScreen = new[] { false, false, true };
			FadeInAchievement unlocks = null;
			Host.Build(() => {
				unlocks = new GameObject("unlocks").AddComponent<FadeInAchievement>();
				unlocks.ThisCamera = new GameObject("ui").AddComponent<Camera>();
				unlocks.ThisCamera.enabled = false;
				for (int i = 0; i < 3; i++) {
					MaterialAnimator material = new GameObject("material").AddComponent<MaterialAnimator>();
					material.ChosenMaterial = new Material(Shader.Find("Sprite"));
					material.MaterialAnimation = new FadeAnimation();
					unlocks.AnimateMaterials[i] = material;
					unlocks.AnimatePanels[i] = Mesh("panel");
					unlocks.AnimatePeople[i] = Mesh("person");
				}
			});
			// At 2.9 s nothing has happened yet; by 2.9 + 1.5 = 4.4 s the camera is on and the
			// person's alpha is 1.
			Host.Run(2.9f);
			Assert.False(unlocks.ThisCamera.enabled);
			Assert.Equal(0f, unlocks.AnimatePeople[2].material.color.a);
			Host.Run(1.5f);
			Assert.True(unlocks.ThisCamera.enabled);
			Assert.Equal(1f, unlocks.AnimatePeople[2].material.color.a);
			// Unlocks not announced keep their panel hidden.
			Assert.False(unlocks.AnimatePanels[0].gameObject.active);
			Assert.Empty(Host.Errors);
		}

		/// <summary>
		/// An animation that only moves, by the given offset, over 0.5 s; all its other parts are
		/// empty animations.
		/// </summary>
		static ObjectAnimation Move(Vector3 offset) {
			return new ObjectAnimation { MyMovement = new MovementAnimation { MoveTween = MasterTween.PositionTween.MoveTo, ToPoint = offset, OverTime = .5f },
				MyScaling = new ScaleAnimation(), MyRotation = new RotateAnimation(), MyColor = new ColorAnimation(), MyFade = new FadeAnimation() };
		}

		// A HUD object of the camera that enters at the origin and leaves 10 up.
		static IdleMenuState Hud(string name, Camera camera) {
			IdleMenuState idle = new GameObject(name).AddComponent<IdleMenuState>();
			idle.ActiveCamera = camera;
			idle.EnterAnimate = Move(Vector3.zero);
			idle.LeaveAnimate = Move(Vector3.up * 10f);
			return idle;
		}

		[Fact]
		public void ConfigureAndSuperObjectsStartHiddenAndEnterOnTheirEvent() {
			Host.Reset();
			// The power-bar event below carries the same name as PlayerName.
			PlayerControls.PlayerName = "1axel";
			IdleMenuState configure = null, super = null;
			Host.Build(() => {
				Camera camera = new GameObject("hud").AddComponent<Camera>();
				configure = Hud("configure", camera);
				configure.gameObject.AddComponent<AnimateObjectOnConfigure>();
				super = Hud("super", camera);
				super.gameObject.AddComponent<AnimateObjectOnSuper>();
			});
			// Before any event, both objects sit at their leave position, 10 up.
			Host.Run(1f);
			Assert.Equal(10f, configure.transform.position.y, 3);
			Assert.Equal(10f, super.transform.position.y, 3);
			MailBox.Instance.InvokeEnteredConfiguration();
			MailBox.Instance.InvokeAnnouncePowerBarFull("1axel");
			Host.Run(1f);
			Assert.Equal(0f, configure.transform.position.y, 3);
			Assert.Equal(0f, super.transform.position.y, 3);
			Assert.Empty(Host.Errors);
		}

		// The example's menu on a new save, on its main screen, with no unlock to announce.
		static void Menu() {
			Program.SetUp(null);
			MainMenuStateSwitcher.LoadLevelState = false;
			SpeedBlazersSettings.ShowUnlockScreen = new bool[3];
			Host.LoadScene("Main_Menu_Android");
			// The champion and stage are set after the load, so each test starts from 1axel and
			// _1sky_.
			SpeedBlazersSettings.ChosenChampion = "1axel";
			SpeedBlazersSettings.ChosenStage = "_1sky_";
		}

		// A touch at the screen's pixel, then a second for the menu to move on.
		static void Tap(float x, float y) {
			ExampleTests.Tap(0, new Vector2(x, y));
			Host.Run(1f);
		}

		[Fact]
		public void LockedChampionsStagesAndLevelsCannotBeChosenOrPlayed() {
			Menu();
			Tap(480f, 400f);
			// The grey 2colton, then the grey _2texas_.
			Tap(380f, 420f);
			Tap(380f, 420f);
			Assert.Equal("1axel _1sky_", SpeedBlazersSettings.ChosenChampion + " " + SpeedBlazersSettings.ChosenStage);
			// Level 5, locked, then level 0.
			Tap(160f, 220f);
			// A tap on a locked level leaves the menu scene loaded.
			Assert.Equal("Main_Menu_Android", Application.loadedLevelName);
			Tap(160f, 420f);
			Assert.Equal("_1sky_0", Application.loadedLevelName);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AWinOnAStagesLastLevelIsAnnouncedInTheMenuOnceARun() {
			Menu();
			// A won race on the stage's last level, ended as the race ends it.
			Host.LoadScene("_1sky_9");
			// 1.5 s lets the race scene start before the player is placed first and the race is
			// ended.
			Host.Run(1.5f);
			Object.FindObjectOfType<TagMaster>().PlayerPosition = 0;
			MailBox.Instance.InvokePlayerRaceEnds("1axel-Player");
			Host.LoadScene("Main_Menu_Android");
			FadeInAchievement unlocks = Object.FindObjectOfType<FadeInAchievement>();
			// 4.5 s is past the wait before the announcement appears.
			Host.Run(4.5f);
			Assert.True(unlocks.ThisCamera.enabled);
			// The new stage and champion, with the items they share.
			Assert.Equal(new[] { true, true, false }, unlocks.AnimatePanels.Select(p => p.gameObject.activeSelf));
			Assert.Equal(1f, unlocks.AnimateGeneric[0].material.color.a);
			// A touch once the wait is over closes it; the next menu shows none.
			Host.Run(2f);
			Tap(480f, 520f);
			Assert.False(unlocks.ThisCamera.enabled);
			// The same run loads the menu again with no new win, and after the same 4.5 s the
			// camera stays off.
			Host.LoadScene("Main_Menu_Android");
			Host.Run(4.5f);
			Assert.False(Object.FindObjectOfType<FadeInAchievement>().ThisCamera.enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheChosenLanguageStaysWhenTheMenuLoadsAgain() {
			// Starting from language 0 makes the tap at (720, 80) the change that has to survive
			// the reloads.
			SpeedBlazersSettings.Language = 0;
			Menu();
			Tap(720f, 80f);
			// A race, then back to the menu.
			Host.LoadScene("_1sky_0");
			Host.LoadScene("Main_Menu_Android");
			Host.RunFrame();
			// After a race scene and a fresh menu load, the logo still uses the chosen language's
			// texture.
			Assert.Equal("menu_japanese", GameObject.Find("Logo").GetComponent<MeshRenderer>().sharedMaterial.mainTexture.name);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ASwipeStillTurnsTheChampionModelAfterLongPlay() {
			Menu();
			CustomMenuRotating model = null;
			Host.Build(() => {
				model = new GameObject("1axelModel").AddComponent<CustomMenuRotating>();
				model.ActiveCamera = GameObject.Find("ChampionCamera").GetComponent<Camera>();
			});
			// Past 1 / AccelerationDegredation seconds of play.
			Host.RunFrame(1000f);
			Tap(480f, 400f);
			Quaternion before = model.transform.rotation;
			// A 200-pixel horizontal swipe over three frames (Began, Moved, Ended) must still turn
			// the model by more than 5 degrees.
			Host.SetTouch(0, new Vector2(400f, 320f), TouchPhase.Began);
			Host.RunFrame();
			Host.SetTouch(0, new Vector2(500f, 320f), TouchPhase.Moved);
			Host.RunFrame();
			Host.SetTouch(0, new Vector2(600f, 320f), TouchPhase.Ended);
			Host.Run(1f);
			Assert.True(Quaternion.Angle(before, model.transform.rotation) > 5f);
			Assert.Empty(Host.Errors);
		}
	}
}
