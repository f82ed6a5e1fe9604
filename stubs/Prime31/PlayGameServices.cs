// Stands in for Prime31's Google Play Game Services plugin (PlayGameServices, GPGManager, GPGPlayerInfo, GPGLeaderboardTimeScope): there is no Google Play here; a sign-in signs in as the player id that the setting GOOGLE_PLAYER_ID names (none by default: it fails).
using System;
using UnityEngine;

public enum GPGLeaderboardTimeScope
{
	AllTime,
}

public class GPGPlayerInfo
{
	public string playerId;
	public string avatarUrl;
}

// The plugin's answers come back through this object, a frame after the call, as the native side's messages do.
public class GPGManager : MonoBehaviour
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	static GPGManager instance;
	string pendingFailure;
	string pendingSuccess;

	// A sign-in's answer: the player id it succeeded with, or the error it failed with.
	internal static void AuthenticationAnswerNextFrame(string playerId, string error)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GPGManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GPGManager>();
		}
		instance.pendingSuccess = playerId;
		instance.pendingFailure = error;
	}

	void Update()
	{
		string playerId = pendingSuccess;
		string error = pendingFailure;
		pendingSuccess = null;
		pendingFailure = null;
		if (playerId != null && authenticationSucceededEvent != null)
		{
			authenticationSucceededEvent(playerId);
		}
		if (error != null && authenticationFailedEvent != null)
		{
			authenticationFailedEvent(error);
		}
	}
}

public static class PlayGameServices
{
	static GPGPlayerInfo player;

	public static bool isSignedIn()
	{
		return player != null;
	}

	// Signs in as GOOGLE_PLAYER_ID: authenticationSucceededEvent fires on the next frame; with none set,
	// authenticationFailedEvent does.
	public static void authenticate()
	{
		string playerId = Environment.GetEnvironmentVariable("GOOGLE_PLAYER_ID");
		if (string.IsNullOrEmpty(playerId))
		{
			GPGManager.AuthenticationAnswerNextFrame(null, "Google Play Game Services are not available");
			return;
		}
		player = new GPGPlayerInfo { playerId = playerId };
		GPGManager.AuthenticationAnswerNextFrame(playerId, null);
	}

	public static void signOut()
	{
		player = null;
	}

	// The signed-in player, or null.
	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return player;
	}

	// There are no Google Play screens or records here: nothing is shown or kept.
	public static void showQuestList()
	{
		Debug.Log("PlayGameServices: no Google Play here, no quest list");
	}

	public static void showAchievements()
	{
		Debug.Log("PlayGameServices: no Google Play here, no achievements");
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		Debug.Log("PlayGameServices: no Google Play here, no leaderboard " + leaderboardId);
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
	}
}
