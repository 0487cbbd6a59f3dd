/*
 * On the start button, waits WaitBeforeGo, enables Ready, waits WaitBeforeStart plus 0.3 seconds,
 * then enables Go and announces through MailBox that the race begins.
 */
using UnityEngine;
using System.Collections;

public class GameStartControl : MonoBehaviour {
	public AnimatedLabel Ready;
	public AnimatedLabel Go;
	public float WaitBeforeGo;
	public float WaitBeforeStart;
	// Use this for initialization
	void Start () {
		MailBox.Instance.StartButtonPressed += BeginCountDown;
	}

	private void BeginCountDown() {
		StartCoroutine(BeginGame());
	}

	private IEnumerator BeginGame() {
		yield return new WaitForSeconds(WaitBeforeGo);
		Ready.EnableMe();
		yield return new WaitForSeconds(WaitBeforeStart + 0.3f);
		Go.EnableMe();
		MailBox.Instance.InvokeGameRaceBegins();
	}
}
