/*
 * Static editor helpers for the Unity scene hierarchy: activating, deactivating and destroying
 * subtrees, toggling box colliders and cameras, converting screen coordinates into a transform's
 * local space, detecting GUI double-clicks, and finding loaded types by name. Each double-click
 * check keeps its own static history, so every caller of one method shares that history.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace M
{
	public static class MUtils
	{
		#region P31 from P31Misc
		public static string GetProjectName()
		{
			// Application.dataPath ends in the Assets folder, so the second-to-last segment is the
			// project folder, e.g. "/Work/MyGame/Assets" gives "MyGame".
			string[] s = Application.dataPath.Split('/');
			string projectName = s[s.Length - 2];
			return projectName;
		}
		#endregion

		#region Double Click
		/// <summary>
		/// Bit values 1, 2 and 4 can be combined with |, e.g. CLASS | IGNORE_UNITY is 3.
		/// </summary>
		[System.Flags]
		public enum TypeFlag
		{
			NONE = 0,
			CLASS = 1,
			IGNORE_UNITY = 1 << 1,
			IGNORE_SYSTEM = 1 << 2,
		}
		static DateTime _prevMouseDownTime = DateTime.Now;
		static Vector2 _prevMouseDownPosition = Vector2.zero;
		static DateTime _prevMouseDownTimeWithRect = DateTime.Now;
		static Vector2 _prevMouseDownPositionWithRect = Vector2.zero;
		/// <summary>
		/// Call once per mouse-down event. The click counts as double when the previous one was
		/// under limitTime seconds earlier and under threshold pixels away, e.g. clicks 0.2 s and 3
		/// px apart return true with the defaults. The current click is always stored, so a third
		/// quick click also returns true.
		/// </summary>
		public static bool CheckGUIDoubleClick(Vector2 mousePosition, float threshold = 10f, float limitTime = 0.3f)
		{
			var click = false;

			var now = DateTime.Now;
			if ((now - _prevMouseDownTime).TotalSeconds < limitTime && Vector2.Distance(_prevMouseDownPosition, mousePosition) < threshold)
			{
				click = true;
			}
			_prevMouseDownTime = now;
			_prevMouseDownPosition = mousePosition;

			return click;
		}
		/// <summary>
		/// Clicks outside clickableRect return false and leave the stored click untouched. This
		/// history is separate from CheckGUIDoubleClick.
		/// </summary>
		public static bool CheckGUIDoubleClickWithRect(Rect clickableRect, Vector2 mousePosition, float threshold = 10f, float limitTime = 0.3f)
		{
			var click = false;

			if (clickableRect.Contains(mousePosition) == true)
			{
				var now = DateTime.Now;
				if ((now - _prevMouseDownTimeWithRect).TotalSeconds < limitTime && Vector2.Distance(_prevMouseDownPositionWithRect, mousePosition) < threshold)
				{
					click = true;
				}
				_prevMouseDownTimeWithRect = now;
				_prevMouseDownPositionWithRect = mousePosition;
			}

			return click;
		}
		#endregion
		#region from Unity
		/// <summary>
		/// Scale value must not be zero.
		/// </summary>
		public static Vector3 notZeroVector(Vector3 vector, float delta = 0.01f)
		{
			// Negative components are raised too, e.g. (-2, 0, 5) becomes (0.01, 0.01, 5).
			if (vector.x < delta) vector.x = delta;
			if (vector.y < delta) vector.y = delta;
			if (vector.z < delta) vector.z = delta;

			return vector;
		}


		public static void setColliderEnable(GameObject target, bool isEnable)
		{
			if (target == null)
				return;

			// Includes target's own collider. Without the includeInactive argument, colliders on
			// inactive objects are skipped.
			BoxCollider[] colliders = target.GetComponentsInChildren<BoxCollider>();

			foreach (BoxCollider collider in colliders)
			{
				collider.enabled = isEnable;
			}
		}

		/// <summary>
		/// Search a child.
		/// </summary>
		public static Transform Search(Transform target, string name)
		{
			// Depth-first in child order, checking the node itself first. The first match wins,
			// and null means no match.
			if (target.name == name)
				return target;

			for (int ii = 0; ii < target.childCount; ++ii)
			{
				Transform result = Search(target.GetChild(ii), name);
				if (result != null) return result;
			}

			return null;
		}

		/// <summary>
		/// Activate a t transform
		/// </summary>
		public static void Activate(Transform t)
		{
			t.gameObject.SetActive(true);
			ActivateAllChildren(t);
		}

		/// <summary>
		/// Activate all children of t recursively.
		/// </summary>
		public static void ActivateAllChildren(Transform t)
		{
			int count = t.childCount;
			for (int ii = 0, imax = count; ii < imax; ++ii)
			{
				Transform child = t.GetChild(ii);
				child.gameObject.SetActive(true);
				ActivateAllChildren(child);
			}
		}

		/// <summary>
		/// Activate all children of t recursively, one per frame, do only main thread.
		/// </summary>
		public static IEnumerator ActivateWithCoroutine(MonoBehaviour mb)
		{
			mb.gameObject.SetActive(true);
			yield return mb.StartCoroutine(ActivateAllChildrenWithCoroutine(mb, mb.transform));
		}

		/// <summary>
		/// Activate all children of t recursively, one per frame, do only main thread.
		/// </summary>
		public static IEnumerator ActivateAllChildrenWithCoroutine(MonoBehaviour mb, Transform t)
		{
			// Each child is activated, then one frame passes, then that child's whole subtree is
			// processed before its next sibling. A child that has been destroyed ends this level's
			// loop.
			int count = t.childCount;
			for (int ii = 0, imax = count; ii < imax; ++ii)
			{
				Transform child = t.GetChild(ii);
				if (child)
				{
					child.gameObject.SetActive(true);
				}
				else
				{
					yield break;
				}
				yield return 0;
				// Yielding the started coroutine waits until the nested subtree finishes.
				yield return mb.StartCoroutine(ActivateAllChildrenWithCoroutine(mb, child));
			}
		}

		/// <summary>
		/// Deactivate a t transform
		/// </summary>
		public static void DeActivate(Transform t)
		{
			t.gameObject.SetActive(false);
			// Children are set inactive individually, so a later Activate must turn each one back
			// on, not only the root.
			DeActivateAllChildren(t);
		}

		/// <summary>
		/// Deactivate all children of t recursively.
		/// </summary>
		public static void DeActivateAllChildren(Transform t)
		{
			int count = t.childCount;
			for (int ii = 0, imax = count; ii < imax; ++ii)
			{
				Transform child = t.GetChild(ii);
				child.gameObject.SetActive(false);
				DeActivateAllChildren(child);
			}
		}

		/// <summary>
		/// Destroy children of parent.
		/// </summary>
		public static void DestroyAllChidren(GameObject parent)
		{
			DestroyAllChidren(parent.transform);
		}

		/// <summary>
		/// Destroy children of parent.
		/// </summary>
		public static void DestroyAllChidren(Transform parent)
		{
			// DestroyImmediate removes the child at once, so childCount shrinks and index 0 is
			// always the next child. A deferred Destroy would leave childCount unchanged and never
			// end this loop.
			while (parent.childCount != 0)
			{
				Transform child = parent.GetChild(0);
				UnityEngine.Object.DestroyImmediate(child.gameObject);
			}
		}

		public static void DestroyAll(List<GameObject> list)
		{
			// The list keeps its entries, which now refer to destroyed objects.
			foreach (GameObject obj in list)
			{
				UnityEngine.Object.DestroyImmediate(obj);
			}
		}

		/// <summary>
		/// Fill the list with fillObject.
		/// </summary>
		public static void ListFill(IList list, int capacity, object fillObject)
		{
			// Only appends, never trims. E.g. Count 2 and capacity 5 adds the same fillObject
			// reference 3 times.
			int count = list.Count;
			if (count < capacity)
				for (; count < capacity; ++count)
				{
					list.Add(fillObject);
				}
		}

		/// <summary>
		/// Re enable box collider. As a result, you can activate autonomically C_UIMouseEvent.OnMouseEnter(). :P
		/// </summary>
		public static void ReEnableBoxCollider(GameObject go)
		{
			if (go == null)
				return;

			BoxCollider[] boxes = go.GetComponentsInChildren<BoxCollider>();

			foreach (BoxCollider box in boxes)
			{
				// Disabled colliders are left as they are. Enabled ones go through a disable and
				// enable cycle.
				if (box.enabled)
				{
					box.enabled = false;
					box.enabled = true;
				}
			}
		}

		public static void AllCameraEnable(bool isEnable)
		{
			// FindObjectsOfType returns only active objects, so cameras on inactive objects are
			// not changed.
			var cameras = UnityEngine.Object.FindObjectsOfType(typeof(Camera)) as Camera[];
			foreach (var cam in cameras)
			{
				cam.enabled = isEnable;
			}
		}

		public static Vector3 ToLocalDeltaFromScreenDelta(Camera camera, Vector2 screenDelta, Transform trans)
		{
			// Measures the local-space offset of one screen pixel in x and y, then scales it by
			// screenDelta. The z factor is 0, so the result's z is 0. E.g. one pixel equal to
			// (0.02, 0.02) local and a delta of (10, -5) gives (0.2, -0.1, 0).
			var screenPos0 = camera.ScreenToWorldPoint(Vector2.zero);
			var localPos0 = trans.InverseTransformPoint(screenPos0);

			var screenPos1 = camera.ScreenToWorldPoint(Vector2.one);
			var localPos1 = trans.InverseTransformPoint(screenPos1);

			var diff = localPos1 - localPos0;
			diff.Scale(new Vector3(screenDelta.x, screenDelta.y, 0));
			return diff;
		}

		/// <summary>
		/// X Y => x y. (Z = 0 always)
		/// </summary>
		public static Vector3 ToLocalPosFromScreenPos(Camera camera, Vector2 screenPos, Transform trans)
		{
			// The Vector2 widens to z = 0, so the world point lies at depth 0 from the camera.
			return trans.InverseTransformPoint(camera.ScreenToWorldPoint(screenPos));
		}
		#endregion

		public static Dictionary<string, List<Type>> GetTypesByName(string className, out int count, bool ignoreCase, bool contains, bool ignoreUnity = true, bool ignoreSystem = true, bool onlyClass = true)
		{
			// Empty or null className returns null with count 0. Otherwise, visible (public) types
			// whose simple Name equals or contains className are grouped by assembly name. count
			// is the total across all groups.
			count = 0;
			if (string.IsNullOrEmpty(className))
				return null;
			var dictionary = new Dictionary<string, List<Type>>();
			if (ignoreCase)
				className = className.ToLower();
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				// GetTypes is not guarded, so a type-load exception from any assembly ends the
				// whole search.
				var types = assembly.GetTypes();
				string name;
				var settings = assembly.GetName().Name;
				if (ignoreUnity && (settings == "UnityEngine" || settings == "UnityEditor" || settings == "UnityScript" || settings.StartsWith("UnityEngine.") || settings.StartsWith("UnityEditor.") || settings.StartsWith("UnityScript.") || settings.StartsWith("Boo.") || settings == "Unity.IvyParser" || settings == "Unity.DataContract" || settings == "Unity.PackageManager" || settings == "Unity.Locator"))
					continue;
				if (ignoreSystem && (settings == "ICSharpCode.NRefactory" || settings.StartsWith("Mono.") || settings.StartsWith("System.") || settings == "System" || settings == "mscorlib"))
					continue;
				// This assembly is skipped whatever the flags say.
				if (settings == "nunit.framework") continue; 
				for (int i = 0; i < types.Length; i++)
				{
					var target = types[i];
					if (!target.IsVisible)
						continue;
					if (onlyClass && !target.IsClass)
						continue;
					// Name excludes the namespace, so "M.MUtils" never matches, but "MUtils" does.
					name = target.Name;

					if (ignoreCase) name = name.ToLower();
					if (contains)
					{
						if (name.Contains(className))
						{
							count++;

							if (dictionary.ContainsKey(settings))
								dictionary[settings].Add(target);
							else
							{
								var list = new List<Type>();
								list.Add(target);
								dictionary[settings] = list;
							}
						}
					}
					else
					{
						if (name == className)
						{
							count++;

							if (dictionary.ContainsKey(settings))
								dictionary[settings].Add(target);
							else
							{
								var list = new List<Type>();
								list.Add(target);
								dictionary[settings] = list;
							}
						}
					}
				}
			}
			return dictionary;
		}
	}
}
