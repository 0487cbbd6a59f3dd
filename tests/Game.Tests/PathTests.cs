/*
 * Runs racers through path, grinding and split triggers in a loaded race level. Race registers and
 * loads the level with its shared objects plus whatever the test builds. Racer makes a
 * gravity-free body moving forward at a set speed, and Trigger, Path and Split build the zone
 * colliders, node chains and split decisions those racers run into. The Upper and Bottom lanes sit
 * at x -0.35 and 0.35, and centre racers start at x 0.
 */
using UnityEngine;
using Xunit;
using Lane = CharacterBaseMovement.LanePosition;
using Zone = AiAreaMechanic.NewAiState;

namespace Game.Tests {
	public class PathTests {
		const string Level = "_1sky_1";

		// Loads a stage level with the race's shared objects and what build adds.
		internal static void Race(System.Action build) {
			// The level gets its CharacterInformation entry and one music clip before build runs,
			// and build runs inside the scene builder so that its objects belong to the level.
			Host.RegisterScene(Level, () => {
				new GameObject("info").AddComponent<CharacterInformation>().PerLevelCharacterSpeeds.Add(new CharacterInformation.CharacterSpeeds(Level));
				new GameObject("audio").AddComponent<AudioGameMaster>().NormalLevelMusicSkyToEnd = new AudioClip[1];
				build();
			});
			Host.LoadScene(Level);
		}

		// A racer at z 0.6 in the lane at x that keeps its forward speed: no gravity, no velocity lerp.
		internal static CharacterBaseMovement Racer(string name, float x, float speed) {
			GameObject racer = new GameObject(name);
			// z 0.6 puts the racer just short of the triggers placed near z 1.
			racer.transform.position = new Vector3(x, 0f, .6f);
			CapsuleCollider body = racer.AddComponent<CapsuleCollider>();
			body.radius = .1f;
			body.height = .4f;
			body.center = Vector3.up * .2f;
			Rigidbody rb = racer.AddComponent<Rigidbody>();
			rb.useGravity = false;
			rb.velocity = Vector3.forward * speed;
			// The hover child carries a small trigger box and CharacterHoverMechanic at the
			// racer's origin.
			GameObject hover = new GameObject("hover");
			hover.transform.parent = racer.transform;
			hover.transform.localPosition = Vector3.zero;
			BoxCollider feet = hover.AddComponent<BoxCollider>();
			feet.isTrigger = true;
			feet.size = Vector3.one * .2f;
			hover.AddComponent<CharacterHoverMechanic>();
			CharacterBaseMovement move = racer.AddComponent<CharacterBaseMovement>();
			move.VelocityLerpSpeed = 0f;
			return move;
		}

		// A trigger across the three lanes, centred at z.
		static GameObject Trigger(Zone type, float z, float length) {
			GameObject zone = new GameObject(type.ToString());
			zone.transform.position = new Vector3(0f, .1f, z);
			BoxCollider box = zone.AddComponent<BoxCollider>();
			box.isTrigger = true;
			// A width of 1.2 covers all three lanes, and the length runs along z, so a trigger at
			// z 1 with length 0.4 spans z 0.8 to 1.2.
			box.size = new Vector3(1.2f, .6f, length);
			zone.AddComponent<AiAreaMechanic>().MyZoneType = type;
			return zone;
		}

		/// <summary>
		/// The nodes become children of on in the order given, and the length argument is stored as
		/// TraversePathAtSpeed.
		/// </summary>
		static SetPathTween Path(GameObject on, Lane lane, float length, params Vector3[] nodes) {
			SetPathTween path = on.AddComponent<SetPathTween>();
			path.LaneSwitchToPath = lane;
			path.TraversePathAtSpeed = length;
			foreach (Vector3 node in nodes) {
				Transform t = new GameObject("node").transform;
				t.parent = on.transform;
				t.position = node;
			}
			return path;
		}

		static void Split(bool ai, SetPathTween upper, SetPathTween bottom) {
			// The split trigger spans z 0.9 to 2.1; either path may be null when a split offers
			// only one side.
			SplitPathsDecision split = Trigger(Zone.SplitStart, 1.5f, 1.2f).AddComponent<SplitPathsDecision>();
			split.isAiTrigger = ai;
			split.LeadsToUpper = upper;
			split.LeadsToBottom = bottom;
		}

		// The hint arrow prefab the hinters load from Resources.
		static GrindingHintArrowGraphics Arrow() {
			// Registered as a resource, so the hinters that load "worldhintarrow" receive this
			// prefab.
			GameObject arrow = Host.Prefab(new GameObject("worldhintarrow"));
			IdleMenuState idle = arrow.AddComponent<IdleMenuState>();
			idle.EnterAnimate = Prefabs.Still();
			idle.LeaveAnimate = Prefabs.Still();
			GrindingHintArrowGraphics graphics = arrow.AddComponent<GrindingHintArrowGraphics>();
			graphics.SpawnOnEnter = new OneShotObjects[0];
			graphics.SpawnOnDecision = new OneShotObjects[0];
			arrow.AddComponent<MovePingPong>();
			Host.RegisterResource("worldhintarrow", arrow);
			return graphics;
		}

