/*
 * Builds a flat four-vertex quad at Awake and, each physics step, lays it on the ground under the
 * parent character as a simple shadow scaled by the ground ray's distance. Ground state comes from
 * the parent's CharacterBaseMovement, so the object must be a child of a character that has one.
 * The mesh it creates is destroyed along with the component.
 */
using UnityEngine;

public class SimpleShadowPlane : MonoBehaviour
{

	public Cleaner RaycastInformation;


	MeshRenderer _meshRenderer;
	MeshFilter _meshFilter;
	Mesh _mesh;

	Vector3[] _vertices;

	Transform _transform;
	Transform _parentObject;

	float _alpha;

	CharacterBaseMovement _parentControls;


	public float ShadowDistanceGrowth = 1;
	public Vector2 MinimumMaximumFadeDistances = new Vector2(.1f, 1);
	public Vector3 PlaneUpwardsLookDirection = Vector3.forward;
	public Vector2 PlaneSize = Vector2.one;
	public float LiftPlaneAmmount = .05f;
	// Use this for initialization

	void Awake()
	{
		_transform = transform;
		_parentObject = _transform.parent;

		_parentControls = _parentObject.GetComponent<CharacterBaseMovement>(); 



		_mesh = new Mesh();
		_mesh.name = "Shadow Mesh";




		_meshFilter = _transform.GetComponent<MeshFilter>();

		if (_meshFilter == null)
		    _meshFilter = gameObject.AddComponent<MeshFilter>();

		_meshRenderer = _transform.GetComponent<MeshRenderer>();
		if (_meshRenderer == null)
		{
		     _meshRenderer = gameObject.AddComponent<MeshRenderer>();
		     _meshRenderer.castShadows = false;
		     _meshRenderer.receiveShadows = false;
		}

		// Starts at the world origin; FixedUpdate moves it only while the parent is near the
		// ground.
		_transform.position = Vector3.zero;
		_transform.rotation = Quaternion.identity;

		// Two triangles over the vertices ordered front-left, back-left, front-right, back-right,
		// wound clockwise as seen from above so the face is visible from overhead.
		int[] triangles = new int []  {  2, 1, 0, 2, 3, 1  };
		
		Vector2[] uv = new Vector2[] 
		{
			new Vector2(0, 0),
			new Vector2(0, 1),
			new Vector2(1, 0),
			new Vector2(1, 1)
		};

		_vertices =  new Vector3[] 
		{ 
			Vector3.forward * PlaneSize.y + Vector3.left * PlaneSize.x,
			Vector3.back * PlaneSize.y + Vector3.left * PlaneSize.x,
			Vector3.forward * PlaneSize.y + Vector3.right * PlaneSize.x,
			Vector3.back * PlaneSize.y + Vector3.right * PlaneSize.x
		};
	
	

		_mesh.vertices = _vertices;
		_mesh.uv = uv;
		_mesh.triangles = triangles;

		_meshFilter.sharedMesh = _mesh;
	}

	void FixedUpdate()
	{
		if (_parentControls.IsNearGround)
		{
			// Lifted along the ground normal by LiftPlaneAmmount so it sits just above the
			// surface.
			_transform.position = _parentControls.GroundRayCast.point + _parentControls.GroundRayCast.normal * LiftPlaneAmmount;
			_transform.rotation = _parentObject.rotation;
			// Scale grows with height: with a ShadowDistanceGrowth of 1, a ground hit 0.5 units
			// away gives a scale of 0.5.
			_transform.localScale = Vector3.one * (_parentControls.GroundRayCast.distance / ShadowDistanceGrowth);	
		}
		else
		{
			// Zero scale hides the shadow away from the ground while it keeps its last position.
			_transform.localScale = Vector3.zero;
		}
	}

	void OnDestroy()
	{
		// The mesh was made with new Mesh in Awake, so it is destroyed here together with this
		// component.
		Destroy(_mesh);
	}
}
