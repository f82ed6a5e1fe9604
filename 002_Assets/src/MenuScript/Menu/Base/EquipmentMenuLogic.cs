/*
 * Going back from the status tab opens the battle menu, and other tabs use the base handling.
 */
using UnityEngine;

public class EquipmentMenuLogic : BaseMenuLogic {

	public static EquipmentMenuLogic Instance;

	void Awake() {
		Instance = this;
	}

	override public void BackMenu() {
		// Reads the current submenu as an EquipmentMenu value.
		EquipmentMenu target = (EquipmentMenu)MenuLogic.Instance.CurrentSub;
		switch (target) {
			case EquipmentMenu.StatusTab:
				MenuLogic.Instance.SetMenu(MainMenu.Battle);
				break;
			default:
				base.BackMenu();
				break;
		}
	}
}
