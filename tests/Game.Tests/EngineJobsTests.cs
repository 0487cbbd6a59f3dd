/*
 * Exercises small runtime helpers on the test host: delayed calls on scaled or real time, a mover
 * that bounces an object out and back while its renderer is enabled, int arrays saved through
 * PlayerPrefsX, and one-shot objects that CreateObjectInherited clones under a parent. Every test
 * starts from Host.Reset, builds its objects inside Host.Build, and then advances the host by
 * frames or seconds before asserting.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	// The game's helper scripts running on the engine stand-in.
	public class EngineJobsTests {
		[Fact]
		public void DelayedCallsFollowScaledTimeOrRealTime() {
			Host.Reset();
			int scaled = 0, real = 0;
			Time.timeScale = 0f;
			// Both calls wait 0.5 s; the last argument picks real time, so with timeScale at 0
			// only the second call can make progress.
			RunMethodMaster.Instance.RunFunctionAfterDelay(.5f, () => scaled++, false);
			RunMethodMaster.Instance.RunFunctionAfterDelay(.5f, () => real++, true);
			Host.Run(.4f);
			Assert.Equal(0, real);
			// 0.4 + 0.2 = 0.6 s of real time passes the 0.5 s delay, while the scaled call has
			// still gained nothing.
			Host.Run(.2f);
			Assert.Equal(1, real);
			Assert.Equal(0, scaled);
			Time.timeScale = 1f;
			Host.Run(.4f);
			Assert.Equal(0, scaled);
			// Scaled time only counts once timeScale is 1: 0.4 s is short of the delay, and 0.4 +
			// 0.2 = 0.6 s passes it.
			Host.Run(.2f);
			Assert.Equal(1, scaled);
		}

		[Fact]
		public void PingPongMovesOutAndBackOnlyWhileVisible() {
			Host.Reset();
			GameObject go = null;
			Host.Build(() => {
				go = new GameObject("arrow");
				go.AddComponent<MeshRenderer>();
				MovePingPong move = go.AddComponent<MovePingPong>();
				move.AddMovementTotal = new Vector3(0f, 1f, 0f);
			});
			float highest = 0f;
			// The highest point over seven frames must reach the full AddMovementTotal of 1, and
			// six more frames must bring the object back to its start.
			for (int i = 0; i < 7; i++) {
				Host.RunFrame();
				highest = Mathf.Max(highest, go.transform.position.y);
			}
			Assert.Equal(1f, highest, 3);
			Host.Run(6 * Host.FrameTime);
			Assert.Equal(0f, go.transform.position.y, 3);
			// Hidden at the end of the next frame, it stops where it is.
			go.renderer.enabled = false;
			Host.RunFrame();
			float hiddenAt = go.transform.position.y;
			// Three more frames must leave the position exactly as it was, not merely close to it.
			Host.Run(3 * Host.FrameTime);
			Assert.Equal(hiddenAt, go.transform.position.y);
		}

		[Fact]
		public void IntArraysAreSavedAndReadBack() {
			Host.Reset();
			PlayerPrefsX.SetIntArray("1axel_1sky_3", 1, -2, 300);
			Assert.Equal(new[] { 1, -2, 300 }, PlayerPrefsX.GetIntArray("1axel_1sky_3"));
			Assert.Null(PlayerPrefsX.GetIntArray("never saved"));
		}

		[Fact]
		public void OneShotObjectsSpawnUnderTheirParentAndEmitWhenTurnedOn() {
			Host.Reset();
			GameObject prefab = Host.Prefab(new GameObject("sparks"));
			prefab.AddComponent<ParticleEmitter>();
			prefab.AddComponent<OneShotEmitter>();
			Transform parent = null;
			OneShotObjects[] shots = { new OneShotObjects { OneShotObject = prefab, OffSet = new Vector3(0f, 1f, 0f) } };
			Host.Build(() => {
				parent = new GameObject("racer").transform;
				parent.position = new Vector3(5f, 0f, 0f);
			});
			// The array overload replaces each entry's OneShotObject with its spawned copy, which
			// is why the prefab and the spawned object differ afterwards.
			BaseClasses.CreateObjectInherited(shots, parent);
			Host.RunFrame();
			GameObject spawned = shots[0].OneShotObject;
			Assert.NotSame(prefab, spawned);
			Assert.Same(parent, spawned.transform.parent);
			// The parent at x 5 plus an OffSet of 1 in y gives (5, 1, 0) in world space.
			Assert.Equal(new Vector3(5f, 1f, 0f), spawned.transform.position);
			Assert.Equal(0, spawned.particleEmitter.particleCount);
			// The copy emits nothing until TurnOnParticle; one frame later it has particles and
			// its OneShotEmitter has switched itself off.
			shots[0].TurnOnParticle();
			Host.RunFrame();
			Assert.True(spawned.particleEmitter.particleCount > 0);
			Assert.False(spawned.GetComponent<OneShotEmitter>().enabled);
		}

		[Fact]
		public void LocalRotationKeyGivesTheSpawnedObjectsThatRotationUnderARotatedParent() {
			Host.Reset();
			GameObject prefab = Host.Prefab(new GameObject("sparks"));
			OneShotObjects[] shots = { new OneShotObjects { OneShotObject = prefab } };
			Transform parent = null;
			Host.Build(() => {
				parent = new GameObject("racer").transform;
				parent.rotation = Quaternion.Euler(90f, 0f, 0f);
			});
			// The parent's 90-degree turn about x must not leak into the result: both overloads
			// give the local rotation named by the "localrotation" key, and neither logs an error.
			Dictionary<string, Vector3> values = new Dictionary<string, Vector3> { { "localrotation", new Vector3(0f, 90f, 0f) } };
			GameObject spawned = BaseClasses.CreateObjectInherited(prefab, parent, values);
			BaseClasses.CreateObjectInherited(shots, parent, values);
			Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), spawned.transform.localRotation) < .01f);
			Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), shots[0].OneShotObject.transform.localRotation) < .01f);
			Assert.Empty(Host.Errors);
		}
	}
}
