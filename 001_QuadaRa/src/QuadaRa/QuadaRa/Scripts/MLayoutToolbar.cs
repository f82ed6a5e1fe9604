/*
 * Lays out a horizontal row of toggle buttons that act as a single-choice group: at most one is
 * marked selected, and clicking another moves the selection to it. Buttons are added with addItem
 * in display order, and OnGUI must run inside a GUILayout pass. The selected index starts at -1,
 * so nothing is selected until a click or a valid assignment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MLayoutToolbar
{
    [Serializable]
    private class ActionButton
    {
        public GUIStyle style;
        public bool isSelected;
        public string label;
        public float width;
        public float height;
    }

    [SerializeField]
    private List<ActionButton> _buttonList = new List<ActionButton>();

    [SerializeField]
    private int _selectedIndex = -1;
    public int selectedIndex
    {
        get { return _selectedIndex; }
        set
        {
            // Assigning -1 or any index past the last button only logs a warning and keeps the
            // current selection.
            if (_selectedIndex == value) return;

            if (value > -1 && value < _buttonList.Count)
            {
                _selectedIndex = value;

                for (int i = 0; i < _buttonList.Count; i++)
                {
                    var button = _buttonList[i] as ActionButton;
                    if (i == _selectedIndex)
                    {
                        button.isSelected = true;
                    }
                    else
                    {
                        button.isSelected = false;
                    }
                }
            }
            else
            {
                Debug.LogWarning("selectedIndex out of range");
            }
        }
    }

    public void addItem(string label, GUIStyle style, float width = 150f, float height = 20f)
    {
        var item = new ActionButton();
        item.label = label;
        item.style = style;
        item.width = width;
        item.height = height;
        _buttonList.Add(item);
    }

    public void OnGUI()
    {
        GUILayout.BeginHorizontal();

        for (int i = 0; i < _buttonList.Count; i++)
        {
            var button = _buttonList[i] as ActionButton;

            // The selected button's toggle result is thrown away, so clicking it again cannot
            // unselect it.
            if (_selectedIndex == i)
            {
                GUILayout.Toggle(button.isSelected, button.label, button.style, GUILayout.Width(button.width), GUILayout.Height(button.height));
            }
            else
            {
                button.isSelected = GUILayout.Toggle(button.isSelected, button.label, button.style, GUILayout.Width(button.width), GUILayout.Height(button.height));
            }

            // A newly clicked button goes through the setter, which clears the flag on every other
            // button.
            if (button.isSelected)
            {
                selectedIndex = i;
            }
        }

        GUILayout.EndHorizontal();
    }
}
