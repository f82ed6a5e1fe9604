/*
 * Footer with three labels. UpdateUI changes nothing, and Init clears all three to empty text.
 */
using UnityEngine;

public class SetReinforceIngredientsBottomUI : BaseInventoryBottomUI
{
	public UILabel howManyMonsterSelected;
	public UILabel expectedNeedGold;
	public UILabel expectedProbability;
	public override void UpdateUI()
	{
		
	}
	
	public void Init()
	{
		howManyMonsterSelected.text = string.Empty;
		expectedNeedGold.text = string.Empty;
		expectedProbability.text = string.Empty;
	}
}
