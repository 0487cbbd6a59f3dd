/*
 * Drives a lens flare that faces the camera and fades in or out by scale. Start registers the
 * flare meshes with SkinnedMeshCreator, records each child flare's starting scale and picks the
 * visibility checks as delegates. A coroutine waits for CameraControls.CurrentVersion and stores
 * its transform in a static shared by all instances. Each Update then either grows and lays out
 * the flares or shrinks them. The frustum state is refreshed only on the shrinking path, every
 * PlanesUpdateFrequency frames.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class FlareMovement : MonoBehaviour {
	/// <summary>
	/// Number of hidden frames between frustum tests: with 10, the test runs on every tenth hidden
	/// Update.
	/// </summary>
	public const int PlanesUpdateFrequency = 10;

	public bool ObjectsInFrontOfFlareMakeItDissapear;
	public Cleaner OurObjectAndCamera;
	/// <summary>
	/// Static, so whichever instance's coroutine finds the camera first serves every flare; Update
	/// idles while it is null.
	/// </summary>
	private static Transform _cameraTransform;
	private float _distanceFromCamera;
	private Vector3 _cameraWorldCenter;
	private bool _disabled = true;
	private Transform _transform;
	private bool _onScreenState = true;
	public Transform InherintPositionFrom;
	public Vector3 AtOffSet;

	public float FlareScreenSize = 25;

	//create a list of camera flares and names + declration in insepctor.
	public List<NewFlareParameters> StaticFlares = new List<NewFlareParameters>();
	public List<NewFlareParameters> XAxisFlares = new List<NewFlareParameters>();
	public List<NewFlareParameters> AllAxisFlares = new List<NewFlareParameters>();
	[Serializable]
	public class NewFlareParameters {
		public Transform CameraFlare;
		public float MovementDifference = 1f;
		/// <summary>
		/// Filled in Start from the flare's own localScale and later multiplied by a distance
		/// factor.
		/// </summary>
		[HideInInspector]
		public Vector3 SetFlareScale = Vector3.one;
	}

	//all values used in calculations later.
	public float DissappearLerpSpeed = 1f;
	private float _scaleFlareAmmounts;
	/// <summary>
	/// The checks are chosen once in Start so Update does not re-test the inspector flags;
	/// DoNothing returns true, so an unused check never hides the flare.
	/// </summary>
	private delegate bool BasicFunctions();
	private BasicFunctions _checkRayCast;
	private BasicFunctions _checkInheritedActiveState;
	private Collider _rootCollider;
	private RaycastHit[] _hit;

	private Bounds _virtualBounds;
	private int _i;
	private float _scaleSize;
	private float _cameraBasedDistance;
	private float _angleTowardCenter;
	private float _xAxisDistance;

	private void Start() {
		_transform = transform;
		#region SkinnedMeshCreator
		SkinnedMeshCreator.Instance.AddNewGlobalMesh(GetComponent<MeshFilter>());
		#region new flare code
		foreach (var cameraFlare in StaticFlares) {
			SkinnedMeshCreator.Instance.AddNewGlobalMesh(cameraFlare.CameraFlare.GetComponent<MeshFilter>());
			cameraFlare.SetFlareScale = cameraFlare.CameraFlare.localScale;
		}
		foreach (var cameraFlare in XAxisFlares) {
			SkinnedMeshCreator.Instance.AddNewGlobalMesh(cameraFlare.CameraFlare.GetComponent<MeshFilter>());
			cameraFlare.SetFlareScale = cameraFlare.CameraFlare.localScale;
		}
		foreach (var cameraFlare in AllAxisFlares) {
			SkinnedMeshCreator.Instance.AddNewGlobalMesh(cameraFlare.CameraFlare.GetComponent<MeshFilter>());
			cameraFlare.SetFlareScale = cameraFlare.CameraFlare.localScale;
		}
		#endregion
		#endregion
		#region raytest
		if (InherintPositionFrom != null) {
			_checkInheritedActiveState = CheckInheritedObjectActiveState;
		} else {
			_checkInheritedActiveState = DoNothing;
		}
		if (ObjectsInFrontOfFlareMakeItDissapear) {
			_checkRayCast = CheckRayCastToCameraNoColliderParent;
			_rootCollider = _transform.root.collider;
			// With a collider on the root, RaycastAll lets hits on that collider be ignored;
			// without one, any hit between flare and camera hides the flare.
			if (_rootCollider == null) {
				_checkRayCast = CheckRayCastToCameraNoColliderParent;
			} else {
				_checkRayCast = CheckRayCastToCameraColliderParent;
			}
		} else {
			_checkRayCast = DoNothing;
		}

		#endregion
		_virtualBounds = new Bounds(_transform.position, Vector3.one * 0.1f);
		StartCoroutine(WaitForCameraThenRun());
	}

	private IEnumerator WaitForCameraThenRun() {
		while (CameraControls.CurrentVersion == null) {
			yield return null;
		}
		_cameraTransform = CameraControls.CurrentVersion.transform;
	}

	private void OnDisable() {
		_disabled = true;
	}

	private void OnEnable() {
		_disabled = false;
	}

	private static bool DoNothing() {
		return true;
	}

	private bool CheckRayCastToCameraNoColliderParent() {
		// The ray length is the distance measured in the last visible frame plus 0.01, so it
		// reaches just past the camera.
		return Physics.Raycast(_transform.position, _cameraTransform.position - _transform.position,
			_distanceFromCamera + 0.01f) == false;
	}

	private bool CheckRayCastToCameraColliderParent() {
		_hit = Physics.RaycastAll(_transform.position, _cameraTransform.position - _transform.position, _distanceFromCamera + 0.01f);
		foreach (RaycastHit search in _hit) {
			if (search.collider != _rootCollider) {
				return false;
			}
		}
		return true;
	}

	private bool CheckInheritedObjectActiveState() {
		// Moves the flare to InherintPositionFrom plus AtOffSet turned by that object's rotation,
		// so following happens as a side effect of this check.
		_transform.position = InherintPositionFrom.position + InherintPositionFrom.rotation * AtOffSet;
		return InherintPositionFrom.gameObject.active;
	}

	private void Update() {
		// Idle until WaitForCameraThenRun has found the camera, and while that camera is destroyed.
		if (_cameraTransform == null) return;
		// The && chain short-circuits in order, so the follow and the raycast run only while the
		// flare is enabled and was last found inside the frustum.
		if (_disabled == false && _onScreenState && _checkInheritedActiveState() && _checkRayCast() == true) {
			FlaresOnScreen();
		} else {
			FlaresOffScreen();
			_i++;
			if (_i >= PlanesUpdateFrequency) {
				_i = 0;
				_virtualBounds.center = _transform.position;
				// Tests a 0.1-unit box at the flare's position against the current camera's
				// frustum planes.
				_onScreenState = GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(CameraControls.CurrentVersion), _virtualBounds);
			}
		}
	}

	private void FlaresOffScreen() {
		// MoveTowards steps by DissappearLerpSpeed per frame, not per second: with 0.25 a full
		// fade takes four frames.
		_scaleFlareAmmounts = Mathf.MoveTowards(_scaleFlareAmmounts, 0, DissappearLerpSpeed);
		_transform.localScale = Vector3.one * _scaleFlareAmmounts;
	}

	private void FlaresOnScreen() {
		_scaleFlareAmmounts = Mathf.MoveTowards(_scaleFlareAmmounts, 1, DissappearLerpSpeed);
		_transform.localScale = Vector3.one * _scaleFlareAmmounts;

		_transform.rotation = _cameraTransform.rotation;

		_distanceFromCamera = Vector3.Distance(_cameraTransform.position, _transform.position);
		// This sums to the camera position plus its forward direction times the flare's distance:
		// the point at the view centre as deep as the flare.
		_cameraWorldCenter = _transform.position +
		                     (_cameraTransform.rotation * Vector3.forward * _distanceFromCamera + _cameraTransform.position -
		                      _transform.position);
		// Vector2.Angle uses only x and y and gives 0 to 180. The sign is flipped when the flare
		// is right of the centre so the rotation can tell the sides apart.
		_angleTowardCenter = Vector2.Angle(Vector2.up, _transform.position - _cameraWorldCenter);
		if (_transform.position.x > _cameraWorldCenter.x) {
			_cameraBasedDistance = -_cameraBasedDistance;
			_angleTowardCenter = -_angleTowardCenter;
		}
		// Horizontal screen pixels from the flare to the centre, positive when the centre lies to
		// the flare's right.
		_xAxisDistance =
			CameraControls.CurrentVersion.WorldToScreenPoint(_cameraWorldCenter).x -
			CameraControls.CurrentVersion.WorldToScreenPoint(_transform.position).x;

		//Set Static Flares
		for (int i = 0; i < StaticFlares.Count; i++) {
			// Scale grows linearly with distance to hold a steady on-screen size: at distance 50
			// with FlareScreenSize 25, a flare is twice its starting scale.
			StaticFlares[i].CameraFlare.localScale = (StaticFlares[i].SetFlareScale *
			                                           (_distanceFromCamera / FlareScreenSize));
		}
		// x Axis
		for (int i = 0; i < XAxisFlares.Count; i++) {
			XAxisFlares[i].CameraFlare.localScale = (XAxisFlares[i].SetFlareScale *
			                                           (_distanceFromCamera / FlareScreenSize));
			// Shifts along the camera-aligned right axis by a tenth of the pixel offset times
			// MovementDifference. At 200 pixels and 1, that is 20 units toward the centre.
			XAxisFlares[i].CameraFlare.position = (_transform.position +
			                                           (_transform.rotation*(Vector3.left*_xAxisDistance*XAxisFlares[i].MovementDifference*-0.1f)));
		}
		//Both Axis
		for (int i = 0; i < AllAxisFlares.Count; i++) {
			AllAxisFlares[i].CameraFlare.localScale = (AllAxisFlares[i].SetFlareScale *
			                                           (_distanceFromCamera / FlareScreenSize));
			AllAxisFlares[i].CameraFlare.rotation = _transform.rotation *
			                                            Quaternion.AngleAxis(_angleTowardCenter, Vector3.forward);
			// MovementDifference 0 leaves the flare at the source, 1 puts it at the view centre,
			// and values above 1 carry it past the centre.
			AllAxisFlares[i].CameraFlare.position = (_transform.position +
			                                            ((_cameraWorldCenter - _transform.position) *
			                                             AllAxisFlares[i].MovementDifference));
		}
	}
}
