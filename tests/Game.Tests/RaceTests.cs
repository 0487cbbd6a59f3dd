using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class RaceTests {
		// A stage level with the trick tracker, the player and a rival beside it ("ai", the player
		// ahead by lead) and what build adds; the race begins after the first frame, when
		// CharacterEnable gives the player its controls.
		static CharacterBaseMovement Begin(float lead, System.Action<CharacterBaseMovement> build) {
			CharacterBaseMovement player = null;
			PathTests.Race(() => {
				new GameObject("tracker").AddComponent<TrickScorePowerTracker>();
				player = PathTests.Racer("player", 0f, 0f);
				player.transform.position += Vector3.forward * lead;
				player.gameObject.AddComponent<CharacterEnable>().IsPlayer = true;
				build(PathTests.Racer("ai", .35f, 0f));
			});
			Host.RunFrame();
			MailBox.Instance.InvokeGameRaceBegins();
			Host.Run(.2f);
			return player;
		}

		// The racer's tricks as its movement announces them: count completed, then landed or crashed.
		static void Tricks(string racer, int count, bool landed) {
			for (int i = 0; i < count; i++)
				MailBox.Instance.InvokeTrickComplete(racer);
			if (landed)
				MailBox.Instance.InvokeTrickLanded(racer);
			else
				MailBox.Instance.InvokeTrickCrashed(racer);
		}

		// The racer's super as the spawner gives it: CharacterPowerEffects and a BasicSuper, no effects.
		static void Powers(Transform racer) {
			GameObject powers = new GameObject("powers");
			powers.transform.parent = racer;
			CharacterPowerEffects effects = powers.AddComponent<CharacterPowerEffects>();
			effects.SwitchingToSuperOneShot = effects.CharacterOneShotSuperActivation = effects.SuperStaticParticles =
				effects.BuffedStaticParticles = effects.DeBuffedStaticParticles = new OneShotObjects[0];
			powers.AddComponent<BasicSuper>();
		}

		[Fact]
		public void CrashAfterSevenTricksLosesTheSixTrickBarAndScoreStep() {
			Host.Reset();
			Begin(0f, ai => { });
			Tricks("player", 6, true);
			Tricks("player", 6, true);
			Tricks("player", 7, false);
			PlayerPointSystem points = TrickScorePowerTracker.Instance.GetPlayerPointSystem("player");
			Assert.Equal(120 - 60, points.PowerBar);
			Assert.Equal(2000 - 500, points.Score);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void RivalWithAFullBarTurnsSuperAndAttacksThePlayerItReaches() {
			Host.Reset();
			CharacterBaseMovement rival = null;
			Begin(0f, ai => {
				rival = ai;
				Powers(ai.transform);
			});
			List<string> attacks = new List<string>();
			MailBox.Instance.SuperHasBeenActivated += attacks.Add;
			TrickScorePowerTracker.Instance.MaxBarLength = 60;
			Tricks("ai", 6, true);
			Host.Run(.9f);
			Assert.Equal(CharacterMetaPurpose.ChangingSuperState, rival.CurrentMeta);
			Host.Run(.5f);
			Assert.Equal(new[] { "ai" }, attacks);
			Assert.Equal(CharacterMetaPurpose.DoingSuperAttack, rival.CurrentMeta);
			Assert.Empty(Host.Errors);
		}

		// The player keeps the script's speed (20) until the race begins and gives it the level's (2.5);
		// a super adds to the level's speed and leaves the player at it.
		[Fact]
		public void SuperAddsToTheLevelsSpeedAndLeavesThePlayerAtIt() {
			Host.Reset();
			CharacterBaseMovement player = Begin(0f, ai => Powers(GameObject.Find("player").transform));
			TrickScorePowerTracker.Instance.MaxBarLength = 60;
			Tricks("player", 6, true);
			MailBox.Instance.InvokeAnnounceSuperPressed("player");
			Host.Run(1.2f);
			Assert.Equal(2.5f + 3f, player.CharacterMaxMovementSpeed);
			Host.Run(4f);
			Assert.Equal(2.5f, player.CharacterMaxMovementSpeed);
			Assert.Empty(Host.Errors);
		}

		// A slow-down halves the racer's own top speed for its time; another one meanwhile starts the
		// time again from that speed.
		[Fact]
		public void SlowDownHalvesTheRacersSpeedForItsTime() {
			Host.Reset();
			CharacterBaseMovement racer = null;
			PathTests.Race(() => racer = PathTests.Racer("racer", 0f, 0f));
			racer.CharacterMaxMovementSpeed = 2.5f;
			Host.Run(.2f);
			MailBox.Instance.InvokeSlowDown(racer.collider, 1f);
			Assert.Equal(1.25f, racer.CharacterMaxMovementSpeed);
			Host.Run(.5f);
			MailBox.Instance.InvokeSlowDown(racer.collider, 1f);
			Host.Run(.8f);
			Assert.Equal(1.25f, racer.CharacterMaxMovementSpeed);
			Host.Run(.3f);
			Assert.Equal(2.5f, racer.CharacterMaxMovementSpeed);
			Assert.Empty(Host.Errors);
		}

		// Screen tags over the racers, seen by a camera behind them; the first racer created leads.
		[Fact]
		public void ScreenTagsFollowTheRacersInTheirPlaces() {
			Host.Reset();
			List<GameObject> tags = null;
			Camera game = null;
			PathTests.Race(() => {
				TagMasterScreen master = new GameObject("tags").AddComponent<TagMasterScreen>();
				master.MyCamera = new GameObject("tagcamera").AddComponent<Camera>();
				master.MyCamera.orthographic = true;
				master.MyCamera.transform.position = new Vector3(0f, 100f, -10f);
				tags = SettingsTests.Objects(2);
				tags.ForEach(t => t.transform.position = new Vector3(0f, 100f, 0f));
				master.Tags = tags.ConvertAll(t => t.transform);
				game = new GameObject("game").AddComponent<Camera>();
				game.transform.position = new Vector3(0f, 1f, -2f);
				PathTests.Racer("leader", 0f, 2f);
				PathTests.Racer("second", .35f, 1f);
			});
			Host.RunFrame();
			MailBox.Instance.InvokeAnnounceMainCamera(game);
			Host.Run(2f);
			// The leader in the centre lane below the camera, the second to the right.
			Assert.True(tags[0].transform.position.y < 99.9f, "leader's tag at " + tags[0].transform.position);
			Assert.True(tags[1].transform.position.x > tags[0].transform.position.x + .1f, "second's tag at " + tags[1].transform.position);
			Assert.Empty(Host.Errors);
		}

		// A finger resting on the right half, put down after the stick's finger, stays put when that
		// finger lifts and the resting one moves up in Input.touches.
		[Fact]
		public void RestingFingerMakesNoSwipeWhenAnEarlierFingerLifts() {
			Host.Reset();
			Host.Build(() => new GameObject("input").AddComponent<InputEvents>());
			List<Vector2> swipes = new List<Vector2>();
			InputEvents.Instance.OnScreenGesture += (finger, direction) => swipes.Add(direction);
			Host.SetTouch(0, new Vector2(200f, 120f), TouchPhase.Began);
			Host.RunFrame();
			Host.SetTouch(1, new Vector2(650f, 450f), TouchPhase.Began);
			Host.Run(.1f);
			Host.SetTouch(0, new Vector2(200f, 120f), TouchPhase.Ended);
			Host.Run(.1f);
			Assert.Empty(swipes);
			Assert.Empty(Host.Errors);
		}

		// The trick stick under the GUI camera, 200 pixels to the unit, at (780, 320) and 40 pixels
		// (BoundaryScale) to its edge: a gesture to its right edge, one to its top edge, then a
		// one-frame tap at its centre.
		[Fact]
		public void TapOnTheTrickStickSendsTheAxisOfItsOwnPress() {
			Host.Reset();
			Host.SetScreen(960, 640, 326f);
			Host.Build(() => {
				Camera camera = Prefabs.GuiCamera("GuiCamera", Prefabs.GuiCameraPosition, 1.6f);
				GameObject stick = new GameObject("TrickStick");
				stick.transform.position = Prefabs.GuiCameraPosition + new Vector3(1.5f, 0f, 10f);
				stick.AddComponent<BoxCollider>().size = new Vector3(.5f, .5f, .1f);
				stick.AddComponent<JoyStickButton>().ActiveCamera = camera;
			});
			List<Vector2> released = new List<Vector2>();
			List<Vector2> held = new List<Vector2>();
			MailBox.Instance.JoyButtonReleased += released.Add;
			MailBox.Instance.JoyButtonHeld += held.Add;
			Host.RunFrame();
			Host.SetTouch(0, new Vector2(820f, 320f), TouchPhase.Began);
			Host.Run(.1f);
			Host.SetTouch(0, new Vector2(820f, 320f), TouchPhase.Ended);
			Host.RunFrame();
			held.Clear();
			Host.SetTouch(0, new Vector2(780f, 360f), TouchPhase.Began);
			Host.Run(.1f);
			Host.SetTouch(0, new Vector2(780f, 360f), TouchPhase.Ended);
			Host.RunFrame();
			Assert.NotEmpty(held);
			Assert.All(held, axis => Assert.Equal(Vector2.up, axis));
			ExampleTests.Tap(0, new Vector2(780f, 320f));
			Host.RunFrame();
			Assert.Equal(new[] { Vector2.right, Vector2.up, Vector2.zero }, released);
			Assert.Empty(Host.Errors);
		}

		// The movement stick 300 pixels left of the GUI camera's centre: each held frame sends the
		// tilt of that frame's touch, the first too.
		[Fact]
		public void HeldMovementStickSendsTheTiltOfItsTouch() {
			Host.Reset();
			Host.SetScreen(960, 640, 326f);
			Host.Build(() => {
				Camera camera = Prefabs.GuiCamera("GuiCamera", Prefabs.GuiCameraPosition, 1.6f);
				GameObject stick = new GameObject("MoveStick");
				stick.transform.parent = new GameObject("MoveStickBase").transform;
				stick.transform.parent.position = Prefabs.GuiCameraPosition + new Vector3(-1.5f, 0f, 10f);
				stick.AddComponent<BoxCollider>().size = new Vector3(.5f, .5f, .1f);
				stick.AddComponent<JoyStickController>().ActiveCamera = camera;
			});
			List<Vector2> axes = new List<Vector2>();
			MailBox.Instance.JoyStickHorizontal += axes.Add;
			Host.RunFrame();
			Host.SetTouch(0, new Vector2(220f, 320f), TouchPhase.Began);
			Host.Run(.1f);
			Assert.NotEmpty(axes);
			Assert.All(axes, axis => Assert.Equal(Vector2.right, axis));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PositionTagLightsForThePlayersPlace() {
			Host.Reset();
			List<GameObject> tags = null;
			Begin(-.4f, ai => {
				tags = SettingsTests.Objects(2);
				tags.ForEach(t => new GameObject("digit").transform.parent = t.transform);
				PositionViewer viewer = new GameObject("positions").AddComponent<PositionViewer>();
				viewer.UpdateFrequency = 6;
				viewer.TagNumbers = new List<GameObject>(tags);
			});
			Assert.False(tags[0].activeSelf);
			Assert.True(tags[1].activeSelf);
			Assert.True(tags[1].transform.GetChild(0).gameObject.activeSelf);
			Assert.Equal(1, PositionViewer.PlayerPosition);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void KeyboardAxisSteersAlongWithTheHeldJoystick() {
			Host.Reset();
			CharacterBaseMovement player = Begin(0f, ai => {
				GameObject stick = new GameObject("joystick");
				stick.AddComponent<EasyJoystick>();
				stick.AddComponent<EasyTouchJoystickController>();
			});
			MailBox.Instance.InvokeStartButtonPressed();
			// The stick held straight up and the left key down.
			Host.SetTouch(0, new Vector2(120f, 170f), TouchPhase.Began);
			Host.SetAxis("Horizontal", -1f);
			Host.RunFrame();
			Assert.Equal(CharacterMovement.GlideBackwards, player.CurrentMovement);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void OddOrbsStartPulsingAsTheEvenOnesPeak() {
			Host.Reset();
			List<Transform> orbs = new List<Transform>();
			OrbsScaleMaster master = null;
			Host.Build(() => {
				for (int i = 0; i < 4; i++) {
					PickUpObject orb = new GameObject("orb").AddComponent<PickUpObject>();
					orb.PickUpAutoDestroyParticles = new EmitterObjects[0];
					orb.PickUpAutoDestroyMeshes = new OneShotObjects[0];
					orb.transform.position = Vector3.forward * i;
					orbs.Add(orb.transform);
				}
				master = new GameObject("orbs").AddComponent<OrbsScaleMaster>();
				master.TargetIncrements = 2;
				master.ToPoint = Vector3.one * 3f;
			});
			// Each group swells from 1 to ToPoint and back; the odd one starts as the even one reaches its top.
			float oddLow = 3f, oddHigh = 1f;
			bool apart = false;
			for (int f = 0; f < 30; f++) {
				Host.RunFrame();
				oddLow = Mathf.Min(oddLow, orbs[1].localScale.x);
				oddHigh = Mathf.Max(oddHigh, orbs[1].localScale.x);
				apart |= orbs[1].localScale.x == 3f && orbs[0].localScale.x < 3f;
			}
			Assert.Equal(1f, oddLow);
			Assert.Equal(3f, oddHigh);
			Assert.True(apart);
			Assert.Equal(orbs[1].localScale, orbs[3].localScale);
			Assert.True(master == null);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PusherLiftsARacerInsideIt() {
			Host.Reset();
			CharacterBaseMovement racer = null;
			PathTests.Race(() => {
				GameObject pusher = new GameObject("pusher");
				pusher.transform.position = new Vector3(0f, 0f, .6f);
				BoxCollider box = pusher.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(1f, 2f, 1f);
				pusher.AddComponent<PusherObstacle>().IdleParticles = new GameObject[0];
				racer = PathTests.Racer("racer", 0f, 0f);
			});
			Host.Run(.1f);
			Assert.True(racer.rigidbody.velocity.y > 0f);
			Assert.True(racer.transform.position.y > .1f);
			Assert.Empty(Host.Errors);
		}

		static ObjectAnimation MoveTo(float y, float time) {
			ObjectAnimation move = Prefabs.Still();
			move.MyMovement = new MovementAnimation { MoveTween = MasterTween.PositionTween.MoveTo, ToPoint = Vector3.up * y, OverTime = time };
			return move;
		}

		[Fact]
		public void FallenPlatformRisesBackBeforeTheNextRacerCanDropItAgain() {
			Host.Reset();
			GameObject platform = null;
			PathTests.Race(() => {
				platform = new GameObject("platform");
				GameObject zone = new GameObject("fall");
				zone.transform.position = new Vector3(0f, .1f, 1f);
				BoxCollider box = zone.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(1.2f, .6f, .2f);
				zone.AddComponent<PlatformFallTrigger>().triggerObjects = new[] {
					new TriggerBehaviour.TriggerObject { _myGameObject = platform, EnterAnimate = MoveTo(-1f, .2f), LeaveAnimate = MoveTo(0f, 1f) } };
				PathTests.Racer("first", 0f, 2f);
				PathTests.Racer("second", 0f, 2f).transform.position = new Vector3(0f, 0f, -.8f);
			});
			// The first racer drops the platform; it rises for a second, while the second racer crosses.
			Host.Run(.3f);
			Assert.Equal(-1f, platform.transform.position.y, 2);
			Host.Run(1.1f);
			Assert.Equal(0f, platform.transform.position.y, 2);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PlayersTrickLaunchesTheBombAtTheRobotAndTheRobotPassingItDoesNot() {
			Host.Reset();
			CharacterBaseMovement player = null;
			GameObject bomb = null, robot = null;
			PathTests.Race(() => {
				bomb = new GameObject("bomb");
				bomb.transform.position = new Vector3(0f, .2f, 3f);
				SphereCollider ball = bomb.AddComponent<SphereCollider>();
				ball.isTrigger = true;
				ball.radius = .2f;
				bomb.AddComponent<BombTrajectory>();
				robot = new GameObject("robot");
				robot.tag = "robo";
				robot.transform.position = new Vector3(0f, .2f, 2.4f);
				robot.AddComponent<BoxCollider>().size = Vector3.one * .4f;
				Rigidbody body = robot.AddComponent<Rigidbody>();
				body.useGravity = false;
				body.velocity = Vector3.forward * 3f;
				player = PathTests.Racer("player", 0f, 3f);
				player.gameObject.AddComponent<PlayerControls>();
			});
			// As the robot announces itself.
			MailBox.Instance.InvokeRobotAnnouncement(robot.transform);
			int hits = 0;
			MailBox.Instance.RobotDamaged += () => hits++;
			Host.RunFrame();
			// The robot runs through the bomb during the player's trick, then the player reaches it.
			player.ChangeTrickState(CharacterTrick.UpTrick);
			Host.Run(.4f);
			Assert.Equal(0, hits);
			Assert.True(bomb.activeSelf);
			Host.Run(.5f);
			Assert.Equal(1, hits);
			Assert.False(bomb.activeSelf);
			// Reused in the player's way, the bomb smashes the player passing it without a trick.
			List<Collider> smashed = new List<Collider>();
			MailBox.Instance.PlayerSmashed += (by, hurt) => smashed.Add(hurt);
			bomb.transform.position = player.transform.position + Vector3.forward;
			bomb.SetActive(true);
			Host.Run(.6f);
			Assert.Equal(new[] { player.collider }, smashed);
			Assert.Equal(1, hits);
			Assert.Empty(Host.Errors);
		}

		// The player's controls switched off and on, then gone at the race's end: a trick sounds once,
		// and the stick no longer moves the player.
		[Fact]
		public void PlayerControlsLetGoOfTheirEventsWhenSwitchedOffOrGone() {
			Host.Reset();
			CharacterBaseMovement player = Begin(0f, ai => new GameObject("tags").AddComponent<TagMaster>());
			PlayerControls controls = player.GetComponent<PlayerControls>();
			controls.enabled = false;
			controls.enabled = true;
			// A trick begins as the player's movement announces it.
			Assert.Equal(1, AchievementAndLanguageTests.Logged("[audio] up", () => MailBox.Instance.InvokeTrickBegan("player", CharacterTrick.UpTrick)));
			MailBox.Instance.InvokeRacerEndGame(player.collider);
			Host.RunFrame();
			MailBox.Instance.InvokeJoyStickHorizontal(Vector2.right);
			Assert.Equal(CharacterMovement.Idle, player.CurrentMovement);
			Assert.Empty(Host.Errors);
		}

		// Power asked for beyond what the bar holds leaves the bar; power it holds is paid from it.
		[Fact]
		public void PowerIsPaidFromTheBarOnlyWhenTheBarHoldsIt() {
			Host.Reset();
			Begin(0f, ai => { });
			Tricks("player", 6, true);
			PlayerPointSystem points = TrickScorePowerTracker.Instance.GetPlayerPointSystem("player");
			Assert.False(TrickScorePowerTracker.Instance.UsePowerBar("player", 70));
			Assert.Equal(60, points.PowerBar);
			Assert.True(TrickScorePowerTracker.Instance.UsePowerBar("player", 60));
			Assert.Equal(0, points.PowerBar);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FloatingRacerRises() {
			Host.Reset();
			CharacterBaseMovement racer = null;
			PathTests.Race(() => racer = PathTests.Racer("racer", 0f, 0f));
			racer.VelocityLerpSpeed = 1f;
			racer.CurrentAction = CharacterAction.CharacterFloat;
			racer.CurrentMovement = CharacterMovement.GlideForwards;
			Host.Run(1f);
			Assert.True(racer.transform.position.y > .1f, "at " + racer.transform.position);
			Assert.Empty(Host.Errors);
		}

		// The super resets the speed to the level's, which drops the debuff, so the debuff's end gives
		// nothing back.
		[Fact]
		public void DebuffRunningAsTheSuperStartsLeavesThePlayerAtTheLevelsSpeed() {
			Host.Reset();
			CharacterBaseMovement player = Begin(0f, ai => Powers(GameObject.Find("player").transform));
			TrickScorePowerTracker.Instance.MaxBarLength = 60;
			Tricks("player", 6, true);
			MailBox.Instance.InvokeCharacterBuffedOrDebuffed("player", -1f, 2f);
			MailBox.Instance.InvokeAnnounceSuperPressed("player");
			Host.Run(6f);
			Assert.Equal(2.5f, player.CharacterMaxMovementSpeed);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void RaceBeginningTwiceGivesEachRacerItsControlsOnce() {
			Host.Reset();
			GameObject rival = null;
			CharacterBaseMovement player = Begin(0f, ai => (rival = ai.gameObject).AddComponent<CharacterEnable>());
			MailBox.Instance.InvokeGameRaceBegins();
			Host.RunFrame();
			Assert.Single(player.GetComponents<PlayerControls>());
			Assert.Single(rival.GetComponents<AiControls>());
			Assert.Empty(Host.Errors);
		}
	}
}
