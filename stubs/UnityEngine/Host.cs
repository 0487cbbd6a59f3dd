// Engine stand-in only (no such class in the engine): what the engine's player does around the
// scripts. Tests and the example reset the world, build objects, register scenes and resources,
// set input, screen and the PlayerPrefs file, and run frames.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Host {
		public const float FrameTime = 1f / 30f;

		// Everything the game logged as an error since the last reset.
		public static IList<string> Errors {
			get { return Debug.errors; }
		}

		public static void Reset() {
			World.Clear();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Renderer.Reset();
			Resources.registered.Clear();
			Resources.clips.Clear();
			Debug.errors.Clear();
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
			PlayerPrefs.Open(null);
			SetScreen(1024, 768, 132f);
		}

		// Creates objects as a scene load does: every script wakes (Awake, OnEnable) at the end,
		// once all the fields set here are in place.
		public static void Build(Action build) {
			World.Build(build);
		}

		// Turns an object into a prefab asset: out of the scene, never updated or found, kept across
		// scene loads; Instantiate makes live copies of it.
		public static GameObject Prefab(GameObject go) {
			go.isAsset = true;
			return go;
		}

		public static void RegisterScene(string name, Action build) {
			World.scenes[name] = build;
			if (!World.sceneOrder.Contains(name)) World.sceneOrder.Add(name);
		}

		public static void RegisterResource(string name, Object obj) {
			Resources.registered[name] = obj;
		}

		// Loads the scene now, as the player does with its first scene.
		public static void LoadScene(string name) {
			World.LoadLevel(name, false, false);
			World.DestroyDue();
			PlayerPrefs.Flush();
		}

		public static void RunFrame(float seconds = FrameTime) {
			World.Step(seconds);
		}

		public static void Run(float seconds, float frameTime = FrameTime) {
			for (float t = 0f; t < seconds - 1e-4f; t += frameTime) World.Step(frameTime);
		}

		public static void SetScreen(int width, int height, float dpi) {
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
		}

		public static void SetAxis(string name, float value) {
			Input.axes[name] = value;
		}

		public static void SetTouch(int id, Vector2 position, TouchPhase phase) {
			Input.SetTouch(id, position, phase);
		}

		public static void SetPrefsFile(string path) {
			PlayerPrefs.Open(path);
		}
	}
}
