/*
 * Activates the attached ButtonStateControls when MailBox reports that a player's race has ended.
 */
using UnityEngine;

public class EndGameButtonActivator : MonoBehaviour {

	// Use this for initialization

	private ButtonStateControls _endGame;
	void Start () {
		MailBox.Instance.PlayerRaceEnds += EndGameScreen;
		_endGame = GetComponent<ButtonStateControls>();
	}

	private void EndGameScreen(string charName, int ammount) {
		_endGame.ButtonActivation();
	}
}
