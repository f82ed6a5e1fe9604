/*
 * Static pass-through to PlayerPrefs whose setters call PlayerPrefs.Save after each write, so
 * values are written to disk at once. The reads add no behavior of their own.
 */
using UnityEngine;

/// <summary>
/// PlayerPrefs 를 감싸는 클래스.
/// </summary>
public class S2PlayerPrefs
{
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static int GetInt(string key, int defaultValue)
	{
		// A missing key returns defaultValue.
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}
}
