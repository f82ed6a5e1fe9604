/*
 * Daily dungeon info popup that only defers to the base popup's SetUI.
 */
using UnityEngine;
using LitJson;

public class DailyDungeonInfoPopUpUI : BasePopUpUI
{
	public override void SetUI()
	{
		base.SetUI();
	}
}
