/*
 * Shows the model of the selected character. At Start it hides every entry in CharacterObjects and
 * shows the one whose index matches ChosenChampion in GlobalCharacterNames. When MailBox announces
 * a new selection, it animates the menu out, waits DisableDelay seconds, swaps models and animates
 * back in.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelectSwitcher : MonoBehaviour {
    public List<GameObject> CharacterObjects = new List<GameObject>();
    public float DisableDelay;

    private GameObject _newCharacter;
    private IdleMenuState _myState;

    void Start () {
        foreach (var g in CharacterObjects)
            g.active = false;

        _myState = GetComponent<IdleMenuState>();

        MailBox.Instance.NewCharacterSelected += AssignVisuals;

        // CharacterObjects must run parallel to GlobalCharacterNames; if no name matches, nothing
        // is shown and _newCharacter stays null.
        for (var i = 0; i < SpeedBlazersSettings.GlobalCharacterNames.Length; ++i) {
            if (SpeedBlazersSettings.GlobalCharacterNames[i] != SpeedBlazersSettings.ChosenChampion)
                continue;
            _newCharacter = CharacterObjects[i];
            _newCharacter.active = true;
            break;
        }
    }

    private void AssignVisuals(string charname) {
        for (var i = 0; i < SpeedBlazersSettings.GlobalCharacterNames.Length; ++i) {
            if (SpeedBlazersSettings.GlobalCharacterNames[i] != charname)
                continue;
            // Picking the character already shown does nothing, so no out-and-in animation plays.
            if (_newCharacter == CharacterObjects[i])
                 return;         
             // _newCharacter is set now, but the swap waits for ChangeCharacter, so the old model
             // stays visible while the menu animates out.
             _newCharacter = CharacterObjects[i];   
            _myState.AnimateOut (_myState.ActiveCamera);
             Invoke("ChangeCharacter", DisableDelay);
            break;
        }
    }

    private void ChangeCharacter() {
        foreach (var g in CharacterObjects)
            g.active = false;

        _newCharacter.active = true;
        _myState.AnimateIn (_myState.ActiveCamera);
    }
}
