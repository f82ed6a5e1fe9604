/*
 * Draws a dropdown selector with immediate-mode GUI: a box shows the chosen string with an arrow,
 * and clicking the box opens or closes a scrollable list of all strings beneath it. The rect and
 * popupHeight setters recompute the cached dropdown, label and arrow rectangles, so the control
 * should be moved or resized through them. OnGUI must be called from a GUI pass on every frame,
 * and it keeps the open state and the scroll offset between calls.
 */
using System;
using UnityEngine;

[Serializable]
public class MGUIPopupList
{
	[SerializeField] private bool _isShowPopup = false;

	[SerializeField] private Rect _dropDownRect = new Rect();
	[SerializeField] private Rect _labelRect = new Rect();
	[SerializeField] private Rect _arrowRect = new Rect();

	[SerializeField] private Vector2 _scrollViewVector = Vector2.zero;

	[SerializeField] private Texture2D _downArrow;

	[SerializeField] private Rect _rect = new Rect(0, 0, 90, 25);

	[SerializeField] private float _popupHeight = 100f;

	[SerializeField] private String[] _list;

	[SerializeField] private int _selectedNum = 0;

	public string buttonStyle = "Box";
	public string popupStyle = "Box";
	public string labelStyle = "Label";

	public MGUIPopupList()
    {
		_downArrow = (Texture2D)Resources.Load("QuadaRa/downArrow");

		// With the default 90×25 box, the dropdown starts at y 25, the label is 80 wide from x 5,
		// and the arrow fills the last 12 pixels.
		_dropDownRect = new Rect(_rect.x, _rect.y + _rect.height, _rect.width, _popupHeight);
		_labelRect = new Rect(_rect.x + 5, _rect.y, _rect.width-10, _rect.height);
		_arrowRect = new Rect(_rect.x + _rect.width - 12, _rect.y, 12, _rect.height);

	}

	public Rect rect
    {
		get { return _rect; }
		set { 
			_rect = value;
			// The dropdown starts 2 pixels below the box, the label is inset by 5 on each side,
			// and the arrow is 12 wide, starting 15 from the right edge.
			_dropDownRect = new Rect(_rect.x, _rect.y + _rect.height + 2, _rect.width, _popupHeight);
			_labelRect = new Rect(_rect.x + 5, _rect.y, _rect.width - 10, _rect.height);
			_arrowRect = new Rect(_rect.x + _rect.width - 15, _rect.y, 12, _rect.height);
		}
	}

	public float popupHeight
    {
		get { return _popupHeight; }
		set { 
			_popupHeight = value;
			_dropDownRect = new Rect(_rect.x, _rect.y + _rect.height + 2, _rect.width, _popupHeight);
		}
    }

	public string[] list
    {
		get { return _list; }
		set
        {
			_list = value;
        }
    }

	public int selectedNum { get { return _selectedNum; } set { _selectedNum = value; } }

	public void OnGUI()
    {
		if (GUI.Button(_rect, "", buttonStyle))
		{
			_isShowPopup = !_isShowPopup;
		}

		if (_list != null)
        {
			if (_isShowPopup)
			{
				// Content height is the larger of the popup height and one box-height row per
				// item. For example, 10 items at 25 give 250 against 100, so the view scrolls.
				_scrollViewVector = GUI.BeginScrollView(_dropDownRect, _scrollViewVector, new Rect(0, 0, _dropDownRect.width, Mathf.Max(_dropDownRect.height, _list.Length * _rect.height)));

				GUI.Box(new Rect(0, 0, _dropDownRect.width, Mathf.Max(_dropDownRect.height, _list.Length * _rect.height)), "", popupStyle);
				for (int i = 0; i < _list.Length; i++)
				{
					if (GUI.Button(new Rect(0, i * _rect.height, _dropDownRect.width, _rect.height), "", buttonStyle))
					{
						// Picking a row closes the popup and stores its index, which the label
						// below shows from this frame on.
						_isShowPopup = false;
						_selectedNum = i;
					}

					GUI.Label(new Rect(5, i * _rect.height, _dropDownRect.width, _rect.height), _list[i], labelStyle);
				}
				GUI.EndScrollView();
			}

			GUI.Label(_labelRect, _list[_selectedNum], labelStyle);
			GUI.Label(_arrowRect, _downArrow, labelStyle);
        }
	}
}
