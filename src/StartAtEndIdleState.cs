/*
 * Puts the object straight into the end state of its IdleMenuState's leave animation, so it starts
 * as if it had already animated out. Each channel whose tween type is not None is set to its
 * target: position, scale, rotation as Euler angles, color, then alpha.
 */
using UnityEngine;

[RequireComponent(typeof(IdleMenuState))]
public class StartAtEndIdleState : MonoBehaviour
{
    private IdleMenuState _idle;
	// Use this for initialization
	void Start () {
	   this._idle = this.GetComponent<IdleMenuState>();
	    if (this._idle.LeaveAnimate.MyMovement.MoveTween != MasterTween.PositionTween.None)
	        this.transform.position =  this._idle.LeaveAnimate.MyMovement.ToPoint;
        if (this._idle.LeaveAnimate.MyScaling.ScaleTween != MasterTween.ScaleTween.None)
	        this.transform.localScale = this._idle.LeaveAnimate.MyScaling.ToPoint;
        if (this._idle.LeaveAnimate.MyRotation.RotateTween != MasterTween.RotateTween.None)
            this.transform.rotation = Quaternion.Euler(this._idle.LeaveAnimate.MyRotation.ToPoint);
        if (this._idle.LeaveAnimate.MyColor.ColorTween != MasterTween.ColorTween.None)
            this.renderer.material.color = this._idle.LeaveAnimate.MyColor.ColorType;
        // The fade runs after the color step, so its alpha replaces the alpha of any color just
        // applied while keeping its red, green and blue.
        if (this._idle.LeaveAnimate.MyFade.FadeTween != MasterTween.FadeTween.None)
            this.renderer.material.color = new Color(this.renderer.material.color.r, this.renderer.material.color.g, this.renderer.material.color.b, this._idle.LeaveAnimate.MyFade.ToAlpha);
	}

}
