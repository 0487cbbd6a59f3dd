/*
 * Serializable settings for one scale tween; NewScale hands them to MasterTween.DoScaleAnimate
 * with time scale ignored.
 */
using UnityEngine;

[System.Serializable]
public class ScaleAnimation
{
	//Basic
	public MasterTween.ScaleTween ScaleTween;
	public iTween.EaseType EaseType;
	public Vector3 ToPoint;
	public float OverTime;
	public iTween.LoopType LoopType;
	
	public void NewScale (GameObject myGameObject)
	{
        // ToPoint is a target scale for ScaleTo and an amount otherwise.
        MasterTween.DoScaleAnimate(ScaleTween, myGameObject, EaseType, ToPoint, OverTime, true, LoopType);
	}

}
