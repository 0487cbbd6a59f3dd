/*
 * Rotates the object by RotateObjectTo degrees every frame, so its speed depends on the frame
 * rate; the flag stays set if OnDisable runs while the component is still enabled.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
		private float _update;
		private Transform _transform;
		private bool _enabled;
		public int UpdateFrequency = 4;
		public Vector3 RotateObjectTo = Vector3.zero;
		// Use this for initialization
		void OnEnable ()
		{
				_enabled = true;
		}

		void OnDisable ()
		{
				if (enabled)
						return;
				_enabled = false;
		}

		void Start ()
		{
				_transform = transform;
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (!_enabled)
						return;
				_transform.Rotate (RotateObjectTo);	
		}
}
