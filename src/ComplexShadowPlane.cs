/*
 * Drapes a grid mesh over the surfaces hit by rays cast from the object. Start lays out the
 * normalized grid coordinates, triangle indices and UVs once. Update then casts one ray per grid
 * point each frame and moves that vertex to the hit. All the arrays share the row-major index i *
 * _columnHeight + j.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ComplexShadowPlane : MonoBehaviour
{
		public Cleaner NumberOfRaycasts;
		public float RayCastWidth;
		public float RayCastHeight;
		public Cleaner SpaceOfRaycasts;
		public int RowLength;
		public int RowHeight;
		private int _rowLength;
		private int _columnHeight;
		public float SpreadOnDistance = 0.3f;
		public float PlaneSize = 1.0f;
		public float DistanceFromGround = 0.1f;
		public Vector3 Direction;
		public Cleaner MeshComponent;
		private Vector3[] _vertices;
		public Vector2[] UVs;
		private Transform _transform;
		private MeshRenderer _meshRenderer;
		private MeshFilter _meshFilter;
		public Cleaner Debugging;
		private Mesh _mesh;
		private RaycastHit[][] _rayPointHits = new RaycastHit[0][];
		private List<int> _triangleList = new List<int> ();
		public WidthPoint[] CastToPoints;

		[System.Serializable]
		public class WidthPoint
		{
				public float[] HeightValues;
				public float WidthValue;
		}

		// Use this for initialization
		void Start ()
		{
				_transform = transform;
				// At most 10 columns and 10 rows are built, and a negative setting gives an empty
				// grid.
				CastToPoints = new WidthPoint[Mathf.Clamp (RowLength, 0, 10)];
				_rayPointHits = new RaycastHit[CastToPoints.Length][];
				for (int m = 0; m < CastToPoints.Length; m++) {
						// Spreads the values evenly over -1..1: with 3 columns, m = 0, 1, 2 give
						// WidthValue -1, 0, 1, and a single column sits at 0.
						float w = CastToPoints.Length == 1 ? 0.5f : ((float)m / (float)(CastToPoints.Length - 1)) * CastToPoints.Length;
						CastToPoints [m] = new WidthPoint (){ WidthValue = (w / CastToPoints.Length - 0.5f) * 2f,
								HeightValues = new float[Mathf.Clamp (RowHeight, 0, 10)] };
						for (int l = 0; l< CastToPoints[m].HeightValues.Length;l++)
						{
								float h = CastToPoints[m].HeightValues.Length == 1 ? 0.5f : ((float)l / (float)(CastToPoints[m].HeightValues.Length - 1)) * CastToPoints[m].HeightValues.Length;
								CastToPoints[m].HeightValues[l] = (h/CastToPoints[m].HeightValues.Length - 0.5f) * 2f;
						}
						_rayPointHits[m] = new RaycastHit[CastToPoints [m].HeightValues.Length];
				}
				_rowLength = CastToPoints.Length;
				// Every column gets the same clamped RowHeight, so the first column's count stands
				// for all of them.
				_columnHeight = CastToPoints.Length == 0 ? 0 : CastToPoints[0].HeightValues.Length;
				_meshFilter = GetComponent<MeshFilter>();
				if (_meshFilter == null)
					_meshFilter = gameObject.AddComponent<MeshFilter>();
				_meshRenderer = GetComponent<MeshRenderer>();
				if (_meshRenderer == null)
						_meshRenderer = gameObject.AddComponent<MeshRenderer>();
				_mesh = new Mesh (){ name = "Shadow Mesh" };
				// With fewer than two points in either direction no quad can be formed, so
				// _vertices stays unset; Update returns on the same test before it touches it.
				if (_rowLength < 2 || _columnHeight < 2)
						return;
				_triangleList.Clear ();
				for (int i = 0; i + 1 < _rowLength; i++)
						for (int j = 0; j + 1 < _columnHeight; j++) {
								// Each grid cell (i, j) becomes two triangles over its four corner
								// vertices, and vertex (i, j) sits at index i * _columnHeight + j.
								_triangleList.AddRange (new int[] { (j + 1) + i * _columnHeight, j + i * _columnHeight, j + (i + 1) * _columnHeight});
								_triangleList.AddRange (new int[] { (j + 1) + (i + 1) * _columnHeight, (j + 1) + i * _columnHeight, j + (i + 1) * _columnHeight});
						}
				_vertices = new Vector3[_rowLength * _columnHeight];
				Vector2[] uvs = new Vector2[_vertices.Length];		
				for (int i = 0; i<_rowLength; i++)
						for (int j = 0; j<_columnHeight; j++) {
								float w = CastToPoints[i].WidthValue;
								float h = CastToPoints [i].HeightValues [j];
								int n = i * _columnHeight + j;
								// Maps -1..1 onto 0..1, so the grid corners get UVs from (0,0) to
								// (1,1).
								uvs[n] = new Vector2((w+1f)/2f,(h+1f)/2f);
						}
				_mesh.vertices = _vertices;
				_mesh.uv = uvs;
				_mesh.triangles = _triangleList.ToArray ();
				_meshFilter.mesh = _mesh;
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (CastToPoints.Length == 0)
						return;
				if (CastToPoints [0].HeightValues.Length == 0)
						return;
				if (_rowLength < 2 || _columnHeight < 2)
						return;
				for (int i = 0; i<_rowLength; i++)
						for (int j = 0; j<_columnHeight; j++) {
								float w = CastToPoints[i].WidthValue;
								float h = CastToPoints [i].HeightValues [j];
								// Ray origins spread across the plane by PlaneSize, and directions
								// fan out from Direction by SpreadOnDistance, so the outer rays
								// diverge.
								Vector3 pos = _transform.position + (w * Vector3.left + h * Vector3.forward) * PlaneSize;
								Vector3 dir = Direction + (w * Vector3.left + h * Vector3.forward) * SpreadOnDistance;
				
								Physics.Raycast (pos, dir, out _rayPointHits [i] [j]);
						}
				for (int i = 0; i<_rowLength; i++) {
						for (int j = 0; j<_columnHeight; j++) {
								int pos = i * _columnHeight + j;
								// Vertices are stored relative to the object's position and lifted
								// by DistanceFromGround along the hit normal, so they sit just
								// above the surface.
								_vertices [pos] = (_rayPointHits [i] [j].point - _transform.position + _rayPointHits [i] [j].normal * DistanceFromGround);			
						}
				}
				_mesh.vertices = _vertices;
				_meshFilter.mesh = _mesh;
				_vertices = _meshFilter.mesh.vertices;
				UVs = _meshFilter.mesh.uv;
				_triangleList = _meshFilter.mesh.triangles.ToList ();
		}
}
