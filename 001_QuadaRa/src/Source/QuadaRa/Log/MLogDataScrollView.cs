/*
 * Draws a long log list by laying out only the rows inside the viewport, with empty labels sized
 * to the hidden rows above and below. This keeps the scroll content at the list's full height.
 * Because every row has the same itemHeight, a scroll offset maps to a row index by division.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuadaRa
{
  [System.Serializable]
  public class MLogDataScrollView : MDragableScrollView
  {
    public List<MLogDataScrollViewItem> itemList;
    public bool isTimeView;
    private bool _isMouseInsideScrollView;

    public MLogDataScrollView(float itemHeight, GUIStyle style, Color color) : base(itemHeight, style, color)
    {}

    public override void GotoEndOfScroll()
    {
      _logScrollViewPosition.y = itemHeight * (itemList.Count);
    }

    protected override void SetScrollViewPosition()
    {
      // Clamps scrolling to the last full page; a list shorter than the view gives a maxPosY that
      // is not positive, so no clamp applies.
      float maxPosY = itemList.Count * itemHeight - _scrollViewHeight;
      if(maxPosY > 0) {
        if(_logScrollViewPosition.y > maxPosY)
        {
          _logScrollViewPosition.y = maxPosY;
        }
      }

      _isMouseInsideScrollView = _scrollViewRect.Contains(Event.current.mousePosition);
    }

    protected override void OnGUIScrollViewInside()
    {
      // ScrollViewの見えない分(Above)
      int aboveItemCount = Mathf.FloorToInt(_logScrollViewPosition.y / itemHeight);
      // E.g. itemHeight 20 and scroll y 95 give 4 hidden rows and an 80-pixel spacer.
      if(aboveItemCount > 0) GUILayout.Label(string.Empty, GUILayout.Height(itemHeight * aboveItemCount));

      // ScrollViewの見える分
      int visibleItemCount = Mathf.CeilToInt(_scrollViewHeight / itemHeight) + 1;
      int notVisibleItemCount = 0;// ScrollViewの見えない分(Below)
      // E.g. a 100-high view with 20-high rows needs 5 rows plus 1 for a row cut by the edge; near
      // the end the count shrinks to the rows left, and no bottom spacer follows.
      if(visibleItemCount > itemList.Count - aboveItemCount)
      {
        visibleItemCount = itemList.Count - aboveItemCount;// ScrollViewの高さが異常
      }
      else
      {
        notVisibleItemCount = itemList.Count - aboveItemCount - visibleItemCount;
      }

      try
      {
        for (int i = aboveItemCount; i < aboveItemCount + visibleItemCount; i++)
        {
          // サイズが見えているものだけ描く
          itemList[i].OnGUI(_isMouseInsideScrollView, isTimeView);
        }
      }
      catch (System.ArgumentException) {
        // GUIのLayoutの前後で何やら分からない問題が起きると、ここで引っかかる。
      }
      // Bottom spacer makes the content height add up to itemList.Count times itemHeight.
      if (notVisibleItemCount > 0) GUILayout.Label(string.Empty, GUILayout.Height(itemHeight * notVisibleItemCount));
    }
  }
}
