/*
 * Sums the sell price of the equipment selected in MonsterMenuLogic.Equipingredients. It also
 * shows the owned count over a fixed 20 and the selected count over a fixed 10.
 */
using UnityEngine;

public class SellEquipBottomUI : BaseInventoryBottomUI
{
	public UILabel acq;
	public UILabel have;
	public UILabel select;
	
	public override void UpdateUI()
	{
		int gold = 0;
		for(int i = 0; i < MonsterMenuLogic.Equipingredients.Count; ++i)
		{
			EquipmentInstance equipment = DataController.Instance.Player.Equipments[MonsterMenuLogic.Equipingredients[i]];
			gold += equipment.SellPrice;
		}
		
		acq.text = gold.ToString();
		have.text = DataController.Instance.Player.Equipments.Count.ToString() + "/20";
		select.text = MonsterMenuLogic.Equipingredients.Count.ToString() + "/10";
	}

}
