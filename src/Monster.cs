using UnityEngine;

public class Monster : MonoBehaviour {
	
	// Monster to create
	public GameObject enemy;
	
	void OnEnable(){
		// Subsribe to the event to take touches on the screen
        EasyTouch.On_TouchStart += On_TouchStart;
    }
	
	void OnDisable(){
		// Unsubscribe, so a disabled or destroyed monster takes no more touches
        EasyTouch.On_TouchStart -= On_TouchStart;
    }
	
	// Event On_TouchStart 
	void On_TouchStart(Gesture gesture){
		// If it is a finger on a valid object, destroy the object and create a monstert
		if( gesture.pickObject != null){
			// The touched object is removed first, so each touch swaps one object for one monster.
			Destroy(gesture.pickObject);
			CreateMonster();
		}
	}
	
	// Create a monster at a random spot along the top of the screen,
	// mapped to 3D world space
	void CreateMonster(){
		if( enemy != null){
			// X is random across the screen width, y is the top edge, and depth is twice the near
			// clip distance so the point lies inside the view.
			Vector3 monsterPos = new Vector3(Random.Range(0,Screen.width), Screen.height, Camera.main.nearClipPlane * 2);
			
			Instantiate( enemy, Camera.main.ScreenToWorldPoint(monsterPos), Quaternion.identity);
		}
	}
}
