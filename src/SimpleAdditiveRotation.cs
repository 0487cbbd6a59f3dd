/*
 * Spins the object forever by adding RotationAngleTo, as Euler degrees, to its rotation at each
 * step. Right-multiplying applies each step about the object's own axes.
 */
using UnityEngine;
using System.Collections;

public class SimpleAdditiveRotation : MonoBehaviour 
{
	public bool IgnoreTimeScale;
	public Vector3 RotationAngleTo;
	private Transform _transform;
	private const float Update = 0.033333335f;
	private bool _visible;

	private void Start()
	{
		_transform = transform;
		StartCoroutine(RotateContinuously());
	}

	
	private IEnumerator RotateContinuously() 
	{        
		// With IgnoreTimeScale it turns once per frame; otherwise it turns every 1/30 s of scaled
		// time.
		if (IgnoreTimeScale)
		{
			while(true)
			{
				_transform.rotation *= Quaternion.Euler (RotationAngleTo);
				yield return null;
			}
		}

		while(true)
		{
			_transform.rotation *= Quaternion.Euler (RotationAngleTo);
			yield return new WaitForSeconds(Update);  
		}
	}
}
