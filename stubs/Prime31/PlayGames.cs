// Plain stand-in for the Play Games plugin: sign-in always succeeds, the rest prints what it did
// and raises the plugin's events as the service would answer.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPGLeaderboardTimeScope { AllTime }

public static class GPGManager {
#pragma warning disable 67
	public static event Action<string> authenticationSucceededEvent, authenticationFailedEvent, profileImageLoadedAtPathEvent;
	public static event Action<string, string> submitScoreFailedEvent;
#pragma warning restore 67
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;

	internal static void SignedIn(string player) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(player); }
	internal static void ScoreSubmitted(string id, Dictionary<string, object> report) {
		if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(id, report);
	}
}

public static class PlayGameServices {
	static bool signedIn;

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews) {
		Debug.Log("PlayGames: init");
	}
	public static void authenticate() {
		Debug.Log("PlayGames: signed in");
		signedIn = true;
		GPGManager.SignedIn("player");
	}
	public static void signOut() { signedIn = false; }
	public static bool isSignedIn() { return signedIn; }
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification) {
		Debug.Log("PlayGames: achievement unlocked " + achievementId);
	}
	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope scope) {
		Debug.Log("PlayGames: leaderboard shown " + leaderboardId);
	}
	public static void showAchievements() { Debug.Log("PlayGames: achievements shown"); }
	public static void submitScore(string leaderboardId, long score) {
		Debug.Log("PlayGames: score " + score + " submitted to " + leaderboardId);
		// In this stub, the success event fires inside the call. The plugin raises it later, when
		// the service answers.
		GPGManager.ScoreSubmitted(leaderboardId, new Dictionary<string, object> { { "score", score } });
	}
}
