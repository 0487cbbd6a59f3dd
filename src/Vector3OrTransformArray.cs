using UnityEngine;

/// <summary>
/// this is a structure class used to store a collection of vectors or transforms
/// </summary>
[System.Serializable]
public class Vector3OrTransformArray
{
	public static readonly string[] choices = new string[] { "Vector3", "Transform" };
	public static readonly int vector3Selected = 0;
	public static readonly int transformSelected = 1;
	/// <summary>
	/// Holds vector3Selected or transformSelected and picks whether vectorArray or transformArray
	/// is read.
	/// </summary>
	public int selected;
	public Vector3[] vectorArray;
	public Transform[] transformArray;
}
