/*
 * Serializable settings for one fade tween; NewFade hands them to MasterTween.DoFadeAnimate with
 * time scale ignored.
 */
using UnityEngine;

[System.Serializable]
public class FadeAnimation
{
	//Basic
	public MasterTween.FadeTween FadeTween;
	public iTween.EaseType EaseType;
	public float ToAlpha;
	public float OverTime;
	public iTween.LoopType LoopType;
	
	public void NewFade (GameObject myGameObject)
	{
        // Only FadeTo starts a tween; every other FadeTween value does nothing.
        MasterTween.DoFadeAnimate(FadeTween, myGameObject, EaseType, ToAlpha, OverTime, true, LoopType);
	}

}
