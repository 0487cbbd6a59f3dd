using UnityEngine;

/// <summary>
/// this is a structure class used only to let the Location Relationship script decide whether to specify vectors or transforms
/// </summary>
[System.Serializable]
public class Vector3OrTransform
{
	/// <summary>
	/// The choices array is indexed by selected, so vector3Selected and transformSelected must stay
	/// equal to the positions of their labels.
	/// </summary>
	public static readonly string[] choices = new string[] { "Vector3", "Transform" };
	public static readonly int vector3Selected = 0;
	public static readonly int transformSelected = 1;
	/// <summary>
	/// Holds vector3Selected or transformSelected; only the matching field, vector or transform, is
	/// meant to be read.
	/// </summary>
	public int selected;
	public Vector3 vector;
	public Transform transform;
}
