// Engine stand-in: UnityEngine.Renderer and MeshRenderer, drawing as data: the materials an object
// is drawn with, whether it is drawn, and the OnBecameVisible/OnBecameInvisible messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Renderer : Component {
		// Renderers whose scripts were last told they are visible; one of them destroyed while its
		// object lives on still owes that object an OnBecameInvisible.
		static readonly List<Renderer> visibleRenderers = new List<Renderer>();

		[SerializeField] bool _enabled = true;
		[SerializeField] Material[] _materials = new Material[0];
		[SerializeField] bool _castShadows = true;
		[SerializeField] bool _receiveShadows = true;
		[NonSerialized] bool _visible;

		public bool enabled {
			get { return _enabled; }
			set { _enabled = value; }
		}

		public bool castShadows {
			get { return _castShadows; }
			set { _castShadows = value; }
		}

		public bool receiveShadows {
			get { return _receiveShadows; }
			set { _receiveShadows = value; }
		}

		public Material sharedMaterial {
			get { return _materials.Length > 0 ? _materials[0] : null; }
			set {
				if (_materials.Length == 0) _materials = new Material[1];
				_materials[0] = value;
			}
		}

		public Material[] sharedMaterials {
			get { return (Material[])_materials.Clone(); }
			set { _materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// This renderer's own copy of its material, made on first access (and again after another
		// material is assigned); changing it leaves every other user of the shared material as is.
		public Material material {
			get { return Instance(0); }
			set { sharedMaterial = value; }
		}

		public Material[] materials {
			get {
				Material[] result = new Material[_materials.Length];
				for (int i = 0; i < result.Length; i++) result[i] = Instance(i);
				return result;
			}
			set { sharedMaterials = value; }
		}

		Material Instance(int index) {
			if (index >= _materials.Length) return null;
			Material shared = _materials[index];
			if (shared == null || ReferenceEquals(shared.owner, this)) return shared;
			Material copy = new Material(shared);
			copy.name = shared.name + " (Instance)";
			copy.owner = this;
			_materials[index] = copy;
			return copy;
		}

		internal static void Reset() {
			visibleRenderers.Clear();
		}

		// After LateUpdate: a renderer enabled on an active scene object is visible; the scripts of
		// its object hear when that starts and when it stops.
		internal static void UpdateVisibility() {
			foreach (GameObject go in World.SceneObjects().ToArray()) {
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) {
					Renderer r = c as Renderer;
					if (r == null || r.destroyed || go.destroyed) continue;
					bool visible = active && r._enabled;
					if (visible == r._visible) continue;
					r._visible = visible;
					if (visible) visibleRenderers.Add(r);
					else visibleRenderers.Remove(r);
					Notify(go, visible ? "OnBecameVisible" : "OnBecameInvisible");
				}
			}
			foreach (Renderer r in visibleRenderers.ToArray()) {
				if (!r.destroyed && r.gameObject.inScene) continue;
				visibleRenderers.Remove(r);
				r._visible = false;
				if (!r.gameObject.destroyed) Notify(r.gameObject, "OnBecameInvisible");
			}
		}

		static void Notify(GameObject go, string message) {
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Messages.Send((MonoBehaviour)c, message, null, false);
		}
	}

	public class MeshRenderer : Renderer {
	}
}
