/*
 * Shows deck team cost against the maximum through a localized format string, leaving out the
 * monster in the deck's target slot.
 */
using UnityEngine;

public class SetMonsterOnDeckBottomUI : BaseInventoryBottomUI
{
	public UILabel howMuchTeamCostEnable;
	public override void UpdateUI()
	{
		int cost = DataController.Instance.Player.CurrentDeck.SumTeamCost;
		// An occupied target slot's cost is subtracted; for example, 40 total with 12 in that slot
		// shows 28.
		if(!string.IsNullOrEmpty(DataController.Instance.Player.CurrentDeck.Monsters[DataController.Instance.Player.CurrentDeck.TargetPosition]))
		{
			cost -= DataController.Instance.Player.Monsters[DataController.Instance.Player.CurrentDeck.Monsters[DataController.Instance.Player.CurrentDeck.TargetPosition]].TeamCost;
		}

		Debug.LogWarning("!@#!@#@!#!@#!@");
		howMuchTeamCostEnable.text = string.Format(LangaugeController.Instance.GetText("SetMonsterOnDeck"), cost, DataController.Instance.Player.MaxTeamCost);
	}
}
