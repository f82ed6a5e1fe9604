/*
 * Draws a scroll view of command items in which only the rows in view are drawn. Blank labels of
 * matching height stand in for the rows above and below, so the scrollable height still fits the
 * whole list. The scroll offset and viewport height come from the base class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuadaRa
{
    public class MCommandDataScrollView : MDragableScrollView
    {
        public List<MCommandItem> itemList = new List<MCommandItem> ();

        public MCommandDataScrollView (float itemHeight, GUIStyle style, Color color)
            :
            base (itemHeight, style, color)
        {}

        public override void GotoEndOfScroll ()
        {
            // Sets the offset to the full content height, which is past the last page.
            // SetScrollViewPosition lowers it to the largest valid offset when applied.
            _logScrollViewPosition.y = itemHeight * itemList.Count;
        }

        protected override void SetScrollViewPosition ()
        {
            // Example: 10 items of height 40 in a 200-high view give a limit of 200, so an offset
            // of 260 becomes 200. A list that fits gives limit <= 0 and no clamp.
            var limit = itemList.Count * itemHeight - _scrollViewHeight;
            if (limit > 0 && _logScrollViewPosition.y > limit)
                _logScrollViewPosition.y = limit;
        }

        protected override void OnGUIScrollViewInside ()
        {
            // skipにするスクロールバーの数
            var skipScrollViewNumber = Mathf.FloorToInt (_logScrollViewPosition.y / itemHeight);
            // Example: offset 100 with height 40 skips 2 rows behind one 80-high blank label.
            if (skipScrollViewNumber > 0)
                GUILayout.Label (string.Empty, GUILayout.Height (itemHeight * skipScrollViewNumber));

            // 必要なスクロールバーの数
            var needScrollViewNumber = Mathf.CeilToInt (_scrollViewHeight / itemHeight) + 1;
            var lastScrollViewNumber = 0;
            // Example: a 200-high view with height 40 needs 6 rows, the extra one for a partly
            // visible row. If fewer remain after the skipped rows, only those are drawn; otherwise
            // the remainder is counted for padding below.
            if (needScrollViewNumber > itemList.Count - skipScrollViewNumber)
                needScrollViewNumber = itemList.Count - skipScrollViewNumber;
            else
                lastScrollViewNumber = itemList.Count - skipScrollViewNumber - needScrollViewNumber;

            // An ArgumentException from an item's OnGUI ends drawing of the remaining rows for
            // this pass without breaking the rest of the GUI.
            try
            {
                for (var i = skipScrollViewNumber; i < skipScrollViewNumber + needScrollViewNumber; i++)
                    itemList [i].OnGUI ();
            } catch (System.ArgumentException)
            {
            }

            // Padding below keeps the total content height at itemList.Count * itemHeight.
            if (lastScrollViewNumber > 0)
                GUILayout.Label (string.Empty, GUILayout.Height (itemHeight * lastScrollViewNumber));
        }
    }
}
