/*
 * Shows an evolution ingredient slot for an owned monster id. When the id is null or empty, it
 * passes -999 to the int overload instead. Clicking opens the inventory to choose evolution
 * ingredients.
 */
using UnityEngine;

public class EvolveIngredientThumbObject : BaseThumbObject {
	#region override 메서드 [진화 재료 정보를 화면에 표시]
	public override void SetThumb(string monsterId)
	{
		if( !string.IsNullOrEmpty(monsterId) )
		{
			MonsterInfo monster = DataController.Instance.Player.Monsters[monsterId];
			
			base.SetThumb(monsterId);		
			monster = null;
		}
		else
		{
			base.SetThumb(-999);		
		}
	}
	
	public override void SetThumb(int monsterIndex)
	{
		base.SetThumb(monsterIndex);	
	}
	
	public override void CallWhenClick()
	{
		MenuLogic.Instance.SetMenu( MainMenu.Inventory, (int)InventoryMenu.SetEvolutionIngredients);
	}
	#endregion
}
