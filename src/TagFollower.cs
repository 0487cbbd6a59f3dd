using UnityEngine;

/// <summary>
/// Keeps a tag attached to a character by making the tag its child at a fixed local offset.
/// </summary>
public class TagFollower : MonoBehaviour
{
	public Transform FollowPlayer;
	private Vector3 _offSet = new Vector3(0f,0.1f,0f);
	private Transform _myTransform;
	
	void Awake()
	{		
		_myTransform = transform;
	}

	public void ChangeOffset(Vector3 offset)
	{
		_offSet = offset;
	}
	public void OnNewPlayer(Transform newParent)
	{
		FollowPlayer = newParent;
		_myTransform.parent = FollowPlayer;
		// The offset is local to the new parent, so the parent's scale and rotation apply to it;
		// _myTransform comes from Awake, which must already have run.
		_myTransform.localPosition = _offSet;
	}
}
