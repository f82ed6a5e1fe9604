/*
 * Sets a static Instance on Awake. BackMenu goes to the Battle main menu from the zero-valued
 * VipMenu sub-menu and defers to the base otherwise.
 */
using UnityEngine;

public class VipMenuLogic : BaseMenuLogic
{
	public static VipMenuLogic Instance;
	void Awake()
	{
		Instance = this;
	}
	
	public override void SetMenu(int subMenu)
	{
		base.SetMenu(subMenu);
	}
	
	public override void BackMenu()
	{
		VipMenu submenu = (VipMenu)MenuLogic.Instance.CurrentSub;
		switch(submenu)
		{
		case default(VipMenu):
			MenuLogic.Instance.SetMenu(MainMenu.Battle);
			break;
		default:
			base.BackMenu();
			break;
		}
	}
}