		[Fact]
		public void FastRacerLoopsAlongTheNodesAndLeavesFallingWithItsEntrySpeed() {
			Host.Reset();
			CharacterBaseMovement fast = null, slow = null;
			Race(() => {
				Path(Trigger(Zone.PathStart, 1f, .4f), Lane.Center, 5f, new Vector3(0, 0, 1), new Vector3(0, 1, 2),
					new Vector3(0, 2, 1), new Vector3(0, 1, 0), new Vector3(0, 0, 1), new Vector3(0, 0, 2));
				fast = Racer("fast", 0f, 5f);
				slow = Racer("slow", .35f, .5f);
			});
			// At speed 5 from z 0.6 the racer is inside the trigger (z 0.8 to 1.2) within 0.1 s,
			// since 0.6 + 0.5 = 1.1.
			Host.Run(.1f);
			Assert.Equal(CharacterAction.MovingAlongPath, fast.CurrentAction);
			float top = 0f;
			// At most 60 frames, stopping as soon as the racer leaves the path.
			for (int i = 0; i < 60 && fast.CurrentAction == CharacterAction.MovingAlongPath; i++) {
				Host.RunFrame();
				top = Mathf.Max(top, fast.transform.position.y);
			}
			// Over the top node, out at the last one, at the speed it came in with.
			Assert.InRange(top, 1.95f, 2.01f);
			Assert.True(Vector3.Distance(new Vector3(0, 0, 2), fast.transform.position) < .001f);
			Assert.Equal(CharacterAction.Falling, fast.CurrentAction);
			// Leaving the path restores the entry velocity exactly, not a speed taken from the
			// path.
			Assert.Equal(Vector3.forward * 5f, fast.rigidbody.velocity);
			// Slower than RampVelocityTriggerSpeed: through the trigger without looping.
			Assert.True(slow.transform.position.z > 1f);
			Assert.Equal(CharacterAction.Falling, slow.CurrentAction);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void GrinderThatChoseUpMovesToTheUpperLaneAlongLeadsToUpper() {
			Host.Reset();
			CharacterBaseMovement up = null, down = null;
			Race(() => {
				// The grinding area spans z -2 to 6, so both racers are inside it from the start.
				Trigger(Zone.GrindingArea, 2f, 8f);
				Split(false, Path(new GameObject("upper"), Lane.Upper, 3f, new Vector3(0, 0, 1.5f), new Vector3(-.35f, 0, 3)), null);
				up = Racer("up", 0f, 3f);
				down = Racer("down", .35f, 3f);
			});
			Host.RunFrame();
			// The tricks are chosen one frame in, before either racer reaches the split at z 0.9.
			up.ChangeTrickState(CharacterTrick.UpTrick);
			down.ChangeTrickState(CharacterTrick.DownTrick);
			bool along = false;
			for (int i = 0; i < 45; i++) {
				Host.RunFrame();
				// Records that the racer passed between lanes along the path rather than jumping
				// straight to x -0.35.
				along |= up.transform.position.x < -.05f && up.transform.position.x > -.3f;
			}
			Assert.True(along);
			Assert.Equal(Lane.Upper, up.CurrentLanePosition);
			Assert.Equal(-.35f, up.transform.position.x, 3);
			Assert.Equal(CharacterTrick.NoTrick, up.CurrentTrick);
			// This split has no bottom path, so the down choice is spent in the lane it was made in.
			Assert.Equal(Lane.Bottom, down.CurrentLanePosition);
			Assert.Equal(.35f, down.transform.position.x, 3);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AiRacerAtAnAiSplitTakesTheSplitsLaneWhileThePlayerKeepsItsOwn() {
			Host.Reset();
			CharacterBaseMovement ai = null, player = null;
			Race(() => {
				Arrow();
				Trigger(Zone.GrindingArea, 2f, 8f);
				// An AI-only split with only a bottom path; the player racer still needs the arrow
				// prefab for its hints.
				Split(true, null, Path(new GameObject("bottom"), Lane.Bottom, 3f, new Vector3(0, 0, 1.5f), new Vector3(.35f, 0, 3)));
				ai = Racer("ai", 0f, 3f);
				ai.gameObject.AddComponent<AiControls>();
				player = Racer("player", -.35f, 3f);
				player.gameObject.AddComponent<PlayerControls>();
			});
			// 1.5 s at speed 3 carries both racers from z 0.6 to 5.1, past the split and the
			// path's end at z 3.
			Host.Run(1.5f);
			Assert.Equal(Lane.Bottom, ai.CurrentLanePosition);
			Assert.Equal(.35f, ai.transform.position.x, 3);
			Assert.Equal(Lane.Upper, player.CurrentLanePosition);
			Assert.Equal(-.35f, player.transform.position.x, 3);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PathSpriteRunsEachTweenOfItsEntryInTurn() {
			Host.Reset();
			Sprite sprite = null;
			Host.Build(() => {
				sprite = new GameObject("sprite").AddComponent<Sprite>();
				RunPathAnimations run = new GameObject("paths").AddComponent<RunPathAnimations>();
				run.PlayAutomatically = true;
				// Each entry moves its sprite along its paths one after another.
				run.RunSequentialPaths = new[] { new RunPathAnimations.PathStates { PathSpriteObject = sprite, TweensInOrderOfAction = new[] {
					Path(new GameObject("first"), Lane.Center, 1f, Vector3.zero, Vector3.forward),
					Path(new GameObject("second"), Lane.Center, 1f, Vector3.forward, Vector3.up) } } };
			});
			// A second each: the first path ends where the second starts, and the second ends up.
			Host.Run(2.2f);
			Assert.True(Vector3.Distance(Vector3.up, sprite.transform.position) < .001f);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PlayerReachingASplitGetsAHintArrowForEachPathItOffers() {
			Host.Reset();
			CharacterBaseMovement player = null;
			Race(() => {
				Arrow();
				Split(false, Path(new GameObject("upper"), Lane.Upper, 3f, new Vector3(0, 0, 1.5f), new Vector3(-.35f, 0, 3)), null);
				player = Racer("player", 0f, 3f);
				player.gameObject.AddComponent<PlayerControls>();
			});
			Host.RunFrame();
			// Only the upper path exists, so only the left hint is spawned under the player, and
			// its mover starts switched off.
			Transform left = player.transform.Find("--LeftHint");
			Assert.Null(player.transform.Find("--RightHint"));
			MovePingPong pong = left.GetComponent<MovePingPong>();
			Assert.False(pong.enabled);
			// In the split's trigger the arrow moves; past it, it stops.
			Host.Run(.2f);
			Assert.True(pong.enabled);
			Host.Run(.6f);
			Assert.False(pong.enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LoopingRacerFinishesItsPathWhileAnotherCrossesAQuickSplit() {
			Host.Reset();
			CharacterBaseMovement looper = null;
			Race(() => {
				Path(Trigger(Zone.PathStart, 1f, .4f), Lane.Center, 5f, new Vector3(0, 0, 1), new Vector3(0, 1, 2),
					new Vector3(0, 2, 1), new Vector3(0, 1, 0), new Vector3(0, 0, 1), new Vector3(0, 0, 2));
				// The quick split spans z 3.4 to 3.8, beyond the loop's end at z 2.
				Trigger(Zone.QuickSplitStart, 3.6f, .4f);
				looper = Racer("looper", 0f, 5f);
				// The crosser starts at z 3 moving 2 units per second; with its 0.1 radius, its
				// front reaches z 3.4 when its centre is at 3.3, which is 0.15 s in.
				Racer("crosser", .35f, 2f).transform.position = new Vector3(.35f, 0f, 3f);
			});
			// The crosser enters the quick split about 0.15 s in, early in the 1 s loop.
			Host.Run(1.3f);
			// The loop still completes, and the looper ends up falling beyond its last node at z
			// 2.
			Assert.Equal(CharacterAction.Falling, looper.CurrentAction);
			Assert.True(looper.transform.position.z > 2f);
			Assert.Empty(Host.Errors);
		}

		// A split offering both paths: entering it sets off each arrow's own enter sparks.
		[Fact]
		public void EnteringASplitSetsOffTheEnterSparksOfBothItsArrows() {
			Host.Reset();
			CharacterBaseMovement player = null;
			Race(() => {
				GameObject sparks = Host.Prefab(new GameObject("sparks"));
				sparks.AddComponent<ParticleEmitter>();
				sparks.AddComponent<OneShotEmitter>();
				// Both hint arrows come from this prefab, so each one carries these enter sparks.
				Arrow().SpawnOnEnter = new[] { new OneShotObjects { OneShotObject = sparks } };
				Split(false, Path(new GameObject("upper"), Lane.Upper, 3f, new Vector3(0, 0, 1.5f), new Vector3(-.35f, 0, 3)),
					Path(new GameObject("bottom"), Lane.Bottom, 3f, new Vector3(0, 0, 1.5f), new Vector3(.35f, 0, 3)));
				player = Racer("player", 0f, 3f);
				player.gameObject.AddComponent<PlayerControls>();
			});
			// 0.2 s puts the racer at z 1.2, inside the split, when the sparks are checked.
			Host.Run(.2f);
			foreach (string hint in new[] { "--LeftHint", "--RightHint" })
				Assert.True(player.transform.Find(hint).GetComponentInChildren<ParticleEmitter>().particleCount > 0, hint);
			Assert.Empty(Host.Errors);
		}
	}
}
