/*
 * Moves the object forward in equal steps, one per visible frame, then back by the same steps. The
 * movement is relative, so each full cycle ends where it began.
 */
using UnityEngine;

public class MovePingPong : MonoBehaviour 
{
	public int UpdateFrequency = 2;
	public bool IgnoreTimeScale;
	public int OverIncrements=5;
	public Vector3 AddMovementTotal;
	private Transform _transform;
	private Vector3 _normalizedMovementAdditive;
	private int _currentIncrement;
	private bool _enlarge=true;
	private bool _visible;

	private void Start()
	{
		_transform = transform;
		// Only the step is stored; the path is relative to wherever the object is when stepping
		// starts.
		_normalizedMovementAdditive = AddMovementTotal/OverIncrements;
	}
	
	void OnBecameVisible()
	{
		_visible=true;
	}
	
	void OnBecameInvisible()
	{
		_visible=false;
	}

	void Update()
	{
		if (!_visible ||!enabled)
			return;
		// Each turnaround spends one frame only flipping direction, so with 5 increments a cycle
		// lasts 5 + 1 + 5 + 1 = 12 frames.
		if (_enlarge)
		{
			if (_currentIncrement <OverIncrements)
			{
				_transform.position +=  _normalizedMovementAdditive;
				_currentIncrement ++;
				return;
			}
			_enlarge = false;
		}
		else
		{
			if (_currentIncrement >0)
			{
				_transform.position -=  _normalizedMovementAdditive;
				_currentIncrement --;
				return;
			}
			_enlarge = true;
		}
	}
}
