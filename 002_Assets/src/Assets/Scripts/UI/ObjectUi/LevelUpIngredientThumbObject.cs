/*
 * A level-up ingredient slot. After the base draws the monster, the thumbnail, level and type
 * icons are shown for a filled id and hidden for an empty one. Clicking opens the inventory to
 * pick level-up ingredients.
 */
using UnityEngine;

public class LevelUpIngredientThumbObject : BaseThumbObject {
	#region override 메서드 [레벨업 재료 정보를 화면에 표시]
	public override void SetThumb(string monsterId)
	{
		base.SetThumb(monsterId);	
		
		//몬스터 정보가 이미 등록되어 있을 경우
		if( !string.IsNullOrEmpty (monsterId) )
		{
			thumb.gameObject.SetActive( true );
			levelIcon.gameObject.SetActive ( true );
			typeIcon.gameObject.SetActive( true );
		}
		else
		{
			thumb.gameObject.SetActive( false );
			levelIcon.gameObject.SetActive ( false );
			typeIcon.gameObject.SetActive( false );
		}
	}
	
	public override void CallWhenClick()
	{
		MenuLogic.Instance.SetMenu( MainMenu.Inventory, (int)InventoryMenu.SetLevelUpIngredients);
	}
	#endregion
}
