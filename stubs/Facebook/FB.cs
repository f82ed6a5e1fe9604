// Stands in for the Facebook Unity SDK's FB and FBResult: there is no Facebook here, so no one is ever logged in.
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
		get { return false; }
	}

	public static string UserId
	{
		get { return string.Empty; }
	}

	public static string AccessToken
	{
		get { return string.Empty; }
	}

	// No Facebook account can sign in here: the callback gets a cancelled login.
	public static void Login(string scope, FacebookDelegate callback)
	{
		if (!isInitCalled)
		{
			Debug.LogError("FB.Login() called before FB.Init()");
		}
		if (callback != null)
		{
			callback(new FBResult("{\"is_logged_in\":false,\"cancelled\":true}"));
		}
	}

	public static void Logout()
	{
	}
}
