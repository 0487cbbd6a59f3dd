// Stand-in for EasyTouch's EasyButton: an on-screen button driven by the engine's touches, reporting presses by name through static events.
using UnityEngine;

// A touch that begins inside the button's screen rectangle presses it (On_ButtonDown with the
// button's name) while the button is activated; the end of that touch raises On_ButtonUp.
public class EasyButton : MonoBehaviour {
	public delegate void ButtonHandler(string buttonName);
	public static event ButtonHandler On_ButtonDown;
	public static event ButtonHandler On_ButtonUp;

	// The button's area on the screen in pixels from the lower-left corner (default: lower right).
	public Rect buttonRect = new Rect(Screen.width - 170f, 20f, 150f, 150f);
	public bool isActivated = true;
	int finger = -1;

	void Update() {
		Touch[] touches = Input.touches;
		if (finger >= 0) {
			foreach (Touch touch in touches)
				if (touch.fingerId == finger && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) return;
			finger = -1;
			On_ButtonUp = Subscribers.Live(On_ButtonUp);
			if (On_ButtonUp != null) On_ButtonUp(name);
			return;
		}
		if (!isActivated) return;
		foreach (Touch touch in touches)
			if (touch.phase == TouchPhase.Began && buttonRect.Contains(touch.position)) {
				finger = touch.fingerId;
				On_ButtonDown = Subscribers.Live(On_ButtonDown);
				if (On_ButtonDown != null) On_ButtonDown(name);
				return;
			}
	}
}
