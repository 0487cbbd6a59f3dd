// Engine stand-in: UnityEngine.Mesh, vertex, uv, triangle and skinning data, and bounds and
// normals computed from it.
namespace UnityEngine {
	// The arrays are replaced, never changed in place, so copies made by Instantiate share nothing
	// that changes.
	public sealed class Mesh : Object {
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Vector3[] _normals = new Vector3[0];
		int[] _triangles = new int[0];
		BoneWeight[] _boneWeights = new BoneWeight[0];
		Matrix4x4[] _bindposes = new Matrix4x4[0];
		Bounds _bounds;
		// The mesh filter whose own copy this is (made by MeshFilter.mesh), else null.
		internal MeshFilter owner;

		internal override Object CloneAsset() {
			Mesh copy = (Mesh)base.CloneAsset();
			copy.owner = null;
			return copy;
		}

		public Vector3[] vertices {
			get { return (Vector3[])_vertices.Clone(); }
			set { _vertices = (Vector3[])value.Clone(); }
		}

		public Vector2[] uv {
			get { return (Vector2[])_uv.Clone(); }
			set { _uv = (Vector2[])value.Clone(); }
		}

		public Vector3[] normals {
			get { return (Vector3[])_normals.Clone(); }
		}

		public BoneWeight[] boneWeights {
			get { return (BoneWeight[])_boneWeights.Clone(); }
			set { _boneWeights = (BoneWeight[])value.Clone(); }
		}

		public Matrix4x4[] bindposes {
			get { return (Matrix4x4[])_bindposes.Clone(); }
			set { _bindposes = (Matrix4x4[])value.Clone(); }
		}

		// Setting them recomputes the bounds.
		public int[] triangles {
			get { return (int[])_triangles.Clone(); }
			set {
				_triangles = (int[])value.Clone();
				RecalculateBounds();
			}
		}

		public Bounds bounds {
			get { return _bounds; }
		}

		public void Clear() {
			_vertices = new Vector3[0];
			_uv = new Vector2[0];
			_normals = new Vector3[0];
			_triangles = new int[0];
			_boneWeights = new BoneWeight[0];
			_bounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		public void RecalculateBounds() {
			if (_vertices.Length == 0) {
				_bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = _vertices[0], max = _vertices[0];
			foreach (Vector3 v in _vertices) {
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			_bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		// Each vertex gets the normalized sum of the (area weighted) normals of its triangles.
		public void RecalculateNormals() {
			Vector3[] sums = new Vector3[_vertices.Length];
			for (int i = 0; i + 2 < _triangles.Length; i += 3) {
				int a = _triangles[i], b = _triangles[i + 1], c = _triangles[i + 2];
				Vector3 n = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
				sums[a] += n;
				sums[b] += n;
				sums[c] += n;
			}
			for (int i = 0; i < sums.Length; i++) sums[i] = sums[i].normalized;
			_normals = sums;
		}

		// Reorders data for the graphics card's caches; nothing to do without one.
		public void Optimize() {
		}
	}

	// The bones that move one vertex of a skinned mesh, and how much.
	public struct BoneWeight {
		public int boneIndex0;
		public float weight0;
	}
}
