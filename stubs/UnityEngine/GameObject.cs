// Engine stand-in: UnityEngine.GameObject, a named holder of components in the transform hierarchy,
// with the active state, tags, layers, lookups and the legacy component shortcuts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool isAsset;
		[SerializeField] bool _activeSelf = true;
		/// <summary>
		/// Any string is accepted here, while Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name, params Type[] components) {
			this.name = name;
			World.Register(this);
			AddComponentInternal(typeof(Transform), false);
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool bare) {
			this.name = name;
			World.Register(this);
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return _activeSelf; }
		}

		public bool activeInHierarchy {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject._activeSelf) return false;
				return true;
			}
		}

		public bool active {
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		// An object is in the scene when it is alive and not part of a prefab asset.
		internal bool inScene {
			get { return !destroyed && !transform.root.gameObject.isAsset; }
		}

		public void SetActive(bool value) {
			if (_activeSelf == value) return;
			List<GameObject> wasActive = HierarchyActive(true);
			_activeSelf = value;
			World.ActiveChanged(wasActive, HierarchyActive(true));
		}

		public void SetActiveRecursively(bool state) {
			List<GameObject> wasActive = HierarchyActive(true);
			foreach (GameObject go in Hierarchy()) go._activeSelf = state;
			World.ActiveChanged(wasActive, HierarchyActive(true));
		}

		internal IEnumerable<GameObject> Hierarchy() {
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject go in child.gameObject.Hierarchy())
					yield return go;
		}

		List<GameObject> HierarchyActive(bool active) {
			return Hierarchy().Where(g => g.activeInHierarchy == active).ToList();
		}

		internal void SetActiveSilently(bool value) {
			_activeSelf = value;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType) {
			return AddComponentInternal(componentType, true);
		}

		internal Component AddComponentInternal(Type componentType, bool wake) {
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (!req.m_Type0.IsAbstract && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			World.Register(c);
			if (wake) World.Wake(c);
			return c;
		}

		public T GetComponent<T>() where T : class {
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type) {
			return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		}

		public T[] GetComponents<T>() where T : class {
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		public Component[] GetComponents(Type type) {
			return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public T GetComponentInChildren<T>() where T : class {
			return GetComponentsInChildren<T>(false).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() where T : class {
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class {
			return Hierarchy().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in World.SceneObjects().Where(g => g.transform.parent == null && g.activeSelf && g.name == parts[0])) {
					Transform found = root.transform.Find(parts[1]);
					if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
				}
				return null;
			}
			return World.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return World.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public Collider collider {
			get { return GetComponent<Collider>(); }
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}

		public Camera camera {
			get { return GetComponent<Camera>(); }
		}

		public Animation animation {
			get { return GetComponent<Animation>(); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public ParticleEmitter particleEmitter {
			get { return GetComponent<ParticleEmitter>(); }
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value) {
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) received |= Messages.Send((MonoBehaviour)c, methodName, value, false);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver
	}
}
