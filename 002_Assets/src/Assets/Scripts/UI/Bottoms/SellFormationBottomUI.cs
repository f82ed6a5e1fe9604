/*
 * Totals the sell gold of every formation whose id is in MonsterMenuLogic.Ingredients and shows it
 * with thousands separators. It also shows the selection count over ten.
 */
using UnityEngine;

public class SellFormationBottomUI : BaseInventoryBottomUI
{
	public UILabel expectedGetGold;
	public UILabel howManyFormationSelected;
	
	public override void UpdateUI()
	{	
		int gold = 0;
		FormationInfo inven;
		for (int i = 0; i < MonsterMenuLogic.Ingredients.Count; i++) 
		{
			inven = DataController.Instance.Player.Formations[MonsterMenuLogic.Ingredients[i]];
			gold += inven.GoldForSell;
		}
		expectedGetGold.text = 	gold.ToString("N0");		
		howManyFormationSelected.text = MonsterMenuLogic.Ingredients.Count + "/10";
	}	
}
