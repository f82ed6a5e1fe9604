using UnityEngine;
using DataAccess.Global.Util.Network;
using LitJson;

public class DailyDungeonInfoPopUpUI : BasePopUpUI
{
	public override void SetUI()
	{
		base.SetUI();
	}
}
