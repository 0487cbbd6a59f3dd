using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path placed in the level; its child transforms, in order, are the nodes. A loop trigger on the
/// same object names it by the GameObject's instance id.
/// </summary>
public class SetPathTween : MonoBehaviour
{
	private static readonly Dictionary<string, SetPathTween> _paths = new Dictionary<string, SetPathTween>();

	/// <summary>
	/// The lane a racer moves to when it takes this path; Center keeps its lane.
	/// </summary>
	public CharacterBaseMovement.LanePosition LaneSwitchToPath = CharacterBaseMovement.LanePosition.Center;

	/// <summary>
	/// Racers divide this by their forward speed for the time on the path; RunPathAnimations takes
	/// it as seconds.
	/// </summary>
	public float TraversePathAtSpeed = 1f;

	public List<Vector3> Nodes
	{
		get
		{
			List<Vector3> nodes = new List<Vector3>();
			foreach ( Transform node in transform )
			{
				nodes.Add( node.position );
			}
			return nodes;
		}
	}

	public static SetPathTween GetPath( string id )
	{
		return _paths[ id ];
	}

	private void Awake()
	{
		_paths.Add( gameObject.GetInstanceID().ToString(), this );
	}

	private void OnDestroy()
	{
		_paths.Remove( gameObject.GetInstanceID().ToString() );
	}
}
