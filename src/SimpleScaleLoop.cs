using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scales a list of transforms up and then back down together, taking one step every second frame.
/// The step assumes the transforms start at scale one. Destroyed entries are dropped from the list
/// while it is walked.
/// </summary>
public class SimpleScaleLoop : MonoBehaviour 
{
	public List<Transform> ApplyScaleTo = new List<Transform>();

	private int _targetIncrements = 10;
	private Vector3 _pointIncrements;

	private int _currentIncrement;
	public const int UpdateFrequency = 2;
	private const float UpdatePerFrames = 0.033333335f;

	private bool _increasingScale;
	private int _i;

	public void Initialize(Vector3 toPoint ,int targetIncrements)
	{
		_targetIncrements = targetIncrements;
		_currentIncrement = 0;
		// For example, toPoint (2,2,2) over 10 increments adds 0.1 per step, so a transform at
		// scale one reaches toPoint after 10 steps.
		_pointIncrements = (toPoint-Vector3.one)/ _targetIncrements;
	}


	private void Update()
	{
		_i++;
		// Only every UpdateFrequency-th frame, here every second one, does any work.
		if (_i<UpdateFrequency)		
			return;

		_i=0;
		// _increasingScale starts false with the count at 0, so the first active frame only flips
		// the direction and growth begins on the next.
		if (_increasingScale)
		{			
			if (_currentIncrement < _targetIncrements)
			{
				for (int i = 0; i < ApplyScaleTo.Count; i++)
				{
					// A destroyed transform compares equal to null and is removed; stepping i back
					// keeps the entry that shifts into its slot from being skipped.
					if (ApplyScaleTo[i]==null)
					{
						ApplyScaleTo.RemoveAt(i);
						i--;
						continue;
					}
					ApplyScaleTo[i].localScale += _pointIncrements;
				}
				_currentIncrement++;
				return;
			}
			_increasingScale = false;
		}
		else
		{
			if (_currentIncrement > 0)
			{				
				for (int i = 0; i < ApplyScaleTo.Count; i++)
				{
					if (ApplyScaleTo[i] == null)
					{
						ApplyScaleTo.RemoveAt(i);
						i--;
						continue;
					}
					ApplyScaleTo[i].localScale -=  _pointIncrements;
				}
				_currentIncrement--;
				return;
			}
			_increasingScale = true;
		}
	}
}
