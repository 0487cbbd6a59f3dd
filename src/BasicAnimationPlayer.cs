/// <summary>
/// Played the animation from the animation component after an editor bool is switched.
/// </summary>
using UnityEngine;

public class BasicAnimationPlayer : MonoBehaviour
{
    #region Public Variables

    //Specify the name of the animation
    public string AnimationName;
    //Activator bool
    public bool PlayAnimation = false;

    #endregion

    #region MonoBehaviour

    void Update()
    {
        // The inspector flag is reset after one play, so each tick plays the clip once.
        if (!PlayAnimation)
        {
            return;
        }

        PlayAnimation = false;

        animation.Play(AnimationName);
    }

    #endregion
}
