/*
 * Moves the object forward and back in equal steps along its own rotated axes, like MovePingPong.
 * The steps come from a coroutine started in Start rather than from visibility-gated Update calls.
 */
using UnityEngine;
using System.Collections;

public class RotationalMovePingPong : MonoBehaviour 
{
	public bool IgnoreTimeScale;

	public int OverIncrements=5;
	public Vector3 AddMovementTotal;
	private Vector3 _normalizedMovementAdditive;
	private Transform _transform;
	private int _currentIncrement;
	private bool _enlarge=true;
	/// <summary>
	/// Steps are spaced 1/30 s apart in scaled time; the constant only shares its name with Unity's
	/// Update message.
	/// </summary>
	private const float Update = 0.033333335f;

	private void Start()
	{
		_transform = transform;
		_normalizedMovementAdditive = AddMovementTotal/OverIncrements;
		StartCoroutine(RotateContinuously());
	}
	
	private IEnumerator RotateContinuously() 
	{        
		// With IgnoreTimeScale, the first loop steps once per frame and never exits, so the timed
		// loop below runs only when the flag is false.
		if (IgnoreTimeScale)
		{
			while(true)
			{
				ContinuousMovePingPong();
				yield return null;
			}
		}

		while(true)
		{
			ContinuousMovePingPong();
			yield return new WaitForSeconds(Update); 
		}
	}

	private void ContinuousMovePingPong()
	{
		if (_enlarge)
		{
			if (_currentIncrement <OverIncrements)
			{
				// Each step is rotated by the current rotation; if the rotation changes mid-cycle,
				// the way back differs and the object need not return to its start.
				_transform.position +=  _transform.rotation*_normalizedMovementAdditive;
				_currentIncrement ++;
				return;
			}
			_enlarge = false;
		}
		else
		{
			if (_currentIncrement >0)
			{
				_transform.position -=  _transform.rotation*_normalizedMovementAdditive;
				_currentIncrement --;
				return;
			}
			_enlarge = true;
		}
	}

}
