/*
 * Shows the base monster's evolve gold and the ingredient count against its rating capped at five;
 * for example, rating 7 shows /5.
 */
using UnityEngine;

public class SetEvolutionIngredientsBottomUI : BaseInventoryBottomUI
{
	public UILabel howManyMonsterSelected;
	public UILabel expectedNeedGold;
	public override void UpdateUI()
	{
		PlayerMonsterInfo crr = DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId];
		
		expectedNeedGold.text = crr.GoldForEvolve.ToString("N0");
		howManyMonsterSelected.text = MonsterMenuLogic.Ingredients.Count + "/" + Mathf.Min(crr.Rating, 5);
	}
}
