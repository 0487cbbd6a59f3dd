/*
 * Serializable animation settings that drive a GameObject through tween calls. ObjectAnimation
 * runs movement, scale, rotation, color and fade in that fixed order, and each part forwards its
 * own inspector values.
 */
using UnityEngine;

[System.Serializable]
public class ObjectAnimation
{	
	public MovementAnimation MyMovement;
	public ScaleAnimation MyScaling;
	public RotateAnimation MyRotation;
    public ColorAnimation MyColor;
    public FadeAnimation MyFade;

    public void RunAnimation(GameObject myGameObject)
    {
        MyMovement.NewPosition(myGameObject);
        MyScaling.NewScale(myGameObject);
        MyRotation.NewRotation(myGameObject);
        MyColor.NewColor(myGameObject);
        MyFade.NewFade(myGameObject);
    }
}

[System.Serializable]
public class MovementAnimation
{
	public MasterTween.PositionTween MoveTween;
	
	public iTween.EaseType EaseType;
	public Vector3 ToPoint;
	public float OverTime;
	public iTween.LoopType LoopType;
	public bool localSpace;

    public void NewPosition(GameObject myGameObject)
    {
        // Forwards every stored setting unchanged to MasterTween.DoPositionAnimate on each call.
        MasterTween.DoPositionAnimate(MoveTween, myGameObject, EaseType, ToPoint, OverTime, true, LoopType, localSpace);
    }
}
