/*
 * Shows expected gold from selling the selected monsters, the owned count over box capacity, and
 * the selection count over ten.
 */
using UnityEngine;

public class SellMonsterBottomUI : BaseInventoryBottomUI
{
	public UILabel expectedGetGold;
	public UILabel howManyMonsterHave;
	public UILabel howManyMonsterSelected;
	
	public override void UpdateUI()
	{	
		int gold = 0;
		PlayerMonsterInfo m;
		for (int i = 0; i < MonsterMenuLogic.Ingredients.Count; i++) 
		{
			m = DataController.Instance.Player.Monsters[MonsterMenuLogic.Ingredients[i]];
			// Each monster pays RewardGold times its level; for example, 100 at level 7 adds 700.
			gold += m.RewardGold * m.Level;
		}
		expectedGetGold.text = 	gold.ToString("N0");
		
		howManyMonsterHave.text = DataController.Instance.Player.Monsters.Count + "/"+ DataController.Instance.Player.MaxMonsterBox;
		howManyMonsterSelected.text = MonsterMenuLogic.Ingredients.Count + "/10";
	}	
}
