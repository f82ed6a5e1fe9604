/*
 * An item box entry. When clicked with a non-empty id, it records the id in
 * MonsterDetailLogic.ItemId and opens the item popup with Equip, Sell and Close buttons. Sell
 * closes the popup and then calls SellItem; the other two only close it.
 */
using UnityEngine;

public class ItemBoxItemObject : BaseItemObject {
    #region override 메서드 [클릭 응답]
	protected override void CallWhenClick()
	{
		if( string.IsNullOrEmpty(_id) )	
			return;		//공백시 리턴
        
        MonsterDetailLogic.ItemId = _id;
        PopUpLogic.Instance.OpenPopUp(PopUpMenu.ChangeItem, "1", "2", new ButtonInfo("Equip", ButtonType.PositiveButton,  () => {
			PopUpLogic.Instance.ClosePopUp();
		}) , new ButtonInfo("Sell", ButtonType.NegativeButton,  () => {
			PopUpLogic.Instance.ClosePopUp();
			MonsterDetailLogic.Instance.SellItem ();
		}), new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NeutralButton,  () => {
			PopUpLogic.Instance.ClosePopUp();
		})); 

	}	
	#endregion	
}
