// Engine stand-in: UnityEngine.Animation, the legacy animation player, with its AnimationState and
// WrapMode. Clips are data (name, length, wrap mode) the host gives with AddClip or clip; playing
// states advance their time each frame and non-looping ones stop after their length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum WrapMode {
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class Animation : Behaviour {
		// A clip under the name its state is played by; serialized so prefab clones carry it.
		[Serializable]
		internal sealed class ClipEntry {
			public string name;
			public AnimationClip clip;
		}

		[SerializeField] List<ClipEntry> _clips = new List<ClipEntry>();
		[SerializeField] AnimationClip _clip;
		[SerializeField] WrapMode _wrapMode = WrapMode.Default;
		public bool playAutomatically = true;
		Dictionary<string, AnimationState> _states;
		bool _started;

		// The default clip; assigning one also adds it under its own name, as the inspector does.
		public AnimationClip clip {
			get { return _clip; }
			set {
				_clip = value;
				if (value != null && !_clips.Any(e => ReferenceEquals(e.clip, value))) AddClip(value, value.name);
			}
		}

		public WrapMode wrapMode {
			get { return _wrapMode; }
			set {
				_wrapMode = value;
				foreach (AnimationState s in States().Values) s.wrapMode = value;
			}
		}

		public bool isPlaying {
			get {
				EnsureStarted();
				return States().Values.Any(s => s.enabled);
			}
		}

		public AnimationState this[string name] {
			get {
				EnsureStarted();
				AnimationState s;
				return name != null && States().TryGetValue(name, out s) ? s : null;
			}
		}

		public void AddClip(AnimationClip clip, string newName) {
			if (clip == null) {
				Debug.LogError("Animation.AddClip: clip is null");
				return;
			}
			_clips.RemoveAll(e => e.name == newName);
			_clips.Add(new ClipEntry { name = newName, clip = clip });
			if (_states != null) _states[newName] = NewState(newName, clip);
		}

		// Plays the default clip.
		public bool Play() {
			EnsureStarted();
			if (_clip == null) return false;
			ClipEntry entry = _clips.FirstOrDefault(e => ReferenceEquals(e.clip, _clip));
			return Play(entry != null ? entry.name : _clip.name);
		}

		// Starts the state at once and stops every other; a state already playing is not rewound.
		public bool Play(string animation) {
			EnsureStarted();
			AnimationState target = Find(animation);
			if (target == null) return false;
			foreach (AnimationState s in States().Values)
				if (s != target) s.Stop();
			target.enabled = true;
			target.weight = 1f;
			target.fadeRate = 0f;
			return true;
		}

		public void CrossFade(string animation) {
			CrossFade(animation, 0.3f);
		}

		// Fades the state in over fadeLength seconds and the others out; those stop once faded out.
		public void CrossFade(string animation, float fadeLength) {
			EnsureStarted();
			if (fadeLength <= 0f) {
				Play(animation);
				return;
			}
			AnimationState target = Find(animation);
			if (target == null) return;
			foreach (AnimationState s in States().Values)
				if (s != target && s.enabled) s.FadeTo(0f, fadeLength);
			if (!target.enabled) {
				target.enabled = true;
				target.weight = 0f;
			}
			target.FadeTo(1f, fadeLength);
		}

		public void Stop() {
			EnsureStarted();
			foreach (AnimationState s in States().Values) s.Stop();
		}

		public bool IsPlaying(string name) {
			EnsureStarted();
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public void Rewind(string name) {
			EnsureStarted();
			AnimationState s = this[name];
			if (s != null) s.time = 0f;
		}

		Dictionary<string, AnimationState> States() {
			if (_states == null) {
				_states = new Dictionary<string, AnimationState>();
				foreach (ClipEntry e in _clips)
					if (e.clip != null && e.name != null) _states[e.name] = NewState(e.name, e.clip);
			}
			return _states;
		}

		AnimationState NewState(string name, AnimationClip clip) {
			return new AnimationState(name, clip, clip.wrapMode != WrapMode.Default ? clip.wrapMode : _wrapMode);
		}

		AnimationState Find(string name) {
			AnimationState s = this[name];
			if (s == null)
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!\n"
					+ "Please attach an animation clip with the name '" + name + "' or call this function only for existing animations.");
			return s;
		}

		// The engine plays the default clip when the component first comes alive; the stand-in does
		// it the first time the component is stepped or used while active in the scene.
		void EnsureStarted() {
			if (_started || destroyed || !isActiveAndEnabled || !gameObject.inScene) return;
			_started = true;
			if (playAutomatically && _clip != null) Play();
		}

		void Step(float dt) {
			EnsureStarted();
			foreach (AnimationState s in States().Values.ToArray())
				if (s.enabled) s.Step(dt);
		}

		// Called by the player loop once a frame with the scaled frame time.
		internal static void StepAll(float dt) {
			foreach (GameObject go in World.SceneObjects().ToArray()) {
				if (!go.activeInHierarchy) continue;
				foreach (Animation a in go.components.OfType<Animation>().ToArray())
					if (!a.destroyed && a.enabled) a.Step(dt);
			}
		}
	}

	// The playing state of one clip in an Animation.
	public sealed class AnimationState {
		readonly string _name;
		readonly AnimationClip _clip;
		public float speed = 1f;
		public float time;
		public WrapMode wrapMode;
		public bool enabled;
		internal float weight, targetWeight, fadeRate;

		internal AnimationState(string name, AnimationClip clip, WrapMode wrapMode) {
			_name = name;
			_clip = clip;
			this.wrapMode = wrapMode;
		}

		public string name {
			get { return _name; }
		}

		public float length {
			get { return _clip.length; }
		}

		internal void FadeTo(float target, float fadeLength) {
			targetWeight = target;
			fadeRate = Math.Abs(target - weight) / fadeLength;
		}

		internal void Stop() {
			enabled = false;
			time = 0f;
			weight = 0f;
			fadeRate = 0f;
		}

		internal void Step(float dt) {
			time += dt * speed;
			if (fadeRate > 0f) {
				float step = fadeRate * dt;
				if (Math.Abs(targetWeight - weight) <= step) {
					weight = targetWeight;
					fadeRate = 0f;
					if (targetWeight <= 0f) {
						Stop();
						return;
					}
				} else {
					weight += targetWeight > weight ? step : -step;
				}
			}
			// Once (and Default) stops at the end, rewound; Loop, PingPong and ClampForever play on.
			if (wrapMode == WrapMode.Once || wrapMode == WrapMode.Default)
				if (speed >= 0f ? time >= length : time <= 0f) Stop();
		}
	}
}
