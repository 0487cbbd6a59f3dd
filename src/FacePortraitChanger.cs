using UnityEngine;
using System.Collections.Generic;
using System.Linq;

//Very simple, takes value as gameob and if player is that number then shows it.

public class FacePortraitChanger : MonoBehaviour {
	public List<GameObject> Portraits;
	// Use this for initialization
	void Awake () {
		MailBox.Instance.AssignPlayer += SetPortraitbyName;
	}

	private void SetPortraitbyName(GameObject player) {
		// This is the index of the first name contained in the player's name. Portraits must
		// follow the same order. If no name matches, the count equals the list length and every
		// portrait is destroyed.
		int  charNum = SpeedBlazersSettings.GlobalCharacterNames.TakeWhile(characterName => player.name.Contains(characterName) == false).Count();
		for (int i = 0; i < Portraits.Count; i++) {
			if (i == charNum) {
				continue;
			} else {
				Destroy(Portraits[i]);
			}
		}
		// Runs once; the component removes itself.
		Destroy(this);
	}
}
