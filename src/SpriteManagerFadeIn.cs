using UnityEngine;
using System.Collections;

/// <summary>
/// THIS CONTROLLER IS USED FOR THE FADE IN FX.
/// THIS DIFFERS FROM THE MAIN FADING CONTROLLER.
/// </summary>
public class SpriteManagerFadeIn : MonoBehaviour
{
	[System.Serializable]
	public class DoSpriteFade
	{
		/// <summary>
		/// The ease type.
		/// </summary>
		public iTween.EaseType EaseType;
		
		/// <summary>
		/// From alpha.
		/// </summary>
		public float FromAlpha;
		
		/// <summary>
		/// To alpha.
		/// </summary>
		public float ToAlpha;
		
		/// <summary>
		/// Over time.
		/// </summary>
		public float OverTime;
	}

	/// <summary>
	/// The active camera.
	/// </summary>
	public Camera ActiveCamera;
	
	///<summary>
	///The mesh renderer, it is always greyscale
	///and the color is used as the fader.
	///</summary>
	SkinnedMeshRenderer _meshRenderer;

	/// <summary>
	/// The delay to Animate in.
	/// </summary>
	public float EnterDelay;
	
	/// <summary>
	/// The delay to Animate out.
	/// </summary>
	public float LeaveDelay;
	
	///<summary>
	///This contains info on moving in.
	///</summary>
	public DoSpriteFade EnterAnimate = new DoSpriteFade();
	
	///<summary>
	///This contains info on moving out.
	///</summary>
	public DoSpriteFade LeaveAnimate = new DoSpriteFade();

	GameObject _myGameObject;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		_meshRenderer = GetComponent<SkinnedMeshRenderer>();
		_myGameObject = gameObject;
		
		MailBox.Instance.ObjectAnimationIn += AnimateIn;
		MailBox.Instance.ObjectAnimationOut += AnimateOut;
	}

	/// <summary>
	/// Animates in.
	/// </summary>
	/// <param name='toState'>
	/// To state.
	/// </param>
	public void AnimateIn(Camera toState)
	{
		if(toState != ActiveCamera) return;
		if(!_myGameObject.active) return;
		
		StartCoroutine(DelayThenRun(EnterAnimate, EnterDelay));
	}
	
	/// <summary>
	/// Delays the then run.
	/// </summary>
	/// <returns>
	/// The then run.
	/// </returns>
	/// <param name='objectAnimation'>
	/// Object animation.
	/// </param>
	/// <param name='enterDelay'>
	/// Enter delay.
	/// </param>
	IEnumerator DelayThenRun(DoSpriteFade objectAnimation, float enterDelay)
	{
		// Real time is used so the delay still runs while Time.timeScale is zero, for example on a
		// paused menu.
		float targetTime = Time.realtimeSinceStartup + enterDelay;
		while(targetTime > Time.realtimeSinceStartup)
		{
			yield return null;
		}
		// Nothing cancels an earlier coroutine, so an in and an out fired close together can both
		// run their fades.
		FadingAnimation(objectAnimation);
	}

	/// <summary>
	/// Fadings the animation.
	/// </summary>
	/// <param name='fade'>
	/// Fade.
	/// </param>
	void FadingAnimation(DoSpriteFade fade)
	{
		// The onupdate name must match ChangeManagerAlpha exactly, because iTween finds it by name
		// on this GameObject.
		iTween.ValueTo(_myGameObject,
						iTween.Hash(
							"from", fade.FromAlpha,
							"to", fade.ToAlpha,
							"easetype", fade.EaseType,
							"looptype", iTween.LoopType.none,
							"time", fade.OverTime,
							"onupdate", "ChangeManagerAlpha",
                            "ignoretimescale", true));
	}
	
	/// <summary>
	/// Animates out.
	/// </summary>
	/// <param name='toState'>
	/// To state.
	/// </param>
	public void AnimateOut(Camera toState)
	{
		if(toState != ActiveCamera) return;
		if(!_myGameObject.active) return;
		
		StartCoroutine(DelayThenRun(LeaveAnimate, LeaveDelay));
	}

	/// <summary>
	/// Changes the manager's alpha.
	/// </summary>
	/// <param name='alpha'>
	/// Alpha.
	/// </param>
	void ChangeManagerAlpha(float alpha)
	{
		// White RGB keeps the greyscale texture's tint and changes only alpha; reading .material
		// gives this renderer its own material instance.
		_meshRenderer.material.color = new Color(1f,1f,1f,alpha);
	}
}
