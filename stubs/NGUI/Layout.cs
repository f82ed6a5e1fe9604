// Part of the NGUI replacement: layout and scrolling (UIGrid, UITable, UIScrollView, UICenterOnChild, UIDragScrollView, UIAnchor) and UISpriteAnimation.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	// As NGUI's: the first layout (BattleLastCheckUI sends it again to lay out the decks anew).
	void Start() { Reposition(); }

	// Places the children cell by cell, in their transform order.
	public void Reposition()
	{
		Transform t = transform;
		int x = 0, y = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (hideInactive && !child.gameObject.activeSelf) continue;

			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UITable : MonoBehaviour
{
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	// Places the active children in rows of 'columns' (0: one row), each cell as large as its widgets.
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
		}

		float x = 0f, y = 0f, rowHeight = 0f;
		int col = 0;
		foreach (Transform child in children)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(child);
			Vector3 size = b.size;
			child.localPosition = new Vector3(x + padding.x - b.min.x, y - padding.y - b.max.y, child.localPosition.z);
			x += size.x + padding.x * 2f;
			if (size.y + padding.y * 2f > rowHeight) rowHeight = size.y + padding.y * 2f;

			if (columns > 0 && ++col >= columns)
			{
				col = 0;
				x = 0f;
				y -= rowHeight;
				rowHeight = 0f;
			}
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragFinished;

	// Nothing scrolls here: there is no drawing.
	public void ResetPosition() { }

	public void SetDragAmount(float x, float y, bool updateScrollbars) { }
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback();

	public OnCenterCallback onFinished;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	// Keeps the current child centred (the first active one if none yet).
	public void Recenter()
	{
		if (mCenteredObject == null || !mCenteredObject.activeSelf || mCenteredObject.transform.parent != transform)
			RecenterAt(0);
		else CenterOn(mCenteredObject);
	}

	// This game's addition: centres the index-th active child.
	public void RecenterAt(int index)
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			if (n++ == index)
			{
				CenterOn(child.gameObject);
				return;
			}
		}
	}

	public void RecenterAt(int index, float strength) { RecenterAt(index); }

	void CenterOn(GameObject go)
	{
		mCenteredObject = go;
		if (onFinished != null) onFinished();
	}
}

public class UIDragScrollView : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
}

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";

	// This game's addition: the sprite it animates.
	public UISprite Sprite { get { return GetComponent<UISprite>(); } }

	// Back to the first frame: there are no frames to show here.
	public void Reset() { }
}
