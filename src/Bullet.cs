using UnityEngine;

public class Bullet : MonoBehaviour {
	
	float startTime;
	
	// Use this for initialization
	void Start () {
		startTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		// Real time ignores timeScale, so the bullet always lives 2 seconds, moving 0.8 units per
		// second along local z.
		if (Time.realtimeSinceStartup - startTime < 2.0f) {
			transform.Translate(new Vector3(0, 0, 1) * 0.8f * Time.deltaTime);
		} else {
			Destroy(gameObject);
		}
	}
}
