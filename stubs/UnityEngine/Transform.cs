// Engine stand-in: UnityEngine.Transform, the local pose of an object in the hierarchy, with the
// world pose computed through its parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space {
		World,
		Self
	}

	public class Transform : Component, IEnumerable {
		[SerializeField] Vector3 _localPosition;
		[SerializeField] Quaternion _localRotation = Quaternion.identity;
		[SerializeField] Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition {
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation {
			get { return _localRotation; }
			set { _localRotation = Normalized(value); }
		}

		public Vector3 localScale {
			get { return _localScale; }
			set { _localScale = value; }
		}

		// A zero quaternion (as `new Quaternion(0,0,0,0)`) is taken as no rotation.
		static Quaternion Normalized(Quaternion q) {
			float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (m < 1e-6f) return Quaternion.identity;
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public Vector3 position {
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = Normalized(_parent == null ? value : Quaternion.Inverse(_parent.rotation) * Normalized(value)); }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles {
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// This is a plain product of the local scales that ignores rotations. Unity derives
		/// lossyScale from the world matrix, which differs under rotated parents with non-uniform
		/// scale.
		/// </summary>
		public Vector3 lossyScale {
			get {
				Vector3 s = _localScale;
				for (Transform p = _parent; p != null; p = p._parent) s = Vector3.Scale(s, p._localScale);
				return s;
			}
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return _parent == null ? local : _parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix {
			get { return localToWorldMatrix.inverse; }
		}

		public Transform parent {
			get { return _parent; }
			set { SetParent(value, true); }
		}

		// Keeps the world pose when worldPositionStays; a parent inside the own hierarchy is refused.
		public void SetParent(Transform newParent, bool worldPositionStays) {
			for (Transform p = newParent; p != null; p = p._parent)
				if (p == this) {
					Debug.LogError("Cannot set the parent of '" + name + "' to itself or one of its children.");
					return;
				}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (_parent != null) _parent.children.Remove(this);
			_parent = newParent;
			if (_parent != null) _parent.children.Add(this);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
			_localScale = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
		}

		// Joins a parent keeping the local pose (used by Instantiate).
		internal void Attach(Transform newParent) {
			_parent = newParent;
			newParent.children.Add(this);
		}

		static float Divide(float a, float b) {
			return b == 0f ? 0f : a / b;
		}

		public Transform root {
			get {
				Transform t = this;
				while (t._parent != null) t = t._parent;
				return t;
			}
		}

		public Transform GetChild(int index) {
			// An index out of range throws List's ArgumentOutOfRangeException here, not Unity's
			// UnityException.
			return children[index];
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		// Finds a child by name, or by a path of names separated by '/'.
		public Transform Find(string name) {
			Transform current = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.name == part) {
						next = child;
						break;
					}
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public bool IsChildOf(Transform other) {
			for (Transform t = this; t != null; t = t._parent)
				if (t == other) return true;
			return false;
		}

		public Vector3 TransformPoint(Vector3 point) {
			return localToWorldMatrix.MultiplyPoint3x4(point);
		}

		public Vector3 TransformPoint(float x, float y, float z) {
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			return worldToLocalMatrix.MultiplyPoint3x4(point);
		}

		public Vector3 TransformDirection(Vector3 direction) {
			return rotation * direction;
		}

		public void Translate(Vector3 translation) {
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo) {
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Translate(float x, float y, float z) {
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Rotate(Vector3 eulerAngles) {
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo) {
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotation = _localRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(float x, float y, float z) {
			Rotate(new Vector3(x, y, z), Space.Self);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		// The old form: about an axis through the own position, in degrees.
		public void RotateAround(Vector3 axis, float angle) {
			RotateAround(position, axis, angle);
		}

		public void LookAt(Transform target) {
			// A null target throws here. Unity's LookAt(Transform) skips a missing target.
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition) {
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude < 1e-10f) return;
			rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}
}
