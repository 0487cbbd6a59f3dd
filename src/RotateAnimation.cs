/*
 * Serializable settings for one rotation tween; NewRotation hands them to
 * MasterTween.DoRotationAnimate with time scale ignored.
 */
using UnityEngine;

[System.Serializable]
public class RotateAnimation
{
	//Basic
	public MasterTween.RotateTween RotateTween;
	public iTween.EaseType EaseType;
	public Vector3 ToPoint;
	public float OverTime;
	public iTween.LoopType LoopType;
	
	public void NewRotation (GameObject myGameObject)
	{
        // ToPoint is read as a look point, amount or rotation depending on RotateTween.
        MasterTween.DoRotationAnimate(RotateTween, myGameObject, EaseType, ToPoint, OverTime, true, LoopType);
	}

}
