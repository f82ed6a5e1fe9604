/*
 * Shows owned monsters over box capacity, coloring the count red when it exceeds capacity, for
 * example 52/50.
 */
using UnityEngine;

public class MonsterBoxBottomUI : BaseInventoryBottomUI
{
	public UILabel howManyMonsterHave;
	
	public override void UpdateUI()
	{
		int a = DataController.Instance.Player.Monsters.Count;
		int b = DataController.Instance.Player.MaxMonsterBox;
		howManyMonsterHave.text = "[" + (a > b ? ColorPreset.Red.ToHex() : Color.white.ToHex() )+ "]" + a + "[" + Color.white.ToHex() + "]/" + b;
	}
}
