// Engine stand-in: the world of live objects and the player loop that the engine runs each frame
// (fixed steps, Start, Update, invokes and coroutines, LateUpdate, destroys and scene loads).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	internal static class World {
		internal sealed class PendingInvoke {
			internal MonoBehaviour target;
			internal string method;
			internal float due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> sceneOrder = new List<string>();
		// Scene loads asked for this frame, in order, each with whether it is additive.
		internal static readonly List<KeyValuePair<string, bool>> pendingLevels = new List<KeyValuePair<string, bool>>();
		static int building;

		internal static void Register(GameObject go) {
			objects.Add(go);
		}

		internal static void Register(Component c) {
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
		}

		internal static IEnumerable<GameObject> SceneObjects() {
			return objects.Where(g => g.inScene);
		}

		internal static void Clear() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			pendingWake.Clear();
			scenes.Clear();
			sceneOrder.Clear();
			pendingLevels.Clear();
			building = 0;
		}

		// Objects created inside a build (a scene load, or the host's own set-up) wake together at
		// its end, once every field is set, as the engine does when it loads a scene.
		internal static void Build(Action build) {
			building++;
			try {
				build();
			} finally {
				building--;
			}
			if (building > 0) return;
			MonoBehaviour[] waking = pendingWake.ToArray();
			pendingWake.Clear();
			foreach (MonoBehaviour mb in waking) Wake(mb);
		}

		internal static void Wake(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || !mb.gameObject.inScene || !mb.gameObject.activeInHierarchy) return;
			if (building > 0) {
				if (!pendingWake.Contains(mb)) pendingWake.Add(mb);
				return;
			}
			if (!mb.awoken) {
				mb.awoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) {
				mb.onEnabled = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb) {
			if (!mb.onEnabled) return;
			mb.onEnabled = false;
			Messages.Call(mb, "OnDisable");
		}

		internal static void ActiveChanged(List<GameObject> wasActive, List<GameObject> nowActive) {
			foreach (GameObject go in wasActive.Except(nowActive))
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) {
					Disable(mb);
					foreach (Coroutine co in coroutines.Where(co => co.owner == mb).ToArray()) co.Stop();
				}
			foreach (GameObject go in nowActive.Except(wasActive))
				foreach (Component c in go.components.ToArray()) Wake(c);
		}

		internal static void EnabledChanged(Behaviour b) {
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken) return;
			if (mb.enabled) Wake(mb);
			else Disable(mb);
		}

		internal static void ScheduleDestroy(Object obj, float at) {
			destroys.Add(new KeyValuePair<Object, float>(obj, at));
		}

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (comp is Transform) {
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (go != null) {
				List<GameObject> all = go.Hierarchy().ToList();
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) EndComponent(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (GameObject g in all) {
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
					objects.Remove(g);
				}
			} else if (comp != null) {
				EndComponent(comp);
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
			} else {
				obj.destroyed = true;
			}
		}

		static void EndComponent(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed) return;
			Disable(mb);
			if (mb.awoken) Messages.Call(mb, "OnDestroy");
			behaviours.Remove(mb);
			invokes.RemoveAll(i => i.target == mb);
			foreach (Coroutine co in coroutines.Where(co => co.owner == mb).ToArray()) co.Stop();
		}

		static MonoBehaviour[] Running() {
			return behaviours.Where(mb => mb.onEnabled && !mb.destroyed).ToArray();
		}

		static void RunStarts() {
			foreach (MonoBehaviour mb in Running())
				if (!mb.started && mb.onEnabled && !mb.destroyed) {
					mb.started = true;
					Messages.Call(mb, "Start", null, true);
				}
		}

		static void CallAll(string message) {
			foreach (MonoBehaviour mb in Running())
				if (mb.started && mb.onEnabled && !mb.destroyed && Messages.Has(mb, message)) Messages.Call(mb, message);
		}

		// One frame of dt seconds of real time.
		internal static void Step(float dt) {
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.realtimeSinceStartup += dt;
			// Not capped, unlike Unity, where Time.maximumDeltaTime limits how far time and the
			// fixed steps advance in one frame. Here a 1 s frame runs 50 fixed steps.
			Time.frameDeltaTime = dt * Time.timeScale;
			Time.time += Time.frameDeltaTime;

			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f) {
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				RunStarts();
				CallAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				foreach (Coroutine co in coroutines.Where(c => c.waitFixed).ToArray()) co.Step();
				Time.inFixedStep = false;
			}

			RunStarts();
			CallAll("Update");
			RunInvokes();
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.waitingFor == null && !co.waitFixed && !co.waitEndOfFrame
					&& co.steppedFrame < Time.frameCount && co.wakeTime <= Time.time) co.Step();
			Animation.StepAll(Time.frameDeltaTime);
			AudioSource.StepAll(dt);
			CallAll("LateUpdate");
			Renderer.UpdateVisibility();
			foreach (Coroutine co in coroutines.Where(c => c.waitEndOfFrame).ToArray()) co.Step();

			DestroyDue();
			if (pendingLevels.Count > 0) {
				KeyValuePair<string, bool>[] loads = pendingLevels.ToArray();
				pendingLevels.Clear();
				foreach (KeyValuePair<string, bool> load in loads) LoadLevel(load.Key, load.Value, true);
				// What the new scene's scripts destroyed as it woke goes before its first frame.
				DestroyDue();
			}
			PlayerPrefs.Flush();
		}

		internal static void DestroyDue() {
			foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToArray()) {
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		static void RunInvokes() {
			foreach (PendingInvoke i in invokes.ToArray()) {
				if (i.due > Time.time || !invokes.Contains(i) || i.target.destroyed) continue;
				invokes.Remove(i);
				Messages.Call(i.target, i.method, null, true);
			}
		}

		// OnLevelWasLoaded is announced for every load but the first scene's.
		internal static void LoadLevel(string name, bool additive, bool announce) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
				foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray())
					DestroyNow(go);
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			Time.levelLoadTime = Time.time;
			Build(build);
			if (!announce) return;
			foreach (MonoBehaviour mb in Running()) Messages.Send(mb, "OnLevelWasLoaded", Application.loadedLevel, false);
		}
	}
}
