// Stand-in for the sprite manager's Sprite component: a sprite drawn by the object's renderer, shown or hidden with enabled.
using UnityEngine;

public class Sprite : Behaviour {
	// Hides or shows the sprite: the object's renderer follows.
	public new bool enabled {
		get { return base.enabled; }
		set {
			base.enabled = value;
			Renderer r = GetComponent<Renderer>();
			if (r != null) r.enabled = value;
		}
	}
}
