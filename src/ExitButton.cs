/*
 * While this component is enabled, releasing any EasyButton, whatever its name, loads the
 * StartMenu scene.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour {

	void OnEnable(){
		// Subscribe to event
		EasyButton.On_ButtonUp += On_ButtonUp;
	}
	
	void OnDisable(){
		// Unsubscribe
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
	
	void OnDestroy(){
		// Unsubscribe
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}

	void On_ButtonUp(string buttonName){
		Application.LoadLevel("StartMenu");
	}
}
