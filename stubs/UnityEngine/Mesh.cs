// Engine stand-in: UnityEngine.Mesh, vertex, uv, triangle and skinning data with the engine's
// checks on it, and bounds and normals computed from it.
using System;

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

		// Setting a different count resizes the other per-vertex data; a count smaller than the
		// triangles need is refused.
		public Vector3[] vertices {
			get { return (Vector3[])_vertices.Clone(); }
			set {
				if (value == null) value = new Vector3[0];
				foreach (int index in _triangles)
					if (index >= value.Length) {
						Debug.LogError("Mesh.vertices is too small. An index buffer is referencing vertex " + index + " while the supplied array has " + value.Length + " vertices.");
						return;
					}
				if (value.Length != _vertices.Length) {
					_uv = Resized(_uv, value.Length);
					_normals = Resized(_normals, value.Length);
					_boneWeights = Resized(_boneWeights, value.Length);
				}
				_vertices = (Vector3[])value.Clone();
			}
		}

		static T[] Resized<T>(T[] data, int length) {
			if (data.Length == 0) return data;
			T[] result = new T[length];
			Array.Copy(data, result, Math.Min(length, data.Length));
			return result;
		}

		public Vector2[] uv {
			get { return (Vector2[])_uv.Clone(); }
			set {
				if (PerVertex(value, "uv")) _uv = value == null ? new Vector2[0] : (Vector2[])value.Clone();
			}
		}

		public Vector3[] normals {
			get { return (Vector3[])_normals.Clone(); }
		}

		public BoneWeight[] boneWeights {
			get { return (BoneWeight[])_boneWeights.Clone(); }
			set {
				if (PerVertex(value, "boneWeights")) _boneWeights = value == null ? new BoneWeight[0] : (BoneWeight[])value.Clone();
			}
		}

		public Matrix4x4[] bindposes {
			get { return (Matrix4x4[])_bindposes.Clone(); }
			set { _bindposes = value == null ? new Matrix4x4[0] : (Matrix4x4[])value.Clone(); }
		}

		bool PerVertex(Array value, string channel) {
			if (value == null || value.Length == 0 || value.Length == _vertices.Length) return true;
			Debug.LogError("Mesh." + channel + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
			return false;
		}

		// Indices must come in threes and name existing vertices; setting them recomputes the bounds.
		public int[] triangles {
			get { return (int[])_triangles.Clone(); }
			set {
				if (value == null) value = new int[0];
				if (value.Length % 3 != 0) {
					Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
					return;
				}
				foreach (int index in value)
					if (index < 0 || index >= _vertices.Length) {
						Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + value.Length + ", VertexCount: " + _vertices.Length);
						return;
					}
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
