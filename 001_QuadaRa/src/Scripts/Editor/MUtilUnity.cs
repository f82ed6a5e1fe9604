using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using M;

/// <summary>
/// Util class for UnityEngine
/// </summary>
public static class MUtilUnity
{
	/// <summary>
	/// Scale value must not be zero.
	/// </summary>
	public static Vector3 notZeroVector(Vector3 vector , float delta = 0.01f)
	{
		// Negative components are raised too. (-2, 0, 5) gives (0.01, 0.01, 5).
		if (vector.x < delta) vector.x = delta;
		if (vector.y < delta) vector.y = delta;
		if (vector.z < delta) vector.z = delta;

		return vector;
	}


	public static void setColliderEnable( GameObject target, bool isEnable )
	{
		if (target == null)
			return;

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
		// Depth-first. The target itself is tested first, and the first match wins.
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
	public static IEnumerator ActivateAllChildrenWithCoroutine(MonoBehaviour mb , Transform t)
	{
		// The child count is read once. Each child waits one frame before its own children are
		// walked. A destroyed child ends this level's walk, and later siblings are skipped.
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
			yield return mb.StartCoroutine(ActivateAllChildrenWithCoroutine(mb, child));
		}
	}

	/// <summary>
	/// Deactivate a t transform
	/// </summary>
	public static void DeActivate(Transform t)
	{
		t.gameObject.SetActive(false);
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
		// DestroyImmediate detaches each child at once, so index 0 always holds the next one.
		while (parent.childCount != 0)
		{
			Transform child = parent.GetChild(0);
			UnityEngine.Object.DestroyImmediate(child.gameObject);
		}
	}

	public static void DestroyAll(List<GameObject> list)
	{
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
			// Only enabled colliders are toggled. Disabled ones stay disabled.
			if (box.enabled)
			{
				box.enabled = false;
				box.enabled = true;
			}
		}
	}

	public static void AllCameraEnable(bool isEnable)
	{
		// FindObjectsOfType skips inactive objects, so their cameras are left as they are.
		var cameras = UnityEngine.Object.FindObjectsOfType(typeof(Camera)) as Camera[];
		foreach (var cam in cameras)
		{
			cam.enabled = isEnable;
		}
	}

	public static Vector3 ToLocalDeltaFromScreenDelta(Camera camera, Vector2 screenDelta, Transform trans)
	{
		// One pixel step, (0,0) to (1,1), gives the local size of a pixel, which is then scaled by
		// screenDelta. Z is always 0.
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
		return trans.InverseTransformPoint(camera.ScreenToWorldPoint(screenPos));
	}
	public static bool IsNullOrDestroyed(this System.Object value)
	{
		// ReferenceEquals catches a true null before Equals is called. A destroyed
		// UnityEngine.Object still equals null through its overridden Equals.
		return ReferenceEquals(value, null) || value.Equals(null);
	}
}
