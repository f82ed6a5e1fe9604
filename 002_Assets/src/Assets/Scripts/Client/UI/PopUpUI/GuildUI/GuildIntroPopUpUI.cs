/*
 * Routes the three popup buttons: the first opens guild search, the second guild founding, and the
 * third closes the popup.
 */
using UnityEngine;

public class GuildIntroPopUpUI : BasePopUpUI
{

    public override void OnClickFirstButton()
    {
        PopUpLogic.Instance.OpenPopUp(PopUpMenu.GuildSearch);
    }

    public override void OnClickSecondButton()
    {
        PopUpLogic.Instance.OpenPopUp(PopUpMenu.GuildFound);
    }
	
	public override void OnClickThirdButton()
	{
		PopUpLogic.Instance.ClosePopUp();
	}

}
