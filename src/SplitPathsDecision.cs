using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A lane split; the split trigger on the same object names it by the GameObject's instance id. An
/// up trick follows LeadsToUpper and a down trick LeadsToBottom; at an AI trigger AI racers take the
/// upper path if there is one, else the bottom one.
/// </summary>
public class SplitPathsDecision : MonoBehaviour
{
	private static readonly Dictionary<int, SplitPathsDecision> _splits = new Dictionary<int, SplitPathsDecision>();

	public bool isAiTrigger;

	public SetPathTween LeadsToUpper;

	public SetPathTween LeadsToBottom;

	public bool IsUpperPath { get { return LeadsToUpper != null; } }

	public bool IsBottomPath { get { return LeadsToBottom != null; } }

	public static SplitPathsDecision GetPath( int id )
	{
		return _splits[ id ];
	}

	private void Awake()
	{
		_splits.Add( gameObject.GetInstanceID(), this );
		// The player's hint arrows for this split, shown while the player is in its trigger.
		gameObject.AddComponent<GrindingDecisionHinters>();
	}

	private void OnDestroy()
	{
		_splits.Remove( gameObject.GetInstanceID() );
	}
}
