// Stand-in for the Google Play Game Services plugin's PlayGameServices (leaderboards, achievements): never signed in; the calls only log.
using UnityEngine;

public static class PlayGameServices {
	public static void showAchievements() {
		Debug.Log("[PlayGameServices] showAchievements");
	}

	public static void showLeaderboards() {
		Debug.Log("[PlayGameServices] showLeaderboards");
	}
}
