/*
 * Pairs a character transform with a player flag and orders pairs by the transform's current z,
 * ascending. TagMaster sorts lists of them to rank characters.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPositions : IComparable<PlayerPositions>
{
	public bool IsPlayer;
	public Transform CharacterTranform;
	private float _distance;

	public PlayerPositions()
	{
	}

	public PlayerPositions(Component position)
	{
		CharacterTranform = position.transform;
	}

	public float CharacterDistanceZ
	{
		// The z is read live on each call, so sorting reflects current positions; the
		// parameterless constructor leaves the transform unset.
		get { return CharacterTranform.position.z; }
	}

	public int CompareTo(PlayerPositions other)
	{
		return CharacterDistanceZ.CompareTo(other.CharacterDistanceZ);
	}
}
