/*
 * Serializable settings for one color tween; NewColor hands them to MasterTween.DoColorAnimate
 * with time scale ignored.
 */
using UnityEngine;

[System.Serializable]
public class ColorAnimation
{
	//Basic
	public MasterTween.ColorTween ColorTween;
	public iTween.EaseType EaseType;
	public Color ColorType;
	public float OverTime;
	public iTween.LoopType LoopType;
	
	public void NewColor (GameObject myGameObject)
	{
        // Only ColorTo starts a tween; other ColorTween values do nothing.
        MasterTween.DoColorAnimate(ColorTween, myGameObject, EaseType, ColorType, OverTime, true, LoopType);
	}
}
