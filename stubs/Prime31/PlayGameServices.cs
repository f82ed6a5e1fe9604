// Stands in for Prime31's Google Play Game Services plugin (PlayGameServices, GPGManager, GPGPlayerInfo, GPGLeaderboardTimeScope): there is no Google Play here, so no one is ever signed in.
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

	internal static void AuthenticationFailedNextFrame(string error)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GPGManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<GPGManager>();
		}
		instance.pendingFailure = error;
	}

	void Update()
	{
		if (pendingFailure == null)
		{
			return;
		}
		string error = pendingFailure;
		pendingFailure = null;
		if (authenticationFailedEvent != null)
		{
			authenticationFailedEvent(error);
		}
	}
}

public static class PlayGameServices
{
	public static bool isSignedIn()
	{
		return false;
	}

	// Sign-in can't succeed here: authenticationFailedEvent fires on the next frame.
	public static void authenticate()
	{
		GPGManager.AuthenticationFailedNextFrame("Google Play Game Services are not available");
	}

	public static void signOut()
	{
	}

	// Nobody is signed in, so there is no local player.
	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return null;
	}

	// The Google Play screens and records need a signed-in player; with none, nothing is shown or kept.
	public static void showQuestList()
	{
		Debug.Log("PlayGameServices: not signed in, no quest list");
	}

	public static void showAchievements()
	{
		Debug.Log("PlayGameServices: not signed in, no achievements");
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		Debug.Log("PlayGameServices: not signed in, no leaderboard " + leaderboardId);
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
	}
}
