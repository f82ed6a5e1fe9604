/*
 * Shows a buff's icon and turn count, and leaves the label blank when the count is zero.
 */
using UnityEngine;

public class BuffUI : MonoBehaviour 
{
	public UILabel _curTurn;
	public UISprite _buffIcon;

	void Start () 
	{
	}
	
	void Update () 
	{
	
	}

	public void Init(string buffSpriteName, int initTurn)
	{
		if(initTurn == 0)
		{
			_curTurn.text = string.Empty;
		}
		else
		{
			_curTurn.text = initTurn.ToString();
		}
		_buffIcon.spriteName = buffSpriteName;

	}

	/// <summary>
	/// Only the turn label changes, and the icon from Init is kept.
	/// </summary>
	public void Set(int curTurn)
	{
		if(curTurn == 0)
		{
			_curTurn.text = string.Empty;
		}
		else
		{
			_curTurn.text = curTurn.ToString();
		}
	}
}
