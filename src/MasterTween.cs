/*
 * Static dispatchers that turn an enum choice plus raw values into iTween calls on a given
 * GameObject; the serializable animation setting classes call them with their inspector fields.
 * Each method switches on its enum and builds an iTween.Hash of named arguments, so the key chosen
 * decides how iTween reads the vector or value. Enum values without a case, including each None,
 * start no tween and return silently.
 */
using UnityEngine;

public class MasterTween : MonoBehaviour {
	
	/// <summary>
	/// Only AudioTo and Stab have cases in DoAudioAnimate.
	/// </summary>
	public enum AudioTween{
		None, AudioFrom, AudioTo, AudioUpdate, Stab
	}
	public enum ColorTween{
		None, ColorFrom, ColorTo, ColorUpdate
	}	
	public enum FadeTween{
		/// <summary>
		/// DoFadeAnimate handles only FadeTo; the other values here start nothing when passed to
		/// it.
		/// </summary>
		None, FadeFrom, FadeTo, FadeUpdate, RotateAdd, RotateBy, RotateFrom, RotateTo, RotateUpdate
	}
	public enum PositionTween{
		None, MoveAdd, MoveBy, MoveFrom, MoveTo, MoveUpdate, PunchPosition, ShakePosition
	}
	public enum RotateTween{
		None, LookFrom, LookTo, LookUpdate, RotateAdd, RotateBy, RotateFrom, RotateTo, RotateUpdate, PunchRotation, ShakeRotation
	}
    public enum ScaleTween
    {
        None, ScaleAdd, ScaleBy, ScaleFrom, ScaleTo, ScaleUpdate, ShakeScale, PunchScale
    }
	
// Using Audio	
	public static void DoAudioAnimate(AudioTween myTween, GameObject whoCalled, iTween.EaseType easetype, float volume, float pitch, float time, bool ignoretimescale) {
		// Stab sends the same audio tween minus the easetype key, so iTween falls back to its own
		// default easing; neither case passes a loop type.
		switch (myTween) {
		case (AudioTween.AudioTo):	
			iTween.AudioTo(whoCalled, iTween.Hash("easetype", easetype, "volume", volume, "pitch", pitch, "time", time, "ignoretimescale", ignoretimescale));
			break;		
		case(AudioTween.Stab):
			 iTween.AudioTo(whoCalled, iTween.Hash("volume", volume, "pitch", pitch, "time", time, "ignoretimescale", ignoretimescale));
			break;
		}
	}
	
// Using Color
	public static void DoColorAnimate(ColorTween myTween, GameObject whoCalled, iTween.EaseType easetype, Color color, float time, bool ignoretimescale, iTween.LoopType looptype) {
		// The color is the target, reached over time seconds.
		switch (myTween) {
		case (ColorTween.ColorTo):	
			iTween.ColorTo(whoCalled, iTween.Hash("easetype", easetype,"color", color, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
			break;
		}
	}	

// Using Fade
	public static void DoFadeAnimate(FadeTween myTween, GameObject whoCalled, iTween.EaseType easetype, float alpha, float time, bool ignoretimescale, iTween.LoopType looptype) {
		switch (myTween) {
		case (FadeTween.FadeTo):	
			iTween.FadeTo(whoCalled, iTween.Hash("easetype", easetype, "alpha", alpha, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
			break;
		}
	}
	
// Using Rotation
public static void DoRotationAnimate(RotateTween myTween, GameObject whoCalled, iTween.EaseType easetype, Vector3 looktarget, float time, bool ignoretimescale, iTween.LoopType looptype) {
    
		// The one looktarget vector is reused under different keys: a point to face for LookTo, an
		// amount for RotateAdd, RotateBy and PunchRotation, and a target rotation for RotateTo and
		// RotateUpdate.
		switch(myTween) {
		case (RotateTween.LookTo):
			iTween.LookTo(whoCalled, iTween.Hash("easetype", easetype, "looktarget", looktarget, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
			break;		
		case (RotateTween.RotateAdd):
			iTween.RotateAdd(whoCalled, iTween.Hash("easetype", easetype, "amount", looktarget, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
			break;		
		case (RotateTween.RotateBy):
			iTween.RotateBy(whoCalled, iTween.Hash("easetype", easetype, "amount", looktarget, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
			break;		
		case (RotateTween.RotateTo):
			iTween.RotateTo(whoCalled, iTween.Hash("easetype", easetype, "rotation", looktarget, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
			break;
		case (RotateTween.RotateUpdate):
			iTween.RotateUpdate(whoCalled, iTween.Hash("easetype", easetype, "rotation",  looktarget, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
			break;
			case (RotateTween.PunchRotation):
				iTween.PunchRotation(whoCalled, iTween.Hash("easetype", easetype, "amount",  looktarget, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
				break;					
			case (RotateTween.ShakeRotation):
				// The short overload takes only amount and time, so easetype, ignoretimescale and
				// looptype are dropped.
				iTween.ShakeRotation(whoCalled, looktarget, time);
				break;
		}
	}

// Using Transform position
public static void DoPositionAnimate(PositionTween myTween, GameObject whoCalled, iTween.EaseType easetype, Vector3 position, float time, bool ignoretimescale, iTween.LoopType looptype, bool localSpace) {
    
		switch(myTween) {
			case (PositionTween.MoveAdd):
				// MoveAdd and MoveBy treat the vector as an offset, not a destination; for example
				// (0,2,0) with MoveTo goes to y = 2, but with MoveAdd shifts the object by 2 on y
				// from where it stands.
				iTween.MoveAdd(whoCalled, iTween.Hash("easetype", easetype, "amount", position, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
				break;
			case (PositionTween.MoveBy):
				iTween.MoveBy(whoCalled, iTween.Hash("easetype", easetype, "amount", position, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
				break;				
			case (PositionTween.MoveTo):
				// The islocal key is added only for local space; in world space it is left out and
				// iTween's default is used.
				if(localSpace == false){
					iTween.MoveTo(whoCalled, iTween.Hash("easetype", easetype, "position", position, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
				}
				else{					
					iTween.MoveTo(whoCalled, iTween.Hash("easetype", easetype, "position", position, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype, "islocal", localSpace));
				}
				break;
			case (PositionTween.MoveUpdate):
				// This call sends no easetype, and islocal is passed whether true or false.
				iTween.MoveUpdate(whoCalled, iTween.Hash("position", position, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype, "islocal", localSpace));
				break;
			case (PositionTween.PunchPosition):
				// The amount is the offset itself, wherever the object stands.
				iTween.PunchPosition(whoCalled, iTween.Hash("easetype", easetype, "amount", position, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
				break;
			case (PositionTween.ShakePosition):
				// The offset itself is the shake amount.
				iTween.ShakePosition(whoCalled, position, time);
				break;
		}
	}
	
	/// <summary>
	/// Overload that reads tween type, ease, target, duration and loop type from a
	/// MovementAnimation instead of separate arguments; unlike the other overload, MoveTo here
	/// never sets islocal, so it moves in iTween's default space.
	/// </summary>
	public static void DoPositionAnimate( GameObject whoCalled, MovementAnimation doTween,bool ignoreTime)
	{
		switch(doTween.MoveTween) {
			case (PositionTween.MoveAdd):
				// ignoreTime comes from the caller, not from the MovementAnimation.
				iTween.MoveAdd(whoCalled, iTween.Hash("easetype", doTween.EaseType, "amount", doTween.ToPoint, "time", doTween.OverTime, "ignoretimescale", ignoreTime, "looptype", doTween.LoopType));
				break;
			case (PositionTween.MoveBy):
				iTween.MoveBy(whoCalled, iTween.Hash("easetype", doTween.EaseType, "amount", doTween.ToPoint, "time", doTween.OverTime, "ignoretimescale", ignoreTime, "looptype", doTween.LoopType));
				break;				
			case (PositionTween.MoveTo):
				iTween.MoveTo(whoCalled, iTween.Hash("easetype", doTween.EaseType, "position", doTween.ToPoint, "time", doTween.OverTime, "ignoretimescale", ignoreTime,"looptype", doTween.LoopType));
				break;
			case (PositionTween.MoveUpdate):

				break;
			case (PositionTween.PunchPosition):
				// Same hash as the other overload's punch with the amount key last; the Hash is a
				// key lookup, so order does not matter.
				iTween.PunchPosition(whoCalled, iTween.Hash("easetype", doTween.EaseType, "time", doTween.OverTime, "ignoretimescale", ignoreTime, "looptype", doTween.LoopType, "amount", doTween.ToPoint));
				break;
			case (PositionTween.ShakePosition):
				// Short overload again: only the amount and duration reach iTween.
				iTween.ShakePosition(whoCalled, doTween.ToPoint, doTween.OverTime);
				break;
		}

	}

// Using Scale
public static void DoScaleAnimate(ScaleTween myTween, GameObject whoCalled, iTween.EaseType easetype, Vector3 amount, float time, bool ignoretimescale, iTween.LoopType looptype) {
    
        // ScaleTo sends the vector as the target scale; ScaleAdd and ScaleBy send it as an amount
        // applied to the current scale.
        switch (myTween)
        {
            case (ScaleTween.PunchScale):
                // PunchScale and ShakeScale use the short overloads, ignoring easetype,
                // ignoretimescale and looptype.
                iTween.PunchScale(whoCalled, amount, time);
                break;
            case (ScaleTween.ScaleAdd):
                iTween.ScaleAdd(whoCalled, iTween.Hash("easetype", easetype, "amount", amount, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
                break;
            case (ScaleTween.ScaleBy):
                iTween.ScaleBy(whoCalled, iTween.Hash("easetype", easetype, "amount", amount, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
                break;
            case (ScaleTween.ScaleTo):
                iTween.ScaleTo(whoCalled, iTween.Hash("easetype", easetype, "scale", amount, "time", time, "ignoretimescale", ignoretimescale, "looptype", looptype));
                break;
            case (ScaleTween.ScaleUpdate):
                break;
            case (ScaleTween.ShakeScale):
                iTween.ShakeScale(whoCalled, amount, time);
                break;
        }
    }
}
