// Engine stand-in: UnityEngine.ParticleEmitter, the legacy emitter, as data: the emit switch and
// the number of particles emitted in bursts by Emit (nothing is drawn and particles never die).
using System;

namespace UnityEngine {
	public class ParticleEmitter : Component {
		[SerializeField] bool _emit = true;
		[SerializeField] bool _enabled = true;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		int _particleCount;
		System.Random _random;

		// Continuous emission on or off.
		public bool emit {
			get { return _emit; }
			set { _emit = value; }
		}

		public bool enabled {
			get { return _enabled; }
			set { _enabled = value; }
		}

		// Particles emitted by Emit since the emitter was created.
		public int particleCount {
			get { return _particleCount; }
		}

		// Emits a burst of between minEmission and maxEmission particles (an enabled emitter on an
		// active object only).
		public void Emit() {
			if (destroyed || !_enabled || !gameObject.activeInHierarchy || !gameObject.inScene) return;
			if (_random == null) _random = new System.Random(GetInstanceID());
			float min = Math.Min(minEmission, maxEmission), max = Math.Max(minEmission, maxEmission);
			_particleCount += (int)Math.Round(min + (max - min) * _random.NextDouble());
		}
	}
}
