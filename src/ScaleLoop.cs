/*
 * Grows the object's local scale by equal steps, one per visible frame, then snaps back to the
 * scale captured at Start and repeats.
 */
using UnityEngine;

public class ScaleLoop: MonoBehaviour 
{
	public int UpdateFrequency = 2;

	public bool IgnoreTimeScale;
	public int OverIncrements=5;
	public Vector3 AddScaleTotal;
	private Transform _transform;
	private Vector3 _normalizedScaleAdditive;
	private Vector3 _initialScale;
	private int _currentIncrement;
	private bool _visible;

	private void Start()
	{
		_transform = transform;
		_initialScale = _transform.localScale;
		// For example, AddScaleTotal (1,1,1) over 5 increments adds 0.2 per axis each frame.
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
		// One cycle takes OverIncrements + 1 frames, the last of them the reset.
		if (_currentIncrement <OverIncrements)
		{
			_transform.localScale +=  _normalizedScaleAdditive;
			_currentIncrement ++;
		}
		else
		{
			_currentIncrement = 0;
			_transform.localScale = _initialScale;
		}
	}
}
