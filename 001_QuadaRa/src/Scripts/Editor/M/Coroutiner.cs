/*
 * A scene-wide MonoBehaviour that any class can run coroutines on. It is found or created on first
 * access and kept across scene loads. It also offers a wait measured in real time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace M
{
	public class Coroutiner : MonoBehaviour
	{
		private static Coroutiner _instance;

		/// <summary>
		/// you can get this instance from any class to use coroutine.
		/// </summary>
		public static Coroutiner instance
		{
			get
			{
				if (!_instance)
				{
					_instance = FindObjectOfType(typeof(Coroutiner)) as Coroutiner;
					if (!_instance)
					{
						var go = new GameObject("Coroutiner");
						_instance = go.AddComponent(typeof(Coroutiner)) as Coroutiner;
					}
					DontDestroyOnLoad(_instance.gameObject);
				}

				return _instance;
			}
		}

		public static IEnumerator WaitForRealSeconds(float time)
		{
			// Real time ignores Time.timeScale, so the wait still ends while the game is paused.
			float end = Time.realtimeSinceStartup + time;
			while (Time.realtimeSinceStartup < end)
			{
				yield return null;
			}
		}
	}
}
