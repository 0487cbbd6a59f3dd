/*
 * Makes objects oscillate in staggered waves. Each instance registers its transform in a list
 * shared by all instances and schedules SortRipples one second later. The first of those calls to
 * find the shared flag clear sorts the list by x and deals the instances into groups on itself. It
 * then starts the groups one after another. Each started instance moves its position back and
 * forth between its start and start + RelativeTarget, forever.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class RippleEffect : MonoBehaviour 
{
	[Serializable]
	public class RippleTransform : IComparable<RippleTransform>
	{
		public Transform TargetTransform;

		public RippleTransform(Transform transform)
		{
			TargetTransform = transform;
		}

		public RippleEffect TargetScript
		{
			get { return TargetTransform.GetComponent<RippleEffect>();}
		}

		public int CompareTo(RippleTransform other)
		{
			return TargetTransform.position.x.CompareTo(other.TargetTransform.position.x);
		}
	};

	private static bool _sortedRipples;
	private static List<RippleTransform> _ripples=new List<RippleTransform>(); 
	public Vector3 RelativeTarget;
	public int TargetIncrementsInMovement;

	public List<List<RippleEffect>> RippleGroups=new List<List<RippleEffect>>();
	public int RipplesSortedToGroups;
	private Transform _transform;
	private Vector3 _position;
	private Vector3 _normalizedTarget;

	private void Start()
	{
		// Entries whose transform is gone were a previous scene's, so the stale list is emptied.
		if( _ripples.Exists(r => r.TargetTransform == null))
			_ripples.Clear();
		_transform = transform;
		_position = _transform.position;
		// The offset is split into steps; for example (0,1,0) over 10 increments moves 0.1 per
		// step.
		_normalizedTarget = RelativeTarget/TargetIncrementsInMovement;

		// Each new registration clears the shared flag, so the next scheduled SortRipples regroups
		// the whole list.
		_sortedRipples = false;
		_ripples.Add(new RippleTransform(_transform));
		RunMethodMaster.Instance.RunFunctionAfterDelay(1f,SortRipples,false);
	}

	private void SortRipples()
	{
		if (_sortedRipples)
			return;
		_sortedRipples = true;
		_ripples.Sort();		
		// The group count is forced into 1..10: for example -3 becomes 3, 0 becomes 1 and 25
		// becomes 10.
		RipplesSortedToGroups = Mathf.Clamp(Math.Abs(RipplesSortedToGroups),1,10);
		int newGroup=0;
		for (; newGroup<RipplesSortedToGroups;newGroup++)
		{
			RippleGroups.Add(new List<RippleEffect>());
		}
		newGroup = 0;
		// Instances are dealt round-robin in x order; 7 instances in 3 groups give groups of
		// indices {0,3,6}, {1,4} and {2,5}.
		for (int i=0;_ripples.Count!=i;i++)
		{
			if (newGroup == RipplesSortedToGroups )			
				newGroup = 0;
			
			// TargetScript looks up the RippleEffect component on each access.
			RippleGroups[newGroup].Add(_ripples[i].TargetScript);
			newGroup++;
		}
		StartCoroutine(BeginRippleGroupsEventually());
	}

	private IEnumerator BeginRippleGroupsEventually()
	{
		// The outward sweep time is split evenly across groups; with 30 increments and 3 groups,
		// each group starts ten NormalUpdate intervals after the previous.
		float startAtIncrements  = (TargetIncrementsInMovement*RunMethodMaster.NormalUpdate)/ RipplesSortedToGroups;
		for (int i = 0; i < RippleGroups.Count; i++)
		{
			for (int j = 0; j < RippleGroups[i].Count; j++)
			{
				RippleGroups[i][j].StartRippleWaves();
			}
			yield return new WaitForSeconds(startAtIncrements);

		}
	}

	public void StartRippleWaves()
	{
		StartCoroutine(RippleEffectOneShot());
	}

	private IEnumerator RippleEffectOneShot() 
	{        
		// The loop never ends on its own; it stops only when the coroutine is stopped or the
		// object is destroyed.
		while(true)
		{
			int currentIncrement = 0;
			while (currentIncrement < TargetIncrementsInMovement)
			{        
				yield return new WaitForSeconds(RunMethodMaster.NormalUpdate); 
				_position += _normalizedTarget;       
				currentIncrement ++;
				_transform.position = _position;
			}
			while (currentIncrement > 0)
			{
				yield return new WaitForSeconds(RunMethodMaster.NormalUpdate); 
				_position -= _normalizedTarget;
				currentIncrement--;
				_transform.position = _position;
			}
		}
	}

}
