/*
 * Draws a scrolling list of watch items. Only the rows near the visible window are rendered, and
 * empty labels of fixed height stand in for the rest, so the total scroll height stays item count
 * × itemHeight. Every row must take exactly itemHeight.
 */
using System.Collections.Generic;

using UnityEngine;

namespace QuadaRa
{
    public class MWatchDataScrollView : MDragableScrollView
    {
        public List<MWatchItem> itemList = new List<MWatchItem>();

        public MWatchDataScrollView(float itemHeight, GUIStyle style, Color color) : base(itemHeight, style, color)
        {
        }

        public override void GotoEndOfScroll()
        {
            // This puts the offset past the end; SetScrollViewPosition clamps it to the last full
            // page on the next OnGUI.
            _logScrollViewPosition.y = itemHeight * itemList.Count;
        }

        protected override void SetScrollViewPosition()
        {
            // For example, 20 items of 40 in a 200-high view give a maximum offset of 600. A list
            // shorter than the view is not clamped.
            float maxOffset = itemList.Count * itemHeight - _scrollViewHeight;
            if (maxOffset > 0 && _logScrollViewPosition.y > maxOffset)
            {
                _logScrollViewPosition.y = maxOffset;
            }
        }

        protected override void OnGUIScrollViewInside()
        {
            // Example: offset 100, height 40 and view 200 give first row 2 and a top spacer of 80.
            // Six rows are drawn (five to fill the view plus one partly shown), and with 20 items
            // the bottom spacer covers 12 rows.
            int firstShowDataIndex = Mathf.FloorToInt(_logScrollViewPosition.y / itemHeight);
            if (firstShowDataIndex > 0)
            {
                GUILayout.Label(string.Empty, GUILayout.Height(itemHeight * firstShowDataIndex));
            }

            int dataLength = Mathf.CeilToInt(_scrollViewHeight / itemHeight) + 1;
            int lastShowDataCount = 0;
            if (dataLength > itemList.Count - firstShowDataIndex)
            {
                dataLength = itemList.Count - firstShowDataIndex;
            }
            else
            {
                lastShowDataCount = itemList.Count - firstShowDataIndex - dataLength;
            }

            try
            {
                for (int i = firstShowDataIndex; i < firstShowDataIndex + dataLength; i++)
                {
                    itemList[i].OnGUI();
                }
            }
            catch (System.ArgumentException)
            { }

            if (lastShowDataCount > 0)
            {
                GUILayout.Label(string.Empty, GUILayout.Height(itemHeight * lastShowDataCount));
            }
        }
    }
}
