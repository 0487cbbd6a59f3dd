using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zone = AiAreaMechanic.NewAiState;

namespace Game.Tests {
	public class SuperAndBossTests {
		// A racer standing at the point: no gravity, no velocity lerp, staying dead once smashed.
		static CharacterBaseMovement Racer(string name, Vector3 at) {
			CharacterBaseMovement move = PathTests.Racer(name, 0f, 0f);
			move.transform.position = at;
			move.DeathTime = 100f;
			return move;
		}

		static GameObject Meteor() {
			GameObject meteor = Host.Prefab(new GameObject("meteor"));
			meteor.AddComponent<DemonMeteor>();
			return meteor;
		}

		// The boss of the zones (the demon for demon zones, else the robot) with its clips (the
		// default clip is the slice) on the ground at z, chasing the player at playerZ beside its
		// lane, with a zone of the type at each of zones; a zone has the animation a wall shatters by.
		static RobotBaseMovement Boss(float z, float playerZ, Zone type, params float[] zones) {
			RobotBaseMovement boss = null;
			CharacterBaseMovement player = null;
			PathTests.Race(() => {
				GameObject go = new GameObject("boss");
				go.transform.position = Vector3.forward * z;
				go.AddComponent<BoxCollider>().size = Vector3.one * .5f;
				go.AddComponent<Rigidbody>().useGravity = false;
				Animation anim = go.AddComponent<Animation>();
				anim.playAutomatically = false;
				foreach (string clip in new[] { "forward", "back", "missile", "slice" })
					anim.clip = new AnimationClip { name = clip, length = 2f, wrapMode = clip == "forward" || clip == "back" ? WrapMode.Loop : WrapMode.Once };
				bool demon = type == Zone.DemonSwordZone || type == Zone.DemonMeteorZone;
				boss = demon ? go.AddComponent<DemonBaseMovement>() : go.AddComponent<RobotBaseMovement>();
				RobotAnimation look = demon ? go.AddComponent<DemonAnimation>() : go.AddComponent<RobotAnimation>();
				if (demon) ((DemonAnimation)look).MeteorPrefab = Meteor();
				look.MissileCount = 0;
				// A robot's missile zone fires from a pool of six missiles.
				if (type == Zone.RobotMissileZone) {
					look.MissileCount = 6;
					look.MissilePrefab = Host.Prefab(new GameObject("missile"));
					look.MissilePrefab.AddComponent<MeshRenderer>();
					look.MissilePrefab.AddComponent<RobotMissile>();
				}
				look.SwordWallBreakSound = new AudioClip { name = "wallbreak" };
				player = Racer("1axel", new Vector3(.7f, 0f, playerZ));
				foreach (float at in zones) {
					GameObject zone = new GameObject(type.ToString());
					zone.transform.position = Vector3.forward * at;
					BoxCollider box = zone.AddComponent<BoxCollider>();
					box.isTrigger = true;
					box.size = new Vector3(2f, 2f, 1f);
					zone.AddComponent<AiAreaMechanic>().MyZoneType = type;
					zone.AddComponent<Animation>();
				}
			});
			Host.RunFrame();
			MailBox.Instance.InvokeAssignPlayerControls(player.transform);
			return boss;
		}

		// Runs the frames; gives the largest angle, over every frame a meteor flew through the air,
		// between where its container faces and where it moved, and how many meteors flew. A frame
		// counts once the next one moves the meteor on: the frame it lands in ends with a snap onto
		// its landing spot (on a racer's head where its ground ray struck one), then it rests and is
		// parked below the level.
		static float FlightFacing(float seconds, out int flown) {
			DemonMeteor[] meteors = UnityEngine.Object.FindObjectsOfType<DemonMeteor>();
			bool[] flew = new bool[meteors.Length];
			float[] pending = Array.ConvertAll(meteors, m => -1f);
			float worst = 0f;
			for (float t = 0f; t < seconds; t += Host.FrameTime) {
				Vector3[] before = Array.ConvertAll(meteors, m => m.transform.parent.position);
				Host.RunFrame();
				for (int i = 0; i < meteors.Length; i++) {
					Transform container = meteors[i].transform.parent;
					Vector3 moved = container.position - before[i];
					bool moving = moved.magnitude >= .01f && container.position.y > -5f;
					if (moving && pending[i] >= 0f) {
						flew[i] = true;
						worst = Mathf.Max(worst, pending[i]);
					}
					pending[i] = moving && before[i].y <= 2f && container.position.y >= .1f ? Vector3.Angle(container.forward, moved) : -1f;
				}
			}
			flown = Array.FindAll(flew, f => f).Length;
			return worst;
		}

