/*
 * UpdateUI only logs the current inventory menu; Start and Update are empty.
 */
using UnityEngine;

public class SetEquipBottomUI : BaseInventoryBottomUI
{
	void Start()
	{
	}
	
	void Update()
	{
		
	}
	
	public override void UpdateUI()
	{
		Debug.Log("SetEquipBottomUI" + InventoryLogic.Instance.CurrentInventoryMenu.ToString());
	}
}
