/*
 * Gathers every orb-type PickUpObject at start, sorts them by z, and deals them alternately to two
 * SimpleScaleLoop components added to this object. The first group starts scaling at once. The
 * second starts after a countdown, which puts the two groups out of step. The component then
 * destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class OrbsScaleMaster : MonoBehaviour
{
	public int TargetIncrements = 10;
	public List<Transform> PickUpOrbs=new List<Transform>();
	public Vector3 ToPoint;
	public Cleaner AutomaticallyAssigned;
	private SimpleScaleLoop _oddScaleScript;
	private SimpleScaleLoop _evenScaleScript;
	private int _oddAtZero;
	private int _i;

	private void Start ()
	{
		//1. get all PickUp Orbs
		PickUpObject[] allpickUps = (PickUpObject[])FindObjectsOfType(typeof(PickUpObject));
		foreach (var orb in allpickUps.Where(o=> o.MyPickUpType == PickUpObject.PickUpType.Orb))
		{
			PickUpOrbs.Add(orb.transform);
		}
		//2. compare by z position
		PickUpOrbs.Sort(CompareTransformsByZedLength);
		//3. set to increment to level & distance
		_evenScaleScript = this.gameObject.AddComponent<SimpleScaleLoop>();
		// Until its Initialize call, the odd loop steps with a zero increment, so its orbs keep
		// their scale.
		_oddScaleScript = this.gameObject.AddComponent<SimpleScaleLoop>();
		bool isEven = false;
		for (int i=0;i<PickUpOrbs.Count;i++)
		{
			// isEven is toggled before use, so index 0 goes to the even loop, index 1 to the odd
			// loop, and so on.
			isEven = !isEven;
			if (isEven)
			{
				_evenScaleScript.ApplyScaleTo.Add( PickUpOrbs[i]);
			}
			else
			{
				_oddScaleScript.ApplyScaleTo.Add(PickUpOrbs[i]);
			}
		}
		_evenScaleScript.Initialize(ToPoint, TargetIncrements);
		// The countdown loses one every second frame, so TargetIncrements 10 delays the odd group
		// by about 20 frames, which matches one half-cycle of SimpleScaleLoop.
		_oddAtZero = TargetIncrements;
	}

	private void Update()
	{
		_i++;
		if (_i<2) return;
		_i=0;
		if (_oddAtZero>0)
		{
			_oddAtZero--;
		}
		else
		{
			_oddScaleScript.Initialize(ToPoint, TargetIncrements);
			// Only this component is destroyed; the two scale loops stay on the object and keep
			// running.
			Destroy(this);
		}
	}

	private static int CompareTransformsByZedLength(Transform x, Transform y)
	{
		// Ascending z order, nearest to the origin along z first.
		return x.position.z.CompareTo(y.position.z);
	}

}
