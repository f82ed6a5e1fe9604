// Stands in for the Facebook Unity SDK's FB and FBResult: there is no Facebook here; a login signs in as the Facebook
// user id that the setting FACEBOOK_USER_ID names (none by default: the login is cancelled).
using System;
using UnityEngine;

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isUnityShown);

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text)
	{
		Text = text;
	}

	// The answer's text: a login answers that it was cancelled.
	public string Text { get; private set; }
}

public static class FB
{
	static bool isInitCalled;
	static string userId = string.Empty;

	// The SDK has nothing to start here: init completes at once.
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
	{
		isInitCalled = true;
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static bool IsLoggedIn
	{
		get { return userId.Length > 0; }
	}

	public static string UserId
	{
		get { return userId; }
	}

	public static string AccessToken
	{
		get { return string.Empty; }
	}

	// Signs in as FACEBOOK_USER_ID; with none set, the callback gets a cancelled login.
	public static void Login(string scope, FacebookDelegate callback)
	{
		if (!isInitCalled)
		{
			Debug.LogError("FB.Login() called before FB.Init()");
		}
		userId = Environment.GetEnvironmentVariable("FACEBOOK_USER_ID") ?? string.Empty;
		if (callback != null)
		{
			callback(new FBResult(IsLoggedIn ? "{\"is_logged_in\":true,\"user_id\":\"" + userId + "\"}" : "{\"is_logged_in\":false,\"cancelled\":true}"));
		}
	}

	public static void Logout()
	{
		userId = string.Empty;
	}
}
