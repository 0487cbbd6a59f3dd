// Engine stand-in: UnityEngine.Component and Behaviour, the parts attached to a GameObject.
using System;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject _gameObject;

		public GameObject gameObject {
			get { return _gameObject; }
			internal set { _gameObject = value; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Renderer renderer {
			get { return gameObject.renderer; }
		}

		public Collider collider {
			get { return gameObject.collider; }
		}

		public Rigidbody rigidbody {
			get { return gameObject.rigidbody; }
		}

		public Camera camera {
			get { return gameObject.camera; }
		}

		public Animation animation {
			get { return gameObject.animation; }
		}

		public AudioSource audio {
			get { return gameObject.audio; }
		}

		public ParticleEmitter particleEmitter {
			get { return gameObject.particleEmitter; }
		}

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type) {
			return gameObject.GetComponent(type);
		}

		public T[] GetComponents<T>() where T : class {
			return gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() where T : class {
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : class {
			return gameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class {
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName) {
			gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value) {
			gameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component {
		[SerializeField] bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				World.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled {
			get { return _enabled && gameObject.activeInHierarchy; }
		}
	}
}
