/*
 * Runs a one-shot platform cycle on trigger entry. The first entry plays every enter animation.
 * After the longest enter duration plus delayToBackUp, the leave animations play. Once the longest
 * leave duration plus 0.1 s has passed, the trigger can fire again.
 */
using UnityEngine;

public class PlatformFallTrigger : TriggerBehaviour
{
	private bool isTriggered;
	public float delayToBackUp=0f;
		
	void OnTriggerEnter()
	{
		if( isTriggered)
			return;
	
		isTriggered = true;
		DoAnimationIn();
	}

	void OnTriggerStay()
	{
		// Any collider staying inside sets the flag again, including after ResetPlatformAnimation
		// has cleared it.
		isTriggered = true;
	}

	void OnTriggerExit()
	{
	}

	public override void DoAnimationIn()
	{
		Debug.Log("BS: PLAT");
		float waitUntil=0f;
		foreach(TriggerObject obj in triggerObjects)
		{
			// Only the maximum update belongs to this if; the null check below runs for every
			// entry.
			if( obj.EnterAnimate.MyMovement.OverTime>waitUntil)
				waitUntil = obj.EnterAnimate.MyMovement.OverTime;

				if( obj._myGameObject != null)
				{
					obj.EnterAnimate.RunAnimation(obj._myGameObject);	
				}
			else
			{
				Debug.Log("ERROR: You have forgotten to assign the gameObject for animation occur in");
			}
		}
		// With no trigger objects, waitUntil stays 0 and the exit runs after delayToBackUp alone.
		Invoke("DelayExitAnimation",waitUntil+delayToBackUp);
	}

	void DelayExitAnimation()
	{
		float waitUntil=0f;
		foreach(TriggerObject obj in triggerObjects)
		{
			if( obj.LeaveAnimate.MyMovement.OverTime>waitUntil)
				waitUntil = obj.LeaveAnimate.MyMovement.OverTime;
		}

		DoAnimationOut();
	
		// The trigger re-arms 0.1 s after the longest leave animation should have finished.
		Invoke("ResetPlatformAnimation",waitUntil + 0.1f);
	}

	void ResetPlatformAnimation()
	{
		isTriggered = false;
	}

	public override void DoAnimationOut()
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
