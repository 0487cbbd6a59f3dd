// Engine stand-in: UnityEngine.SkinnedMeshRenderer, a renderer of a mesh moved by bone transforms.
namespace UnityEngine {
	public class SkinnedMeshRenderer : Renderer {
		[SerializeField] Mesh _sharedMesh;
		[SerializeField] Transform[] _bones = new Transform[0];
		[SerializeField] bool _updateWhenOffscreen;

		public Mesh sharedMesh {
			get { return _sharedMesh; }
			set { _sharedMesh = value; }
		}

		public Transform[] bones {
			get { return (Transform[])_bones.Clone(); }
			set { _bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
		}

		/// <summary>
		/// Only stored: this stub never skins the mesh, whereas in Unity true keeps the skinned
		/// mesh updating while it is offscreen.
		/// </summary>
		public bool updateWhenOffscreen {
			get { return _updateWhenOffscreen; }
			set { _updateWhenOffscreen = value; }
		}
	}
}
