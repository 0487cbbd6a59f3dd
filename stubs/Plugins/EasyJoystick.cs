// Stand-in for EasyTouch's EasyJoystick: an on-screen stick driven by the engine's touches, reporting its axis through static events.
using UnityEngine;

// A touch that begins inside the stick's circle holds it: while held away from the centre the
// stick raises On_JoystickMove every frame with its axis (offset / radius, length at most 1), and
// On_JoystickMoveEnd when the touch ends. A hidden stick takes no touches; On_Manual drives it.
public class EasyJoystick : MonoBehaviour {
	public delegate void JoystickMoveHandler(MovingJoystick move);
	public static event JoystickMoveHandler On_JoystickMove;
	public static event JoystickMoveHandler On_JoystickMoveEnd;

	// Centre and radius on the screen, in pixels from the lower-left corner.
	public Vector2 joystickPosition = new Vector2(120f, 120f);
	public float zoneRadius = 100f;
	public bool visible = true;
	int finger = -1;
	bool manualMoving;

	void Update() {
		if (finger < 0) {
			if (!visible) return;
			foreach (Touch touch in Input.touches)
				if (touch.phase == TouchPhase.Began && (touch.position - joystickPosition).magnitude <= zoneRadius) {
					finger = touch.fingerId;
					Held(touch.position);
					return;
				}
			return;
		}
		foreach (Touch touch in Input.touches)
			if (touch.fingerId == finger && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && visible) {
				Held(touch.position);
				return;
			}
		finger = -1;
		Raise(On_JoystickMoveEnd = Subscribers.Live(On_JoystickMoveEnd), Vector2.zero);
	}

	void Held(Vector2 position) {
		Vector2 axis = (position - joystickPosition) / zoneRadius;
		if (axis.magnitude > 1f) axis = axis.normalized;
		if (axis != Vector2.zero) Raise(On_JoystickMove = Subscribers.Live(On_JoystickMove), axis);
	}

	// Drives the stick by hand (e.g. from the keyboard axes): a non-zero axis raises On_JoystickMove,
	// the return to zero On_JoystickMoveEnd.
	public void On_Manual(Vector2 movement) {
		if (movement != Vector2.zero) {
			manualMoving = true;
			Raise(On_JoystickMove = Subscribers.Live(On_JoystickMove), movement);
		} else if (manualMoving) {
			manualMoving = false;
			Raise(On_JoystickMoveEnd = Subscribers.Live(On_JoystickMoveEnd), Vector2.zero);
		}
	}

	static void Raise(JoystickMoveHandler handlers, Vector2 axis) {
		if (handlers != null) handlers(new MovingJoystick { joystickAxis = axis });
	}
}

// What a joystick event carries; each event gets its own.
public class MovingJoystick {
	public Vector2 joystickAxis;
}
