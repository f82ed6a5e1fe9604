/*
 * Previews a level-up. Gold is base level times ingredient count times a multiplier. Expected
 * experience adds each ingredient's reward experience to a floored bonus share of their summed
 * current experience.
 */
using UnityEngine;

public class SetLevelUpIngredientsBottomUI : BaseInventoryBottomUI
{
	public UILabel howManyMonsterSelected;
	public UILabel expectedNeedGold;
	public UILabel expectedGetExp;
	
	public override void UpdateUI()
	{
		PlayerMonsterInfo crr = DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId];
		
		int cost = crr.Level * MonsterMenuLogic.Ingredients.Count * CommonValue.MultiplierForLevelUp;

		float exp = 0f;
		int e = 0;
		PlayerMonsterInfo ret = null;
		for(int i = 0; i < MonsterMenuLogic.Ingredients.Count; i++)
		{
			ret = DataController.Instance.Player.Monsters[MonsterMenuLogic.Ingredients[i]]; 
			// Sharing the base's main attribute earns 1.5x; for example, 200 reward experience
			// becomes 300.
			exp += ret.RewardExperience * (crr.MainAttribute == ret.MainAttribute ? 1.5f : 1f);
			e += ret.CurrentExperience; 
		}
		
		e = Mathf.FloorToInt(e * CommonValue.AdditionalLevelUpBonus);
		
		expectedGetExp.text = Mathf.FloorToInt(exp + e).ToString("N0"); 
		expectedNeedGold.text = cost.ToString("N0");
		howManyMonsterSelected.text = MonsterMenuLogic.Ingredients.Count + "/5";
	}
}
