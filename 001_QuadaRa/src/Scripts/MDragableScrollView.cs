/*
 * Base class for vertical lists that can be scrolled by dragging inside them as well as by the
 * scrollbar. While no height is known, OnGUI draws an empty scroll view only to measure the space
 * it gets. Later calls let the subclass clamp the offset and draw its content, and then apply any
 * mouse drag to the offset. ResetScrollViewHeight forces the measuring pass again.
 */
using UnityEngine;

using System;

[Serializable]
public abstract class MDragableScrollView
{
    [SerializeField] protected Vector2 _logScrollViewPosition = Vector2.zero;
    public float scrollPosition = 0f;

    [SerializeField] protected float _scrollViewHeight = 0;
    public float itemHeight = 0f;

    [SerializeField] protected GUIStyle _style;
    [SerializeField] protected Color _color;

    protected Rect _scrollViewRect;

    [SerializeField] protected Vector2 _deltaDrag = Vector2.zero;

    public MDragableScrollView(float itemHeight, GUIStyle style, Color color)
    {
        this.itemHeight = itemHeight;
        _style = style;
        _color = color;
    }

    [SerializeField] protected bool _isDrag = false;
    public bool isDrag { get { return _isDrag; } }

    public void OnGUI()
    {
        if (_scrollViewHeight <= 1)
        {
            GUI.backgroundColor = _color;
            GUILayout.BeginScrollView(_logScrollViewPosition, _style);
            GUILayout.EndScrollView();
            _scrollViewHeight = GUILayoutUtility.GetLastRect().height;
        }
        else
        {
            GUI.backgroundColor = _color;
            SetScrollViewPosition();
            _logScrollViewPosition = GUILayout.BeginScrollView(_logScrollViewPosition, _style);
            OnGUIScrollViewInside();
            GUILayout.EndScrollView();
            if (Event.current.type == EventType.Repaint)
            {
                // Layout rectangles are final only during Repaint, so the drag hit area is
                // captured then and reused by the input events that follow.
                _scrollViewRect = GUILayoutUtility.GetLastRect();
            }

            checkDrag();
        }
    }

    public abstract void GotoEndOfScroll();

    protected abstract void SetScrollViewPosition();
    protected abstract void OnGUIScrollViewInside();

    public void ResetScrollViewHeight()
    {
        _scrollViewHeight = 0;
    }

    private void checkDrag()
    {
        if (Event.current.type == EventType.MouseUp)
        {
            _isDrag = false;
        }

        if (_scrollViewRect.Contains(Event.current.mousePosition))
        {
            if (Event.current.type == EventType.MouseDown)
            {
                _deltaDrag = Vector2.zero;
            }
            else if (Event.current.type == EventType.MouseDrag)
            {
                // Offsets are only floored at 0 here. The upper bound comes from the subclass's
                // SetScrollViewPosition on the next OnGUI.
                _logScrollViewPosition.x -= Event.current.delta.x;
                _logScrollViewPosition.y += Event.current.delta.y;
                if (_logScrollViewPosition.x < 0)
                {
                    _logScrollViewPosition.x = 0;
                }
                if (_logScrollViewPosition.y < 0)
                {
                    _logScrollViewPosition.y = 0;
                }
                _deltaDrag += Event.current.delta;

                // isDrag turns on once the total drag since the last press inside the view passes
                // 10 pixels, so a short press does not count as dragging. It turns off on the next
                // MouseUp this view receives.
                if (_deltaDrag.magnitude > 10f)
                {
                    _isDrag = true;
                }
            }
        }
    }
}
