/*
 * Animates this character's material while its super is active. On the active announcement for
 * PlayerControls.PlayerName, it hands the skinned mesh material to MaterialAnimator and starts it.
 * On the inactive announcement, it destroys every iTween on this object to stop the animation.
 */
using UnityEngine;

[RequireComponent(typeof(MaterialAnimator))]
public class OnSuperMaterialAnimate : MonoBehaviour {
    private MaterialAnimator _material;

    void Start() {
        MailBox.Instance.AnnounceSuperActive += AnimateTexture;
        MailBox.Instance.AnnounceSuperInactive += StopAnimation;
        _material = GetComponent<MaterialAnimator>();
    }

    private void AnimateTexture(string charName) {
        if (charName != PlayerControls.PlayerName)
            return;
        _material.ChosenMaterial = GetComponent<SkinnedMeshRenderer>().material;
        _material.AnimateIn();
    }

    private void StopAnimation(string charName) {
        if (charName != PlayerControls.PlayerName)
            return;
        var animations = GetComponents<iTween>();
        foreach (var component in animations)
            Destroy(component);
    }
}
