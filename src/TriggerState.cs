using UnityEngine;
// quick script to keep track of who hit what this is here, to experiment with "shortcut" for boot cuts or duplicate stuff i can do with it
public class TriggerState : MonoBehaviour {
	public bool isTriggered;
	public GameObject RandomGameObject;
	public Renderer _otherRenderer;
	public Vector3 origPos;
	// Use this for initialization
	void Start () {
		if(RandomGameObject != null){
			_otherRenderer = RandomGameObject.gameObject.renderer;			
		}
		// Only objects tagged hideme record their start local position, which HideOriginal later
		// applies to RandomGameObject.
		if(gameObject.tag == "hideme"){
			origPos = gameObject.transform.localPosition;
		}
	}
	void OnDrawGizmos(){
		Gizmos.color = Color.green;
		// Assumes the collider is a BoxCollider; any other collider type gives a null here.
		BoxCollider currentLevelCube = collider as BoxCollider;
		Gizmos.DrawWireCube(transform.position + currentLevelCube.center, currentLevelCube.size);
	}
	public void HideOriginal(){
		RandomGameObject.transform.localPosition = origPos;
	}
	
}
