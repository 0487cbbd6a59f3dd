/*
 * Sets the renderer's colour and waits WaitBeforeFloat through RunMethodMaster. It then tweens the
 * colour linearly from InitialColor to FinalColor over LengthOfFade, and destroys the object when
 * iTween reports completion.
 */
using UnityEngine;

public class FadeOutDelete : MonoBehaviour {

    public MeshRenderer Renderer;
    public Color InitialColor = Color.white;
    public float WaitBeforeFloat = 0.5f;
    public float LengthOfFade = 0.5f;
    public Color FinalColor = Color.white;

    void Start ()
    {
        Renderer.material.color = InitialColor;
        RunMethodMaster.Instance.RunFunctionAfterDelay(WaitBeforeFloat, BeginFadeOut, false);
    }

    void BeginFadeOut()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", InitialColor, "to", FinalColor, "time", LengthOfFade, "easetype", iTween.EaseType.linear, "onupdate", "FadeObjectOut", "oncomplete", "DeleteObject"));
    }

    void FadeObjectOut(Color value)
    {
        Renderer.material.color = value;
    }

    void DeleteObject()
    {
        Destroy(this.gameObject);
    }
}
