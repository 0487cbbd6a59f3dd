/*
 * Tweens ChosenMaterial's colour between InitialColor and FinalColor with iTween, using the ease,
 * loop and duration settings of a FadeAnimation. Animating in goes from FinalColor to
 * InitialColor, and animating out goes the reverse way. Each direction reports its completion
 * through MailBox with true for in and false for out. Every tween ignores Time.timeScale.
 */
using UnityEngine;

public class MaterialAnimator : MonoBehaviour {

    public Material ChosenMaterial;

    public FadeAnimation MaterialAnimation;

    public bool AutomaticallyPlay;
    public Color InitialColor;
    public Color FinalColor;
    
    public void AnimateIn(FadeAnimation fade)
    {
        // Replaces the stored animation settings, so later parameterless AnimateIn or AnimateOut
        // calls reuse this fade.
        MaterialAnimation = fade;
        AnimateIn();
    }

    public void AnimateIn()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", FinalColor, "to", InitialColor, "easetype", MaterialAnimation.EaseType,
            "looptype", MaterialAnimation.LoopType, "time", MaterialAnimation.OverTime, "onupdate", "ChangeMaterialColor", "oncomplete", "FinishedIn", "ignoretimescale", true));
    }

    void FinishedIn()
    {
        MailBox.Instance.InvokeMaterialFinishedAnimating(this, true);
    }

    public void AnimateOut(FadeAnimation fade)
    {
        MaterialAnimation = fade;
        AnimateOut();
    }

    public void AnimateOut()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", InitialColor, "to", FinalColor, "easetype", MaterialAnimation.EaseType,
                   "looptype", MaterialAnimation.LoopType, "time", MaterialAnimation.OverTime, "onupdate", "ChangeMaterialColor", "oncomplete", "FinishedOut", "ignoretimescale", true));
    }

    void FinishedOut()
    {
        MailBox.Instance.InvokeMaterialFinishedAnimating(this, false);
    }

    void OnEnable()
    {
        // Without a material there is nothing to reset or animate.
        if (ChosenMaterial == null)
            return;

        // Enabling always snaps the colour back to InitialColor before any automatic tween starts.
        ChosenMaterial.color = InitialColor;
        if (AutomaticallyPlay)
        {
            // Unlike AnimateOut, this automatic tween has no oncomplete callback, so it sends no
            // MailBox message.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", InitialColor, "to", FinalColor, "easetype", MaterialAnimation.EaseType,
                   "looptype", MaterialAnimation.LoopType, "time", MaterialAnimation.OverTime, "onupdate", "ChangeMaterialColor", "ignoretimescale", true));
        }
    }

    void ChangeMaterialColor(Color newValue)
    {
        ChosenMaterial.color = newValue;
    }
}
