// Stand-in for the Game Center plugin's GameCenterBinding (Apple sign-in, leaderboards, achievements): never signed in; every call only logs a line.
using UnityEngine;

public enum GameCenterLeaderboardTimeScope {
	Today,
	Week,
	AllTime
}

public static class GameCenterBinding {
	public static bool isPlayerAuthenticated() {
		return false;
	}

	public static void authenticateLocalPlayer() {
		Debug.Log("[GameCenter] authenticateLocalPlayer: no Game Center here, the player stays signed out");
	}

	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope) {
		Debug.Log("[GameCenter] showLeaderboardWithTimeScope " + timeScope);
	}

	public static void reportAchievement(string identifier, float percentComplete) {
		Debug.Log("[GameCenter] reportAchievement " + identifier + " " + percentComplete + "%");
	}

	public static void showAchievements() {
		Debug.Log("[GameCenter] showAchievements");
	}
}
