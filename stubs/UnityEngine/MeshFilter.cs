// Engine stand-in: UnityEngine.MeshFilter, the mesh a MeshRenderer draws.
namespace UnityEngine {
	public sealed class MeshFilter : Component {
		[SerializeField] Mesh _sharedMesh;

		public Mesh sharedMesh {
			get { return _sharedMesh; }
			set { _sharedMesh = value; }
		}

		// This filter's own mesh: a new one when it has none, else a copy of the shared mesh made on
		// first access (and again after another mesh is assigned).
		public Mesh mesh {
			get {
				if (_sharedMesh != null && ReferenceEquals(_sharedMesh.owner, this)) return _sharedMesh;
				Mesh own;
				if (_sharedMesh == null) own = new Mesh();
				else {
					own = (Mesh)_sharedMesh.CloneAsset();
					own.name = _sharedMesh.name + " Instance";
				}
				own.owner = this;
				_sharedMesh = own;
				return own;
			}
			set { _sharedMesh = value; }
		}
	}
}
