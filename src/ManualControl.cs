using UnityEngine;

public class ManualControl : MonoBehaviour {
	// Joystick
	public EasyJoystick Joystick;
	
	// Update is called once per frame
	void Update () {
		// Manual control for desktop with joystick
		if( Application.platform == RuntimePlatform.WindowsPlayer && Joystick != null){
			// On the Windows player, the on-screen stick is hidden and driven by the input axes
			// instead.
			Joystick.visible = false;
		
			// Joystick x and y
			Joystick.On_Manual(new Vector2(Input.GetAxis("Horizontal"),Input.GetAxis("Vertical")));
		}
	}
}
