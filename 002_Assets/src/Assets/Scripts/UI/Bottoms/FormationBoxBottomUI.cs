/*
 * Shows the formation count in white, with no maximum.
 */
using UnityEngine;

public class FormationBoxBottomUI : BaseInventoryBottomUI
{
	public UILabel howManyMonsterHave;
	
	public override void UpdateUI()
	{
		int a = DataController.Instance.Player.Formations.Count;
		howManyMonsterHave.text = "[" + Color.white.ToHex() + "]" + a;
	}
}
