using UnityEngine;

/// <summary>
/// Grows the local scale in equal steps, one per visible frame, then shrinks it by the same steps.
/// Each cycle ends at the scale it started from.
/// </summary>
public class ScalePingPong : MonoBehaviour 
{
	public int UpdateFrequency = 2;
	public bool IgnoreTimeScale;
	public int OverIncrements=5;
	public Vector3 AddScaleTotal;
	private Transform _transform;
	private Vector3 _normalizedScaleAdditive;
	private int _currentIncrement;
	private bool _enlarge=true;
	private bool _visible;

	private void Start()
	{
		_transform = transform;
		_normalizedScaleAdditive = AddScaleTotal/OverIncrements;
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
		// Each turnaround costs one frame with no scaling, so 5 increments give a 12-frame cycle.
		if (_enlarge)
		{
			if (_currentIncrement <OverIncrements)
			{
				_transform.localScale +=  _normalizedScaleAdditive;
				_currentIncrement ++;
				return;
			}
			_enlarge = false;
		}
		else
		{
			if (_currentIncrement >0)
			{
				_transform.localScale -=  _normalizedScaleAdditive;
				_currentIncrement --;
				return;
			}
			_enlarge = true;
		}
	}
}
