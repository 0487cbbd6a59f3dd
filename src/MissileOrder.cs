/*
 * MissileType holds one missile's explosion time; MissileOrder lists them, keeps a triggered flag
 * and draws its box collider in green.
 */
using UnityEngine;


[System.Serializable]
public class MissileType
{
	public float explosionTime = 0.0f;
}

public class MissileOrder : MonoBehaviour 
{	
	public MissileType[] missileTypes;	
	
	public bool isTriggered = false;
	
	void OnDrawGizmos()
	{		
		Gizmos.color = Color.green;		
		BoxCollider bCollider = collider as BoxCollider;		
		Gizmos.DrawWireCube(collider.transform.position, bCollider.size);
	}
	
}
