// Engine stand-in: UnityEngine.Object, the base of every engine object. A destroyed object equals
// null; Instantiate deep-clones (see Cloner); Destroy is deferred to the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		static int _nextId;
		int _id = ++_nextId;
		string _name = "";
		internal bool destroyed;

		public string name {
			get { return this is Component ? ((Component)this).gameObject.name : _name; }
			set { if (this is Component) ((Component)this).gameObject.name = value; else _name = value; }
		}

		// A copy of an asset (material, mesh, clip) for Instantiate; assets with inner state override it.
		internal virtual Object CloneAsset() {
			Object copy = (Object)MemberwiseClone();
			copy._id = ++_nextId;
			return copy;
		}

		public int GetInstanceID() {
			return _id;
		}

		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public override bool Equals(object other) {
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode() {
			return _id;
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original) {
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Cloner.Clone(original, null, null);
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			World.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj) {
			if (IsNull(obj)) return;
			World.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			// A GameObject that has a parent marks its whole root to be kept here, whereas Unity
			// applies DontDestroyOnLoad only to root GameObjects and warns for any other.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}

		// Active objects only, as the engine: components need an active GameObject (and Behaviours
		// to be enabled is not required).
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in World.SceneObjects()) {
				if (type.IsInstanceOfType(go)) {
					if (go.activeInHierarchy) found.Add(go);
					continue;
				}
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return (T[])FindObjectsOfType(typeof(T));
		}
	}
}
