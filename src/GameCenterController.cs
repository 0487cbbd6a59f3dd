using UnityEngine;

/// <summary>
/// The game's bridge to Game Center achievements. Its one instance lives through every scene and
/// asks the player to sign in when it is made.
/// </summary>
public class GameCenterController : MonoBehaviour
{
	private static GameCenterController _instance;

	/// <summary>
	/// PlatformSpecificCreator calls this in every scene; only the first call makes the instance.
	/// </summary>
	public static void GenerateInstance()
	{
		if (_instance != null)
		{
			return;
		}
		GameObject container = new GameObject("--GAME CENTER--");
		DontDestroyOnLoad(container);
		_instance = container.AddComponent<GameCenterController>();
	}

	void Awake()
	{
		GameCenterBinding.authenticateLocalPlayer();
	}

	/// <summary>
	/// Reports the achievement as complete when the player is signed in; otherwise it goes
	/// unreported and only the caller's own record of it remains.
	/// </summary>
	public static void UnlockAchievement(string achievementId)
	{
		if (GameCenterBinding.isPlayerAuthenticated())
		{
			GameCenterBinding.reportAchievement(achievementId, 100f);
		}
		else
		{
			Debug.Log("Achievement " + achievementId + " not reported: not signed in to Game Center");
		}
	}
}
