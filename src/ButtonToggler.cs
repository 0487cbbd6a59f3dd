/*
 * Drives a mute toggle button for sound effects or music. It reads and writes the matching
 * AudioGameMaster mute flag and shows one sprite set or the other to match. It flips the flag when
 * MailBox reports a press on this object's own collider.
 */
using UnityEngine;

public class ButtonToggler : MonoBehaviour {
    public enum ToggleType {Sound, Music}
    public  ToggleType ButtonToggleType;
    public  Sprite[] ToggleOnSprites;
    public  Sprite[] ToggleOffSprites;

    private Collider _myCollider;

    /// <summary>
    /// True means muted; a ToggleType other than Music or Sound reads as false and ignores writes.
    /// </summary>
    public bool ToggleState {
        get { 
            switch (ButtonToggleType) {
                case ButtonToggler.ToggleType.Music:
                return AudioGameMaster.MutedMusic;
                case ButtonToggler.ToggleType.Sound:
                return AudioGameMaster.MutedSfx;
                default:
                return false;
            }
        }
        set { 
            switch (ButtonToggleType) {
                case ButtonToggler.ToggleType.Music:
                AudioGameMaster.MutedMusic = value;
                break;
                case ButtonToggler.ToggleType.Sound:
                AudioGameMaster.MutedSfx = value;
                break;
            }
        }
    }

    private void Start() {
        ToggleSpriteStates();
        _myCollider = collider;
        MailBox.Instance.ButtonPressed += MyButtonPressed;
    }

    /// <summary>
    /// This also plays the press sound, so it sounds once at Start as well. On sprites show while
    /// not muted, and off sprites show while muted.
    /// </summary>
    private void ToggleSpriteStates() {
        AudioGameMaster.PlaySoundEffect(ButtonStateControls.ButtonPress);
        for (var i = 0; i < ToggleOnSprites.Length; ++i)
            ToggleOnSprites[i].enabled = !ToggleState;
        for (var i = 0; i < ToggleOffSprites.Length; ++i)
            ToggleOffSprites[i].enabled = ToggleState;
    }

    /// <summary>
    /// Every button press reaches every toggler, so the collider check keeps presses on other
    /// buttons from flipping this one.
    /// </summary>
    private void MyButtonPressed(int objectA, Collider whohit, Vector2 objectC) {
        if (whohit != _myCollider)
            return;
        ToggleState = !ToggleState;
        ToggleSpriteStates();
    }
}
