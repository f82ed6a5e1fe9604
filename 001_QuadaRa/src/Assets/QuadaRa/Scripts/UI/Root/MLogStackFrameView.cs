/*
 * Draws the stack frames of a selected log entry as a list of boxes inside an IMGUI scroll view,
 * each box indented further than the last, and lets a mouse drag over that view scroll it. OnGUI
 * must run during a Unity GUI pass, because checkDrag reads the rect of the scroll view it has
 * just closed. The drag state stays readable through isDrag until the mouse is released.
 */
using UnityEngine;
namespace QuadaRa
{
    [System.Serializable]
    public class MLogStackFrameView
    {

        #region Variables

        /// <summary>
        /// Set once a drag over the view has moved more than 10 pixels in total, and cleared on any
        /// mouse-up.
        /// </summary>
        [SerializeField] protected bool _isDrag;
        [SerializeField] private Vector2 _stackFrameScrollViewPosition = Vector2.zero;
        /// <summary>
        /// Total drag movement since the last mouse-down inside the view, compared against the
        /// 10-pixel threshold.
        /// </summary>
        [SerializeField] protected Vector2 _deltaDrag = Vector2.zero;
        #endregion

        #region Public
        public bool isDrag
        {
            get { return _isDrag; }
        }
        public void OnGUI(MLogData selectedLogData)
        {
            GUI.backgroundColor = QuadaRaSkinManager.grayColor;
            _stackFrameScrollViewPosition = GUILayout.BeginScrollView(
                _stackFrameScrollViewPosition, (GUIStyle)"Box",
                 GUILayout.ExpandHeight(true));

            // depth always equals the frame index, so the third frame (depth 2) is indented 30
            // pixels and shows the arrow.
            var depth = 0;
            for (int i = 0; i < selectedLogData.stackDataList.Count; i++)
            {
                MLogStackData item = selectedLogData.stackDataList[i];
                GUILayout.BeginHorizontal();
                GUILayout.Space(depth * 15);
                // The first frame gets the green highlight and later frames light gray.
                if (i == 0)
                {
                    GUI.backgroundColor = QuadaRaSkinManager.SelectedGreenBoxColor;
                }
                else
                {
                    GUI.backgroundColor = QuadaRaSkinManager.lightGrayColor;
                }
                GUILayout.BeginVertical(QuadaRaSkinManager.StackFrameBoxStyle, GUILayout.Height(38));
                GUILayout.BeginHorizontal();
                if (depth > 0)
                {
                    GUILayout.Label(QuadaRaSkinManager.extendArrowClose,
                       GUILayout.Width(12));
                }
                GUILayout.BeginVertical();
                GUILayout.Label(item.fullMethodName, QuadaRaSkinManager.LogLabelStyle);
                GUILayout.Label(item.filePath, QuadaRaSkinManager.LogLabelGrayStyle);
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
                depth++;
            }
            GUILayout.EndScrollView();
            // Must come straight after EndScrollView so that GetLastRect returns the scroll view's
            // rect.
            checkDrag();
        }

        #endregion

        #region Private

        /// <summary>
        /// CheckDrag over the whole stack frame scroll view rect
        /// </summary>
        private void checkDrag()
        {
            if (Event.current.type == EventType.MouseUp)
            {
                // Runs wherever the pointer is, so releasing outside the view still ends the drag.
                _isDrag = false;
            }

            if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition))
            {
                if (Event.current.type == EventType.MouseDown)
                {
                    _deltaDrag = Vector2.zero;
                }
                else if (Event.current.type == EventType.MouseDrag)
                {
                    _stackFrameScrollViewPosition.x -= Event.current.delta.x;
                    _stackFrameScrollViewPosition.y += Event.current.delta.y;
                    if (_stackFrameScrollViewPosition.x < 0)
                    {
                        _stackFrameScrollViewPosition.x = 0;
                    }

                    if (_stackFrameScrollViewPosition.y < 0)
                    {
                        _stackFrameScrollViewPosition.y = 0;
                    }
                    _deltaDrag += Event.current.delta;
                    // Deltas of (6,0) then (6,0) sum to magnitude 12 and mark a drag, while a
                    // 5-pixel jitter does not.
                    if (_deltaDrag.magnitude > 10)
                    {
                        _isDrag = true;
                    }
                }
            }
        }

        #endregion
    }

}
