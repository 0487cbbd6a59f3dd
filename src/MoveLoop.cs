/*
 * Moves the object by equal steps, one per visible frame, then snaps it back to its start position
 * and repeats.
 */
using UnityEngine;

public class MoveLoop : MonoBehaviour 
{
	public int UpdateFrequency = 2;
	public bool IgnoreTimeScale;
	public int OverIncrements=5;
	public Vector3 AddMovementTotal;
	private Transform _transform;
	private Vector3 _normalizedMovementAdditive;
	private Vector3 _initalPostion;
	private int _currentIncrement;
	private bool _visible;

	private void Start()
	{
		_transform = transform;
		// The total is split evenly; for example (0,5,0) over 5 increments moves (0,1,0) each
		// frame.
		_normalizedMovementAdditive = AddMovementTotal/OverIncrements;
		_initalPostion = _transform.position;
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
		// Visibility comes from the renderer callbacks, so a renderer on this object is needed for
		// any movement.
		if (!_visible ||!enabled)
			return;
		// One cycle takes OverIncrements + 1 frames: the moving frames, then one frame that
		// resets.
		if (_currentIncrement <OverIncrements)
		{
			_transform.position +=  _normalizedMovementAdditive;
			_currentIncrement ++;
		}
		else
		{
			_currentIncrement = 0;
			_transform.position = _initalPostion;
		}
	}
}
