/*
 * Builds a ribbon mesh on a separate GameObject that shares this object's parent. Points are kept
 * newest first in _points. Each Update drops expired points from the tail, then, while Emit is
 * set, either pushes a new head point or slides the current head to the object. It rebuilds the
 * whole mesh, with width and U set by each point's age. While more points live than OptimizeCount,
 * MaxAngle and MaxVertexDistance are loosened so fewer points get added.
 */
using System;
using UnityEngine;

public class OptimisedMeshTrail : MonoBehaviour {
	public bool Emit = true;
	public float LifeTime = 1f;
	private float _lifeTimeRatio = 1f;

	public float[] Widths = { 0.1f, 0f };
	public float MaxAngle = 2;
	public float MinVertexDistance = 0.1f;
	public float MaxVertexDistance = 1;
	public Material ChooseMaterial;
	public int OptimizeCount = 30;
	private float _optimizeDistanceInterval = 0.05f;
	private float _optimizeAngleInterval = 0.1f;
	private GameObject _trailObject;
	private Transform _trailTransform;
	private Mesh _mesh;
	private int _pointCnt;
	/// <summary>
	/// Grows by 50 slots when full; entries from _pointCnt onward are null or unused.
	/// </summary>
	private Point[] _points = new Point[100];
	private Transform _transform;
	private MeshRenderer _trailRenderer;

	private sealed class Point {
		public Vector3 Position = Vector3.zero;
		public Quaternion Rotation = Quaternion.identity;
		private float _timeCreated;

		public Point(Transform targetTransform) {
			Position = targetTransform.position;
			Rotation = targetTransform.rotation;
			_timeCreated = Time.time;
		}

		public float TimeAlive {
			get { return Time.time - _timeCreated; }
		}
		public void DoTransformUpdate(Transform targetTransform) {
			Position = targetTransform.position;
			Rotation = targetTransform.rotation;
			_timeCreated = Time.time;
		}
	}

	// Use this for initialization
	void Start () {
		// Largest lower index allowed when lerping between width pairs: with 4 widths it is 2.
		_widthCount = Widths.Length - 2;
		_gameObject = gameObject;
		// Each loosening step adds a fifth of the starting threshold.
		_optimizeDistanceInterval = MaxVertexDistance/5f;
		_optimizeAngleInterval = MaxAngle/5f;
		_transform = transform;
		_trailObject = new GameObject("--Mesh_Trail--");
		_trailTransform = _trailObject.transform;
		// Vertices come from TransformPoint as world positions, which match the mesh once the
		// trail object is reset to the world origin with no rotation after the build.
		_trailTransform.parent = _transform.parent;
		_mesh = _trailObject.AddComponent<MeshFilter>().mesh;
		_trailRenderer = _trailObject.AddComponent<MeshRenderer>();
		_trailRenderer.sharedMaterial = ChooseMaterial;
		_trailRenderer.enabled = true;
	}

	void OnDestroy() {
		Destroy(_trailObject);
	}
	