		[Fact]
		public void PyrhonsPooledMeteorsFallOnTheRacerAheadFacingTheirLandingSpot() {
			Host.Reset();
			CharacterBaseMovement user = null, racer = null;
			PyrhonSuper super = null;
			PathTests.Race(() => {
				user = Racer("1pyrhon", Vector3.zero);
				racer = Racer("2axel", Vector3.forward * .8f);
				super = new GameObject("super").AddComponent<PyrhonSuper>();
				super.transform.parent = user.transform;
				// Off the racer's origin: the meteors are pooled under the super.
				super.transform.localPosition = Vector3.up * .36f;
				super.FireballPrefab = Meteor();
				super.ImmunityToCharacter = user.collider;
			});
			Host.Run(.2f);
			// Down the track, away from the world origin.
			user.MoveCharacterToPosition(Vector3.forward * 50f);
			racer.MoveCharacterToPosition(Vector3.forward * 50.8f);
			// The super is switched on as CharacterPowerEffects does; the rain starts after
			// ActivationDelay plus MeteorDuration, one meteor each MeteorDurationDelay.
			super.enabled = true;
			Host.Run(4.4f);
			Assert.NotEqual(CharacterAction.Dead, racer.CurrentAction);
			int flown;
			Assert.True(FlightFacing(2f, out flown) < 1f);
			Assert.Equal(super.MeteorCount, flown);
			Assert.Equal(CharacterAction.Dead, racer.CurrentAction);
			// Each meteor sits on its container, and its blast spares its user.
			foreach (DemonMeteor meteor in UnityEngine.Object.FindObjectsOfType<DemonMeteor>())
				Assert.True(meteor.transform.localPosition.magnitude < 1e-4f);
			Assert.NotEqual(CharacterAction.Dead, user.CurrentAction);
			// Switched off after its rain, so the next activation fires it again.
			Assert.False(super.enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AxelsSuperSlowsTheRivalItSmashes() {
			Host.Reset();
			CharacterBaseMovement user = null, rival = null;
			AxleSuper super = null;
			PathTests.Race(() => {
				user = Racer("1axel", Vector3.zero);
				rival = Racer("2colton", Vector3.forward * 2f);
				super = new GameObject("super").AddComponent<AxleSuper>();
				super.transform.parent = user.transform;
				super.ImmunityToCharacter = user.collider;
			});
			List<float> amounts = new List<float>();
			MailBox.Instance.CharacterBuffedOrDebuffed += (name, amount, time) => amounts.Add(amount);
			Host.Run(.2f);
			super.enabled = true;
			Host.Run(1.2f);
			Assert.Equal(CharacterAction.Dead, rival.CurrentAction);
			Assert.Equal(new[] { -super.SlowsCharactersForAmmount }, amounts);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SuperAnimationLengthsSetOnlyTheirOwnRacersClips() {
			Program.SetUp(null);
			Host.LoadScene("_1sky_0");
			Host.RunFrame();
			CharacterPowerEffects[] supers = UnityEngine.Object.FindObjectsOfType<CharacterPowerEffects>();
			Assert.Equal(3, supers.Length);
			// Read when each racer's super comes online, a tenth of a second in.
			supers[0].SuperAttackAnimationLength = 2f;
			Host.Run(.2f);
			// The clip is half a second long: played over 2 s for that racer, over the default 1 s
			// for the others.
			foreach (CharacterPowerEffects super in supers)
				foreach (Animation model in super.transform.parent.GetComponentsInChildren<Animation>())
					Assert.Equal(super == supers[0] ? .25f : .5f, model["super_attack"].speed);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PauseDuringTrixiesSlowDownHoldsWhenTheSlowDownEnds() {
			Host.Reset();
			TrixieSuper super = null;
			PathTests.Race(() => {
				CharacterBaseMovement user = Racer("3trixie", Vector3.zero);
				Racer("2colton", Vector3.forward * 2f);
				super = new GameObject("super").AddComponent<TrixieSuper>();
				super.transform.parent = user.transform;
				super.ImmunityToCharacter = user.collider;
				GameObject clock = Host.Prefab(new GameObject("clock"));
				TrixieSingleClock single = clock.AddComponent<TrixieSingleClock>();
				single.OnAppearParticles = new OneShotObjects[0];
				single.StaticParticles = new OneShotObjects[0];
				super.ClockTimeObject = clock;
			});
			// The clocks are made a second in; the slow-down starts ActivationDelay after the switch on.
			Host.Run(1.2f);
			super.enabled = true;
			Host.Run(1.1f);
			Assert.Equal(.2f, Time.timeScale);
			// Paused as the pause button does, before SlowTimeScaleForLength is over.
			Time.timeScale = 0f;
			Host.Run(1f);
			Assert.Equal(0f, Time.timeScale);
			Assert.Empty(Host.Errors);
		}

		// A robot's wall zone without a TriggerState of its own has no wall mesh to hide.
		[Theory]
		[InlineData(Zone.DemonSwordZone)]
		[InlineData(Zone.RobotWallZone)]
		public void BossSlicesAtEachWallItReachesAndShakesTheScreenOnEverySlice(Zone type) {
			Host.Reset();
			RobotBaseMovement demon = Boss(0f, 100f, type, 10f, 20f);
			List<float> slices = new List<float>();
			int breaks = AchievementAndLanguageTests.Logged("[audio] wallbreak", () => {
				for (int i = 0; i < 300; i++) {
					bool slicing = demon.CurrentAction == RobotAction.SwordAttack;
					Host.RunFrame();
					if (!slicing && demon.CurrentAction == RobotAction.SwordAttack) slices.Add(demon.transform.position.z);
				}
			});
			// Each wall is sliced once the demon is half a unit past it, not on entering its zone.
			Assert.Equal(2, slices.Count);
			Assert.InRange(slices[0], 10.5f, 11f);
			Assert.InRange(slices[1], 20.5f, 21f);
			// Each slice breaks its wall: ShakeScreen shakes the camera and plays the break sound.
			Assert.Equal(2, breaks);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DemonsMeteorFacesThePointAheadOfThePlayerItFallsOn() {
			Host.Reset();
			// In its meteor zone the demon runs 4 ahead of the player and launches one meteor back.
			Boss(46f, 50f, Zone.DemonMeteorZone, 46.5f);
			int flown;
			Assert.True(FlightFacing(5f, out flown) < 1f);
			Assert.Equal(1, flown);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DemonsSliceDropsItsZonesPlatformAsTheSwordComesDown() {
			Host.Reset();
			RobotBaseMovement demon = Boss(0f, 100f, Zone.DemonSwordZone, 10f);
			GameObject bridge = new GameObject("bridge");
			bridge.transform.position = new Vector3(0f, -.1f, 10f);
			GameObject.Find("DemonSwordZone").AddComponent<DemonPlatform>().platform = bridge;
			for (int i = 0; i < 150 && demon.CurrentAction != RobotAction.SwordAttack; i++) Host.RunFrame();
			Host.Run(.4f);
			Assert.Equal(-.1f, bridge.transform.position.y);
			Host.Run(1f);
			Assert.True(bridge.transform.position.y < -3f);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DemonBroughtBackAfterASwordKillInItsSliceComesBehindTheRespawnedPlayer() {
			Host.Reset();
			RobotBaseMovement demon = Boss(0f, 12f, Zone.DemonSwordZone, 10f);
			CharacterBaseMovement player = demon._playerControls;
			// The last checkpoint is 10 behind the wall; the player respawns there a second after dying.
			player.RespawnPoint = new Vector3(.7f, 0f, 0f);
			player.DeathTime = 1f;
			for (int i = 0; i < 150 && demon.CurrentAction != RobotAction.SwordAttack; i++) Host.RunFrame();
			// The sword kills the player as the slice starts.
			MailBox.Instance.InvokePlayerSmashed(null, player.collider);
			while (demon.CurrentAction == RobotAction.SwordAttack) Host.RunFrame();
			float nearest = float.MaxValue;
			for (int i = 0; i < 60; i++) {
				Host.RunFrame();
				nearest = Mathf.Min(nearest, demon.transform.position.z - player.transform.position.z);
			}
			Assert.InRange(nearest, -1.1f, -.5f);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LaserZoneWithoutAPlatformLeavesTheNextZonesLaserFiring() {
			Host.Reset();
			CharacterBaseMovement player = null;
			GameObject track = null, platform = null;
			PathTests.Race(() => {
				player = Racer("1axel", Vector3.zero);
				GameObject laser = new GameObject("laser");
				laser.AddComponent<LineRenderer>();
				laser.AddComponent<TechLazer>().laser_hitbox = new GameObject("hitbox");
				track = new GameObject("track");
				platform = new GameObject("platform");
				platform.transform.position = Vector3.forward * 5f;
				platform.AddComponent<TechPlatform>();
			});
			Host.RunFrame();
			MailBox.Instance.InvokeAssignPlayerControls(player.transform);
			// Entering a laser zone, as its AiAreaMechanic reports it with the zone's parent.
			MailBox.Instance.InvokeEnterLaserZone(player.collider, track.transform);
			Host.Run(2.5f);
			MailBox.Instance.InvokeEnterLaserZone(player.collider, platform.transform);
			Host.Run(2f);
			Assert.True(platform.transform.position.y < -3f);
			// The one error is TechLazer.Start parenting its own transform to itself.
			Assert.DoesNotContain(Host.Errors, e => e.Contains("Exception"));
		}

		// The example's level with racers that have no grind sparks (no GrindSpawnObject): the
		// player turns super and back as CharacterPowerEffects announces it.
		[Fact]
		public void RacerWithoutGrindSparksTurnsSuperAndBack() {
			Program.SetUp(null);
			Host.RegisterScene("_1sky_0", () => {
				StageScene.Build("_1sky_0");
				UnityEngine.Object.FindObjectOfType<CharacterInformation>().GenericController.GetComponent<CharacterAnimations>().GrindSpawnObject = null;
			});
			Host.LoadScene("_1sky_0");
			Host.RunFrame();
			string player = Array.Find(UnityEngine.Object.FindObjectsOfType<CharacterBaseMovement>(), r => r.name.EndsWith("-Player")).name;
			MailBox.Instance.InvokeAnnounceSuperActive(player);
			MailBox.Instance.InvokeAnnounceSuperInactive(player);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ColtonsMissileFliesAtItsSpeedAtSixtyFramesASecond() {
			Host.Reset();
			ColtonSingleMissile missile = null;
			Host.Build(() => {
				missile = new GameObject("missile").AddComponent<ColtonSingleMissile>();
				missile.DestroyExplosionParticles = new OneShotObjects[0];
				missile.TargetTransform = new GameObject("rival").transform;
				missile.TargetTransform.position = Vector3.forward * 30f;
			});
			Host.RunFrame(1f / 60f);
			// Switched on at the end of its placement tween, as ColtonSuper's tween does.
			missile.SendMessage("EnableMissile");
			Host.Run(1f, 1f / 60f);
			// LerpTowardsTargetSpeed 20 a second, give or take a step of 1/30 s.
			Assert.InRange(missile.transform.position.z, 19f, 20.01f);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void RobotLaunchesEveryMissileOfAnOddOrder() {
			Host.Reset();
			// Past its missile zone the robot runs 4 ahead of the player and launches the zone's order.
			Boss(40f, 50f, Zone.RobotMissileZone, 45f);
			GameObject.Find("RobotMissileZone").AddComponent<MissileOrder>().missileTypes =
				new[] { new MissileType(), new MissileType(), new MissileType(), new MissileType(), new MissileType() };
			Host.Run(5f);
			// The pool waits at the origin; a launched missile falls ahead of the player.
			RobotMissile[] missiles = UnityEngine.Object.FindObjectsOfType<RobotMissile>();
			Assert.Equal(5, Array.FindAll(missiles, m => m.transform.position.z > 50f).Length);
			Assert.Empty(Host.Errors);
		}

		[Theory]
		[InlineData(Zone.DemonSwordZone)]
		[InlineData(Zone.RobotWallZone)]
		public void BossPlaysItsSwordSoundOncePerSlice(Zone type) {
			Host.Reset();
			RobotBaseMovement boss = Boss(0f, 100f, type, 10f);
			boss.GetComponent<RobotAnimation>().SwordAttackSound = new AudioClip { name = "swing" };
			// The sword comes down while the slice clip is between its two anchors.
			Assert.Equal(1, AchievementAndLanguageTests.Logged("[audio] swing", () => Host.Run(6f)));
			Assert.Equal(RobotAction.Ready, boss.CurrentAction);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PyrhonsMeteorLandsOnRaisedGroundAndSmashesTheRivalThere() {
			Host.Reset();
			CharacterBaseMovement rival = null;
			Transform super = null;
			DemonMeteor meteor = null;
			PathTests.Race(() => {
				GameObject ground = new GameObject("ground");
				ground.transform.position = Vector3.up * 1.9f;
				ground.AddComponent<BoxCollider>().size = new Vector3(2f, .2f, 4f);
				// Where a super sits over its racer on that ground; the racer is left out, as the
				// meteor's ground ray may strike its body.
				super = new GameObject("super").transform;
				super.position = Vector3.up * 2.36f;
				rival = Racer("2axel", new Vector3(.35f, 2f, .5f));
				meteor = new GameObject("meteor").AddComponent<DemonMeteor>();
			});
			Host.Run(.2f);
			meteor.LaunchMeteorFromPyrhon(super, null);
			// The lowest the meteor comes before it is parked at y -10 after its blast.
			float lowest = float.MaxValue;
			for (int i = 0; i < 30; i++) {
				Host.RunFrame();
				if (meteor.transform.position.y > -5f) lowest = Mathf.Min(lowest, meteor.transform.position.y);
			}
			Assert.InRange(lowest, 2f, 2.1f);
			Assert.Equal(CharacterAction.Dead, rival.CurrentAction);
			Assert.Empty(Host.Errors);
		}
	}
}
