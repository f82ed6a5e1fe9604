/*
 * Shows the command items held by Debug in a scroll view with 40-pixel rows and forwards OnGUI to
 * it.
 */
using UnityEngine;

namespace QuadaRa
{
    public class MCommandGUI
    {
        MCommandDataScrollView _scrollView;

        public MCommandGUI (bool isEditorMode)
        {
            _scrollView = new MCommandDataScrollView (40, QuadaRaSkinManager.Box, QuadaRaSkinManager.grayColor);
            // The view reads Debug's command list itself rather than a copy of it.
            _scrollView.itemList = Debug.commandItemList;
        }

        public void OnGUI ()
        {
            _scrollView.OnGUI ();
        }
    }
}
