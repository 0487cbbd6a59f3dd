using UnityEngine;
// quick script for each sword, highly modular
public class RobotSword : MonoBehaviour {
	public AudioClip SwordCollideSound;
	private Collider sword;
	// Use this for initialization
	void Start () {
		sword = gameObject.collider;
	}
	
	/// <summary>
	/// Every trigger contact plays the sound and is reported; listeners compare the collider to the
	/// player themselves.
	/// </summary>
	void OnTriggerEnter(Collider other){
		AudioGameMaster.PlaySoundEffect(SwordCollideSound);
		MailBox.Instance.InvokePlayerSmashed(sword, other);
	}
}
