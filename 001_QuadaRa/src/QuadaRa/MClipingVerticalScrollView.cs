/*
 * Draws a vertical GUILayout scroll view that lays out only the items in view. Empty labels above
 * and below stand in for the other items, so the scrollbar covers the whole list. The first calls
 * draw an empty box only to measure its height. Drags inside the box scroll it, and once they move
 * more than 10 pixels they set isDrag.
 */
using UnityEngine;
using System.Collections.Generic;

public class MClipingVerticalScrollView 
{
	public float scrollPosition;
	
	public float itemHeight;
	private float _scrollViewHeight;
	private Vector2 _logScrollViewPosition = Vector2.zero;
	private Color _color;
	
	private Rect _viewRect;
	private bool _isDrag;
	
	/// <summary>
	/// Stays true for one more call after the height is first measured, so items are drawn only
	/// from the call after that.
	/// </summary>
	private bool _isEmptyLayout = true;
	
	private List<IMClipingScrollViewItem> _itemList = new List<IMClipingScrollViewItem>();
		
	private Vector2 _deltaDrag = Vector2.zero;
	
	public MClipingVerticalScrollView(float itemHeight, Color color)
	{
		this.itemHeight = itemHeight;
		_color = color;
	}
	public List<IMClipingScrollViewItem> itemList
	{
		get { return _itemList; }
		set { _itemList = value; }
	}

	public bool isDrag
	{
		get { return _isDrag; }
	}
	
	public void OnGUI()
	{
		if (_scrollViewHeight == 0 || _isEmptyLayout == true)
		{
			if (_scrollViewHeight != 0)
			{
				_isEmptyLayout = false;
			}
			GUI.backgroundColor = _color;
			_logScrollViewPosition = GUILayout.BeginScrollView (_logScrollViewPosition, "Box");
				
			GUILayout.EndScrollView ();
			_scrollViewHeight = GUILayoutUtility.GetLastRect().height;
		}
		else
		{
			GUI.backgroundColor = _color;
			
			_logScrollViewPosition = GUILayout.BeginScrollView (_logScrollViewPosition, "Box");
			// Index of the first visible item: scroll y 45 with itemHeight 20 gives 2, and a
			// 40-pixel spacer stands in for items 0 and 1.
			int itemStart = Mathf.FloorToInt(_logScrollViewPosition.y / itemHeight) ;
			
			if (itemStart > 0)
			{
				GUILayout.Label(string.Empty, GUILayout.Height(itemHeight * itemStart));
			}
			
			// Enough rows to fill the viewport plus one for a partly shown row: height 100 and
			// itemHeight 20 give 6, and with 20 items from index 2 the 12 after them become one
			// 240-pixel spacer.
			int loopCount = Mathf.CeilToInt(_scrollViewHeight / itemHeight) + 1;
			int emptyCount = 0;
			
			if (loopCount > _itemList.Count - itemStart)
			{
				loopCount = _itemList.Count - itemStart;
			}
            else
            {
				emptyCount = _itemList.Count - itemStart - loopCount;
			}
			
			try
			{
				for (int i=itemStart;i<itemStart+loopCount;i++)
				{
					_itemList[i].OnGUI();
				}
			}
			catch (System.Exception e)
			{
				e.ToString();
			}
			
			if (emptyCount > 0)
			{
				GUILayout.Label(string.Empty, GUILayout.Height(itemHeight * emptyCount));
			}
			
			GUILayout.EndScrollView ();
			_viewRect = GUILayoutUtility.GetLastRect();
			Debug.Log("[QuadaRa] _viewRect : " + _viewRect);
			
			checkDrag();
		}
	}
	
	private void checkDrag()
	{
		// A mouse-up anywhere ends a drag, while the checks below run only when the pointer is
		// inside the last drawn box.
		if (Event.current.type == EventType.mouseUp)
		{
			_isDrag = false;
		}
		
		// scrollbar 뜨는 오류 수정 area 마우스에 따라서만 drag true false 바꾸기
		if (_viewRect.Contains(Event.current.mousePosition))
		{
			if (Event.current.type == EventType.mouseDown)
			{
				_deltaDrag = Vector2.zero;
			}
			else if (Event.current.type == EventType.mouseDrag)
			{
				_logScrollViewPosition.x -= Event.current.delta.x;
				_logScrollViewPosition.y -= Event.current.delta.y;
				
				if (_logScrollViewPosition.x < 0)
					_logScrollViewPosition.x = 0;

				if (_logScrollViewPosition.y < 0)
					_logScrollViewPosition.y = 0;

				_deltaDrag += Event.current.delta;
				
				if (_deltaDrag.magnitude > 10)
				{
					_isDrag = true;
				}
			}	
		}
	}
}
