/*
 * Checks the tween presets run by ObjectAnimation, MaterialAnimator and FadeOutDelete, and the
 * touch controls that report through MailBox events. Each test resets Host, builds its objects
 * inside Host.Build, and then moves time forward with Host.Run or RunFrame. It then compares
 * transforms and colours, or counts the events raised. Touches are fed in with Host.SetTouch or
 * ExampleTests.Tap. Buttons and joysticks report nothing until
 * MailBox.Instance.InvokeStartButtonPressed has been called.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	// The game's tween presets and touch controls on the iTween and EasyTouch stand-ins.
	public class TweenAndTouchTests {
		/// <summary>
		/// A renderer with a material gives colour tweens a material to change and gives the
		/// asserts a colour to read.
		/// </summary>
		static GameObject Painted(string name) {
			GameObject go = new GameObject(name);
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			return go;
		}

		[Fact]
		public void PresetMovesScalesAndColoursOverItsTimeEvenWhilePaused() {
			Host.Reset();
			GameObject go = null;
			Host.Build(() => go = Painted("panel"));
			ObjectAnimation anim = new ObjectAnimation {
				MyMovement = new MovementAnimation { MoveTween = MasterTween.PositionTween.MoveTo, EaseType = iTween.EaseType.linear, ToPoint = new Vector3(0f, 4f, 0f), OverTime = 1f },
				MyScaling = new ScaleAnimation { ScaleTween = MasterTween.ScaleTween.ScaleTo, EaseType = iTween.EaseType.linear, ToPoint = new Vector3(2f, 2f, 2f), OverTime = 1f },
				MyRotation = new RotateAnimation(),
				MyColor = new ColorAnimation { ColorTween = MasterTween.ColorTween.ColorTo, EaseType = iTween.EaseType.linear, ColorType = Color.red, OverTime = 1f },
				MyFade = new FadeAnimation()
			};
			// With timeScale at 0, the tweens can only finish if they run on unscaled time.
			Time.timeScale = 0f;
			anim.RunAnimation(go);
			Host.Run(1.1f);
			// A linear one-second tween is finished after 1.1 s, so it lands exactly on its
			// targets.
			Assert.Equal(new Vector3(0f, 4f, 0f), go.transform.position);
			Assert.Equal(new Vector3(2f, 2f, 2f), go.transform.localScale);
			Assert.Equal(Color.red, go.renderer.material.color);
			// Tweens started together begin from where the object stood: LookTo aims from there, whatever the punch does.
			go.transform.position = new Vector3(0f, 0f, 5f);
			new ObjectAnimation {
				MyMovement = new MovementAnimation { MoveTween = MasterTween.PositionTween.PunchPosition, ToPoint = new Vector3(0f, 1f, -5f), OverTime = 1f },
				MyScaling = new ScaleAnimation { ScaleTween = MasterTween.ScaleTween.PunchScale, ToPoint = Vector3.one, OverTime = 1f },
				MyRotation = new RotateAnimation { RotateTween = MasterTween.RotateTween.LookTo, EaseType = iTween.EaseType.linear, ToPoint = new Vector3(5f, 0f, 5f), OverTime = 1f },
				MyColor = new ColorAnimation(), MyFade = new FadeAnimation()
			}.RunAnimation(go);
			Host.Run(1.1f);
			Assert.True(Vector3.Distance(new Vector3(0f, 0f, 5f), go.transform.position) < .001f);
			// Looking from (0,0,5) towards (5,0,5) points along +x, which is a yaw of 90 degrees.
			Assert.Equal(90f, go.transform.eulerAngles.y, 2);
		}

		[Fact]
		public void MaterialAnimatorAnnouncesEachFinishedDirection() {
			Host.Reset();
			MaterialAnimator animator = null;
			Material shared = new Material((Shader)null);
			Host.Build(() => {
				animator = new GameObject("mat").AddComponent<MaterialAnimator>();
				animator.ChosenMaterial = shared;
				animator.InitialColor = new Color(1f, 1f, 1f, 0f);
				animator.FinalColor = Color.white;
				animator.MaterialAnimation = new FadeAnimation { EaseType = iTween.EaseType.linear, OverTime = .5f };
			});
			List<string> finished = new List<string>();
			// Records the name of the animator's object and the direction that just ended, one
			// entry per finished tween.
			MailBox.Instance.MaterialFinishedAnimating += (a, animatedIn) => finished.Add(a.name + ":" + animatedIn);
			// A 0.5 s fade is done within 0.55 s, and only the out direction has been announced.
			animator.AnimateOut();
			Host.Run(.55f);
			Assert.Equal(new[] { "mat:False" }, finished);
			animator.AnimateIn();
			Host.Run(.6f);
			Assert.Equal(new[] { "mat:False", "mat:True" }, finished);
			// Animating in ends on InitialColor, whose alpha is 0, and the change shows on the
			// material passed in as ChosenMaterial.
			Assert.Equal(0f, shared.color.a);
		}

		[Fact]
		public void FadeOutDeleteRemovesItsObjectOnceFaded() {
			Host.Reset();
			GameObject go = null;
			Host.Build(() => {
				go = Painted("score popup");
				FadeOutDelete fade = go.AddComponent<FadeOutDelete>();
				fade.Renderer = go.GetComponent<MeshRenderer>();
				fade.FinalColor = new Color(1f, 1f, 1f, 0f);
			});
			// The object still exists at 0.9 s and is gone by 1.2 s. The null checks rely on
			// Unity's equality, which treats a destroyed object as null.
			Host.Run(.9f);
			Assert.True(go != null);
			Host.Run(.3f);
			Assert.True(go == null);
		}

		[Fact]
		public void JumpButtonPressesJumpOnlyOnceTheRaceStarted() {
			Host.Reset();
			int jumps = 0;
			Host.Build(() => {
				GameObject button = new GameObject("JumpButton");
				// The button's rect covers x 900–1024 and y 0–124, so a touch at (950, 50) falls
				// inside it.
				button.AddComponent<EasyButton>().buttonRect = new Rect(900f, 0f, 124f, 124f);
				button.AddComponent<EasyTouchInGameButton>().DoAction = EasyTouchInGameButton.ButtonActionsType.JumpButton;
			});
			MailBox.Instance.JumpButtonDown += () => jumps++;
			Host.RunFrame();
			// The start button has not been pressed yet, so this tap must not raise a jump.
			ExampleTests.Tap(0, new Vector2(950f, 50f));
			Host.RunFrame();
			Assert.Equal(0, jumps);
			MailBox.Instance.InvokeStartButtonPressed();
			// Once the race has started, a new Began touch on the button raises exactly one jump.
			Host.SetTouch(0, new Vector2(950f, 50f), TouchPhase.Began);
			Host.RunFrame();
			Assert.Equal(1, jumps);
		}

		[Fact]
		public void JoystickSteersWithItsAxisAndReportsTheRelease() {
			Host.Reset();
			List<Vector2> axes = new List<Vector2>();
			int released = 0;
			Host.Build(() => {
				GameObject stick = new GameObject("Joystick");
				stick.AddComponent<EasyJoystick>();
				stick.AddComponent<EasyTouchJoystickController>();
			});
			MailBox.Instance.JoyStickHorizontal += v => axes.Add(v);
			MailBox.Instance.JoyStickReleased += v => released++;
			Host.RunFrame();
			MailBox.Instance.InvokeStartButtonPressed();
			// While the finger is held, the controller reports the horizontal axis every frame, so
			// two frames give two entries of (-0.5, 0).
			Host.SetTouch(1, new Vector2(70f, 120f), TouchPhase.Began);
			Host.Run(2 * Host.FrameTime);
			Assert.Equal(new[] { new Vector2(-.5f, 0f), new Vector2(-.5f, 0f) }, axes);
			// Lifting the finger raises JoyStickReleased once.
			Host.SetTouch(1, new Vector2(70f, 120f), TouchPhase.Ended);
			Host.RunFrame();
			Assert.Equal(1, released);
			Assert.Empty(Host.Errors);
		}

		// A switched-off monster takes no touches: the touched box stays and no monster comes.
		[Fact]
		public void DisabledMonsterLeavesTheTouchedObjectAndMakesNoMonster() {
			Host.Reset();
			GameObject box = null;
			Monster monster = null;
			Host.Build(() => {
				new GameObject("touch").AddComponent<EasyTouch>();
				GameObject camera = new GameObject("camera");
				camera.tag = "MainCamera";
				camera.AddComponent<Camera>();
				box = new GameObject("box");
				box.transform.position = Vector3.forward * 5f;
				box.AddComponent<BoxCollider>();
				monster = new GameObject("monster").AddComponent<Monster>();
				monster.enemy = Host.Prefab(new GameObject("enemy"));
			});
			// The monster is switched off only after Build, so any setup done while it was built
			// has already run.
			monster.enabled = false;
			// The main camera sits at the origin looking along +z, so a ray through the screen
			// centre meets the box at z = 5.
			ExampleTests.Tap(0, new Vector2(Screen.width / 2f, Screen.height / 2f));
			Host.RunFrame();
			Assert.True(box != null);
			// Instantiate names a copy of the enemy prefab "enemy(Clone)", so finding none means
			// no monster was made.
			Assert.Null(GameObject.Find("enemy(Clone)"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void RelativePresetsMoveTurnScalePunchAndShakeByTheirAmountAwayFromTheOrigin() {
			Host.Reset();
			GameObject go = null;
			Host.Build(() => go = new GameObject("panel"));
			Vector3 start = new Vector3(10f, 0f, 5f);
			go.transform.position = start;
			// Uses linear one-second tweens of one unit up, 90 degrees about y, and Vector3.one of
			// scale, so each "Add" kind adds exactly these amounts.
			void Animate(MasterTween.PositionTween move, MasterTween.RotateTween turn, MasterTween.ScaleTween scale) {
				new ObjectAnimation {
					MyMovement = new MovementAnimation { MoveTween = move, EaseType = iTween.EaseType.linear, ToPoint = Vector3.up, OverTime = 1f },
					MyRotation = new RotateAnimation { RotateTween = turn, EaseType = iTween.EaseType.linear, ToPoint = new Vector3(0f, 90f, 0f), OverTime = 1f },
					MyScaling = new ScaleAnimation { ScaleTween = scale, EaseType = iTween.EaseType.linear, ToPoint = Vector3.one, OverTime = 1f },
					MyColor = new ColorAnimation(), MyFade = new FadeAnimation()
				}.RunAnimation(go);
			}
			// Starting from a scale of 1, adding one gives 2 on every axis, and the position ends
			// one unit above start.
			Animate(MasterTween.PositionTween.MoveAdd, MasterTween.RotateTween.RotateAdd, MasterTween.ScaleTween.ScaleAdd);
			Host.Run(1.1f);
			Assert.True(Vector3.Distance(start + Vector3.up, go.transform.position) < .001f);
			Assert.True(Vector3.Distance(new Vector3(0f, 90f, 0f), go.transform.eulerAngles) < .01f);
			Assert.True(Vector3.Distance(new Vector3(2f, 2f, 2f), go.transform.localScale) < .001f);
			// A punch or a shake by one unit up strays about one unit from where it starts and ends there.
			start = go.transform.position;
			foreach (MasterTween.PositionTween kind in new[] { MasterTween.PositionTween.PunchPosition, MasterTween.PositionTween.ShakePosition }) {
				Animate(kind, MasterTween.RotateTween.None, MasterTween.ScaleTween.None);
				float farthest = 0f;
				// Tracks the largest distance from start across 36 frames.
				for (int i = 0; i < 36; i++) {
					Host.RunFrame();
					farthest = Mathf.Max(farthest, Vector3.Distance(start, go.transform.position));
				}
				// Checks that the object moved noticeably but never went past the one-unit amount.
				Assert.InRange(farthest, .1f, 1.001f);
				Assert.True(Vector3.Distance(start, go.transform.position) < .001f);
			}
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void APressOnAPerspectiveCameraShowsItsEffectInFrontOfTheCamera() {
			Host.Reset();
			GameObject sparks = Host.Prefab(new GameObject("sparks"));
			Camera camera = null;
			Host.Build(() => {
				camera = new GameObject("camera").AddComponent<Camera>();
				camera.transform.position = new Vector3(0f, 0f, -10f);
				// Each press spawns the given one-shot prefab.
				camera.gameObject.AddComponent<BasicCameraInput>().PressOneShotSpawn = new[] { new OneShotObjects { OneShotObject = sparks } };
			});
			// Runs one frame so the camera input is set up before the tap.
			Host.RunFrame();
			ExampleTests.Tap(0, new Vector2(Screen.width / 2f, Screen.height / 2f));
			Host.RunFrame();
			// Finger 0's effect is the first one spawned under the camera.
			Assert.True(Vector3.Distance(new Vector3(0f, 0f, -9f), camera.transform.GetChild(0).position) < .001f);
			Assert.Empty(Host.Errors);
		}
	}
}
