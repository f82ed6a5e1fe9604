// Part of the NGUI replacement: NGUITools, NGUIMath and RealTime helpers.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = 0;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
			if (w.depth + 1 > depth) depth = w.depth + 1;

		GameObject child = new GameObject(typeof(T).Name);
		child.layer = go.layer;
		Transform t = child.transform;
		t.parent = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;

		T widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
			t.GetChild(i).gameObject.SetActive(state);
	}

	/// <summary>
	/// Does nothing in this stub, so no sound plays; NGUI's PlaySound plays the clip at the given
	/// volume through an AudioSource and returns that source.
	/// </summary>
	public static void PlaySound(AudioClip clip, float volume) { }
}

public static class NGUIMath
{
	// Bounds of every widget under 'root', in root's local space (position and scale; rotation left out).
	public static Bounds CalculateRelativeWidgetBounds(Transform root)
	{
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>(false);
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);

		bool first = true;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			Vector2 offset = w.pivotOffset;
			float x0 = -offset.x * w.width, y0 = -offset.y * w.height;
			Vector3[] corners = { new Vector3(x0, y0, 0f), new Vector3(x0 + w.width, y0 + w.height, 0f) };
			foreach (Vector3 c in corners)
			{
				Vector3 p = c;
				for (Transform t = w.transform; t != null && t != root; t = t.parent)
					p = Vector3.Scale(p, t.localScale) + t.localPosition;
				if (first) { b = new Bounds(p, Vector3.zero); first = false; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }

	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
