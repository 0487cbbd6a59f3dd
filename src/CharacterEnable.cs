using UnityEngine;

public class CharacterEnable : MonoBehaviour
{
	public bool IsPlayer;

	// Awake happens before Start and right after prefab instantiation
	void Awake()
	{
		MailBox.Instance.GameRaceBegins += StartGame;
	}

	//Called just before game starts
	void StartGame()
	{

		// Swaps this one-shot setup for the control script that matches IsPlayer; the spawner sets
		// IsPlayer before the race begins.
		if (IsPlayer)
			gameObject.AddComponent<PlayerControls>();
		else
			gameObject.AddComponent<AiControls>();


		// Removes only this component, so StartGame adds controls at most once for this object.
		Destroy(this);
	}

	void OnDestroy()
	{
		MailBox.Instance.GameRaceBegins -= StartGame;
	}
}