	// Update is called once per frame
	void Update () {
		// Hides the trail by zero scale while this object is inactive.
		_trailTransform.localScale = _gameObject.active ? Vector3.one : Vector3.zero;
		// Walks from the oldest point and stops at the first one still within LifeTime; points are
		// ordered by age, so younger ones need no check.
		for (int i = _pointCnt - 1; i >= 0; i--) {
			if (_points[i] != null && _points[i].TimeAlive <= LifeTime) {
				break;
			}
			_points[i] = null;
			_pointCnt--;
		}
		// OptimizeCount rises by one per frame, so loosening repeats each frame until it catches
		// up with the point count.
		if (_pointCnt > OptimizeCount) {
			MaxAngle += _optimizeAngleInterval;
			MaxVertexDistance += _optimizeDistanceInterval;
			OptimizeCount ++;
		}

		if (Emit) {
			if (_pointCnt == 0) {
				// Two points at the same spot: index 0 is the moving head and index 1 is the last
				// fixed point that distances are measured from.
				_points[_pointCnt++] = new Point(_transform);
				_points[_pointCnt++] = new Point(_transform);
			}
			if (_pointCnt == 1) {
				// With one point left, this adds a head so that _points[1] exists below.
				InsertPoint();
			}
			_add = false;
			_sqrDistance = (_points[1].Position - transform.position).sqrMagnitude;
			// A point is added only beyond MinVertexDistance, and then only when beyond
			// MaxVertexDistance or turned more than MaxAngle degrees from the last fixed point.
			// Otherwise the head follows the object and refreshes its time.
			if (_sqrDistance > MinVertexDistance * MinVertexDistance) {
				if (_sqrDistance > MaxVertexDistance * MaxVertexDistance) {
					_add = true;
				} else if (Quaternion.Angle(transform.rotation, _points[1].Rotation) > MaxAngle) {
					_add = true;
				}
			}
			if (_add) {
				if (_pointCnt == _points.Length) {
					Array.Resize(ref _points, _points.Length + 50);
				}
				InsertPoint();
			} else {
				_points[0].DoTransformUpdate(_transform);
			}
		}
		if (_pointCnt < 2) {
			return;
		}
		// With two points and emission off, the mesh is cleared and the points are forgotten.
		if (_pointCnt == 2 && Emit == false) {
			_mesh.Clear();
			_pointCnt = 0;
			return;
		}
		_lifeTimeRatio = 1f/LifeTime;
		_vertices = new Vector3[_pointCnt * 2];
		_uvs = new Vector2[_pointCnt * 2];
		_triangles = new int[(_pointCnt - 1) * 6];
		// Scales U so it runs from 0 at the head to 1 at the oldest point; 0 while both share a creation time.
		float span = _points[_pointCnt - 1].TimeAlive - _points[0].TimeAlive;
		_uvMultiplier = span == 0f ? 0f : 1f/span;

		for (int i = 0;i < _pointCnt; i++) {
			_point = _points [i];
			// Age as a fraction of LifeTime: 0.5 at half life.
			_ratio = _point.TimeAlive*_lifeTimeRatio;
			
			switch (Widths.Length) {
				case 0:
					_width = 1;
					break;
				case 1:
					_width = Widths[0];
					break;
				case 2:
					_width = Mathf.Lerp(Widths[0], Widths[1], _ratio);
					break;
				default:
					// 3 or more
					_widthRatio = _ratio*(Widths.Length - 1);
					_min = Mathf.Clamp((int) Mathf.Floor(_widthRatio), 0, _widthCount);
					_lerp = Mathf.InverseLerp(_min, _min + 1, _widthRatio);
					_width = Mathf.Lerp(Widths[_min], Widths[_min + 1], _lerp);
					break;
			}

			_trailTransform.position = _point.Position;
			_trailTransform.rotation = _point.Rotation;
			
			// Two vertices per point, half the width above and below along the point's own up
			// axis.
			_vertices[i*2] = _trailTransform.TransformPoint(0f, _width*0.5f, 0f);
			_vertices[i*2 + 1] = _trailTransform.TransformPoint(0f, -_width*0.5f, 0f);

			_uvRatio = (_point.TimeAlive - _points[0].TimeAlive)*_uvMultiplier;
			_uvs[i*2] = Vector3.right*_uvRatio;
			_uvs[i*2 + 1] = new Vector2(_uvRatio, 1);
			if (i > 0) {
				_triIndex = (i - 1)*6;
				_vertIndex = i*2;

				// Each segment joins the previous vertex pair to this pair with two triangles.
				_triangles[_triIndex] = _vertIndex - 2;
				_triangles[_triIndex + 1] = _vertIndex - 1;
				_triangles[_triIndex + 2] = _vertIndex;
				_triangles[_triIndex + 3] = _vertIndex + 1;
				_triangles[_triIndex + 4] = _vertIndex;
				_triangles[_triIndex + 5] = _vertIndex - 1;
			}
		}

		_trailTransform.position = Vector3.zero;
		_trailTransform.rotation = Quaternion.identity;
		
		_mesh.Clear();
		_mesh.vertices = _vertices;
		_mesh.uv = _uvs;
		_mesh.triangles = _triangles;
	}

	private float _sqrDistance;
	private bool _add;
	private Vector3[] _vertices;
	private Vector2[] _uvs;
	private int[] _triangles;
	private int _triIndex;
	private int _vertIndex;
	private float _uvMultiplier;
	private float _width;

	private void InsertPoint() {
		for (int i = _pointCnt; i > 0; i--) {
			_points[i] = _points[i - 1];
		}
		_points[0] = new Point(_transform);
		_pointCnt++;
	}

	private Point _point;
	private float _ratio;
	private float _uvRatio;
	private float _widthRatio;
	private int _min;
	private float _lerp;
	private GameObject _gameObject;
	private int _widthCount;
}
