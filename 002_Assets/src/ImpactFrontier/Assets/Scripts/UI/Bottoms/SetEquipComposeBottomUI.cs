/*
 * Shows the count of equipment ids chosen for composing, over five.
 */
using UnityEngine;

public class SetEquipComposeBottomUI : BaseInventoryBottomUI
{
	public UILabel totalCount;
	public UILabel selectCount;

	public override void UpdateUI()
	{
		totalCount.text = DataController.Instance.EquipComposeIds.Count + "/5";
	}
}
