// Engine stand-in: UnityEngine.AudioSource. The sound device is a stand-in: each clip that starts
// playing writes "[audio] <clip name>" to standard output (not for a muted source or a null clip).
// A playing source that does not loop stops after its clip's length, in real (unscaled) time.
using System;
using System.Linq;

namespace UnityEngine {
	public class AudioSource : Behaviour {
		[SerializeField] AudioClip _clip;
		[SerializeField] float _volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool bypassEffects;
		bool _playing, _awoken;
		float _time;
		int _startFrame;

		// Changing the clip of a playing source stops it, as the engine does.
		public AudioClip clip {
			get { return _clip; }
			set {
				if (ReferenceEquals(_clip, value)) return;
				_clip = value;
				_playing = false;
			}
		}

		public float volume {
			get { return _volume; }
			set { _volume = Math.Clamp(value, 0f, 1f); }
		}

		public bool isPlaying {
			get {
				EnsureAwake();
				if (!Playable) _playing = false;
				return _playing;
			}
		}

		// Plays the clip from its start (again, if it was playing). A first Play stands for the wake
		// play too, which it would restart at once.
		public void Play() {
			if (Playable) _awoken = true;
			if (!CanPlay()) return;
			_playing = false;
			if (_clip == null) return;
			_playing = true;
			_time = 0f;
			_startFrame = Time.frameCount;
			Sound(_clip);
		}

		// Plays the clip over whatever the source plays, without touching clip or isPlaying.
		public void PlayOneShot(AudioClip clip) {
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
			EnsureAwake();
			if (!CanPlay() || clip == null) return;
			Sound(clip);
		}

		public void Stop() {
			EnsureAwake();
			_playing = false;
			_time = 0f;
		}

		// Plays the clip from a new "One shot audio" object at the position, destroyed when it ends.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			PlayClipAtPoint(clip, position, 1f);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip.length * Math.Max(Time.timeScale, 0.01f));
		}

		bool Playable {
			get { return !destroyed && isActiveAndEnabled && gameObject.inScene; }
		}

		bool CanPlay() {
			if (Playable) return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}

		void Sound(AudioClip clip) {
			if (!mute) Console.WriteLine("[audio] " + clip.name);
		}

		// playOnAwake: the engine plays when the source wakes; the stand-in does it the first time
		// the source is stepped or used while active in the scene.
		void EnsureAwake() {
			if (_awoken || !Playable) return;
			_awoken = true;
			if (playOnAwake && _clip != null) Play();
		}

		void Step(float dt) {
			EnsureAwake();
			if (!_playing || _startFrame == Time.frameCount) return;
			_time += dt * Math.Abs(pitch);
			if (!loop && _time >= _clip.length) {
				_playing = false;
				_time = 0f;
			}
		}

		// Called by the player loop once a frame with the unscaled frame time. Sources on inactive
		// objects or disabled stop, as in the engine.
		internal static void StepAll(float dt) {
			foreach (GameObject go in World.SceneObjects().ToArray())
				foreach (AudioSource s in go.components.OfType<AudioSource>().ToArray()) {
					if (s.destroyed) continue;
					if (!s.Playable) s._playing = false;
					else s.Step(dt);
				}
		}
	}
}
