using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One digit place of a DynamicNumberVisualizer: its digit objects, indexed by digit from 0 to 9.
/// </summary>
public class NumberPositions
{
	public List<GameObject> Numbers = new List<GameObject>();

	// The place's zero object is digit 0; the visualizer adds the digits 1 to 9 after it.
	public NumberPositions(GameObject zero)
	{
		this.Numbers.Add(zero);
	}
}
