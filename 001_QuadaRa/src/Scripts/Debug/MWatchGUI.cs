/*
 * Builds the watch panel: a header bar with two buttons, one opening a static-watch window and one
 * opening an instance window on SystemInfo, followed by a drag-scrollable list of the items in
 * Debug.watchItemList. The header height is read from QuadaRaSkinManager once, in the constructor,
 * and each list row is 40 pixels high.
 */
using UnityEngine;

namespace QuadaRa
{
    public class MWatchGUI
    {
        private MWatchDataScrollView _scrollView;

        private bool _isEditorMode;
        private float _buttonHeight;

        private GUIContent _staticWatchGUIContent;
        private GUIContent _sysInfoGUIContent;

        public MWatchGUI(bool isEditorMode)
        {
            _isEditorMode = isEditorMode;
            _buttonHeight = QuadaRaSkinManager.GetButtonHeight(_isEditorMode);

            _staticWatchGUIContent = new GUIContent(" StaticWatch", QuadaRaSkinManager.windowOnTex);
            _sysInfoGUIContent = new GUIContent(" SystemInfo", QuadaRaSkinManager.windowOnTex);

            _scrollView = new MWatchDataScrollView(40, QuadaRaSkinManager.Box, QuadaRaSkinManager.grayColor);
            _scrollView.itemList = Debug.watchItemList;
        }

        public void OnGUI()
        {
            // The bar is drawn with the gray background, and the brighter gray is set before the
            // buttons so that they stand out.
            GUI.backgroundColor = QuadaRaSkinManager.grayColor;
            GUILayout.BeginHorizontal("Box", GUILayout.Height(_buttonHeight));
            GUI.backgroundColor = QuadaRaSkinManager.brightGrayColor;
            GUILayout.FlexibleSpace();
            if (GUILayout.Button(_staticWatchGUIContent, GUILayout.Height(22)))
            {
                MStaticWatchWindow.Show();
            }
            GUILayout.Space(10);
            if (GUILayout.Button(_sysInfoGUIContent, GUILayout.Height(22)))
            {
                MInstanceWindow.ShowWindow(MInstanceItem.CreateWithInstance(typeof(SystemInfo), null));
            }
            GUILayout.EndHorizontal();

            _scrollView.OnGUI();
        }
    }
}
