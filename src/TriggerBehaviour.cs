/*
 * Runs a set of object animations when something enters the trigger and their leave animations
 * when it exits. Each entry pairs one GameObject with an enter and a leave ObjectAnimation.
 * Subclasses override DoAnimationIn and DoAnimationOut to change the sequence.
 */
using System;
using UnityEngine;

public class TriggerBehaviour : MonoBehaviour
{
	[Serializable]
	public class TriggerObject 
	{
		public GameObject _myGameObject;
		public ObjectAnimation EnterAnimate = new ObjectAnimation();
		public ObjectAnimation LeaveAnimate = new ObjectAnimation();
	}

	/// <summary>
	/// An empty array by default lets both loops run with nothing assigned.
	/// </summary>
	public TriggerObject[] triggerObjects = new TriggerObject[0];
	private bool isOccupied;

	void OnTriggerEnter()
	{
		// isOccupied is set by OnTriggerStay, so an entry while another collider is still inside
		// is skipped, and any exit clears it.
		if( isOccupied)			
			return;
	
		DoAnimationIn();
	}

	void OnTriggerStay()
	{
		isOccupied = true;
	}

	void OnTriggerExit()
	{
		DoAnimationOut();
		isOccupied = false;
	}

	public virtual void DoAnimationIn()
	{
		Debug.Log("BS");
		foreach(TriggerObject obj in triggerObjects)
		{				
			// Entries without a GameObject are logged here and skipped silently on the way out.
			if( obj._myGameObject != null)
			{
				obj.EnterAnimate.RunAnimation(obj._myGameObject);	
			}
			else
			{
				Debug.Log("ERROR: You have forgotten to assign the gameObject for animation occur in");
			}
		}
	}

	public virtual void DoAnimationOut()
	{		
		foreach(TriggerObject obj in triggerObjects)
		{				
			if( obj._myGameObject != null)
			{
				obj.LeaveAnimate.RunAnimation(obj._myGameObject);	
			}
		}											
	}
}
