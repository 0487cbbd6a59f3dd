// Stand-in for EasyTouch (the touch gesture library): reports each touch that begins as a Gesture with the object under it.
using System;
using UnityEngine;

// Needs one EasyTouch in the scene, as the asset does; each touch that begins raises On_TouchStart.
public class EasyTouch : MonoBehaviour {
	public delegate void TouchStartHandler(Gesture gesture);
	public static event TouchStartHandler On_TouchStart;

	void Update() {
		foreach (Touch touch in Input.touches) {
			if (touch.phase != TouchPhase.Began) continue;
			Gesture gesture = new Gesture { pickObject = Pick(touch.position) };
			On_TouchStart = Subscribers.Live(On_TouchStart);
			if (On_TouchStart != null) On_TouchStart(gesture);
		}
	}

	// The object whose collider a ray from the main camera through the point hits first.
	static GameObject Pick(Vector2 position) {
		Camera camera = Camera.main;
		RaycastHit hit;
		if (camera == null || !Physics.Raycast(camera.ScreenPointToRay(position), out hit)) return null;
		return hit.collider.gameObject;
	}
}

// A touch as EasyTouch reports it.
public class Gesture {
	public GameObject pickObject;
}

// The EasyTouch events are static: a script destroyed without unsubscribing is dropped before
// the next event instead of being called.
internal static class Subscribers {
	internal static T Live<T>(T handlers) where T : Delegate {
		if (handlers == null) return null;
		Delegate live = null;
		foreach (Delegate d in handlers.GetInvocationList()) {
			UnityEngine.Object target = d.Target as UnityEngine.Object;
			if (!ReferenceEquals(target, null) && target == null) continue;
			live = Delegate.Combine(live, d);
		}
		return (T)live;
	}
}
