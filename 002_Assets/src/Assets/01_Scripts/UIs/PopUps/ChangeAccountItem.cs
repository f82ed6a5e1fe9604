/*
 * Represents one row of the account-change popup. Its _type decides which Set overload fills it:
 * Past uses the current player's data, and Last uses values passed in. A click moves the popup's
 * shared check mark onto this row and records the row's type as the popup's current choice.
 */
using UnityEngine;

public class ChangeAccountItem : MonoBehaviour
{
	public ChangeAccountType _type;

	public UISprite _icon;
	public UILabel _uniqueCode;
	public UILabel _teamLevel;
	public UILabel _teamName;
	public UIButtonMessage _button;

	private ChangeAccountPopUI _changeAccountPopui;

	void Start()
	{
		_button.target = this.gameObject;
		_button.functionName = "OnItemClick";

		Debug.Log("no : " + 23);
        // Each Set method also fetches this reference again, so it is present even when Set runs
        // before Start.
        _changeAccountPopui = PopUpLogic.Instance.GetSubMenu(PopUpMenu.ChangeAcount).GetComponent<ChangeAccountPopUI>();
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Set()
	{
		if(_type == ChangeAccountType.Past)
		{
            _changeAccountPopui = PopUpLogic.Instance.GetSubMenu(PopUpMenu.ChangeAcount).GetComponent<ChangeAccountPopUI>();
			PlayerMonsterInfo _master = DataController.Instance.Player.Monsters[DataController.Instance.Player.CurrentDeck.LeaderMonster];
			// ThumbIndex is padded to three digits, so 7 gives "Thumb_007", and the same index
			// picks the atlas.
			string _icoName = "Thumb_" + DataController.Instance.Monsters[_master.Index].ThumbIndex.ToString("000");

			this._icon.atlas = ResourceController.Instance.GetMonsterThumbAtlas(DataController.Instance.Monsters[_master.Index].ThumbIndex);
			this._icon.spriteName = _icoName;
			this._uniqueCode.text = LangaugeController.Instance.GetText("UniqueCode") + " :" + DataController.Instance.Player.Id;
			this._teamLevel.text = LangaugeController.Instance.GetText("TeamLevel") + " :" + DataController.Instance.Player.TeamLevel.ToString();
			this._teamName.text = LangaugeController.Instance.GetText("TeamName") + " :" + DataController.Instance.Player.Nickname;
		}
	}

	private void OnItemClick()
	{
		Debug.Log("OnItemClick " + _type);
		// A New row ignores clicks until the popup's _canReset is true; rows of other types are
		// always selectable.
		if(_type == ChangeAccountType.New && !_changeAccountPopui._canReset)
		{
			return;
		}

		_changeAccountPopui._check.gameObject.SetActive(true);
		// Reparenting moves the single check sprite under this row at a fixed offset, so only one
		// row shows it at a time.
		_changeAccountPopui._check.transform.parent = transform;
		_changeAccountPopui._check.transform.localPosition = new Vector3(-236, -14, 0);
		_changeAccountPopui._curType = _type;
	}

	public void Set(int level, string name, string uniqueCode, string charIndex)
	{
		if(_type == ChangeAccountType.Last)
		{
            _changeAccountPopui = PopUpLogic.Instance.GetSubMenu(PopUpMenu.ChangeAcount).GetComponent<ChangeAccountPopUI>();

			// charIndex arrives as text and is parsed back into the monster key.
			string _icoName = "Thumb_" + DataController.Instance.Monsters[charIndex.ToInt()].ThumbIndex.ToString("000");

			this._icon.atlas = ResourceController.Instance.GetMonsterThumbAtlas(DataController.Instance.Monsters[charIndex.ToInt()].ThumbIndex);
			this._icon.spriteName = _icoName;
			this._uniqueCode.text = LangaugeController.Instance.GetText("UniqueCode") + " :" + uniqueCode;
			this._teamLevel.text = LangaugeController.Instance.GetText("TeamLevel") + " :" + level.ToString();
			this._teamName.text = LangaugeController.Instance.GetText("TeamName") + " :" + name;
		}
	}
}
