/*
 * A monster thumbnail that draws as the base does outside the monster book menu. In the book,
 * monsters with GetCount above zero are drawn in full white, and all others at 0.2 alpha.
 */
using UnityEngine;

public class MonsterBookThumbObject : BaseThumbObject {
	#region override 메서드 [몬스터 편집 씬에서 표시]

	public override void SetThumb(int monsterIndex)
	{
		InventoryMenu menu = InventoryLogic.Instance.CurrentInventoryMenu;

        if (menu != InventoryMenu.MonsterBook)
        {
			base.SetThumb(monsterIndex);
        }
		else if( DataController.Instance.Monsters[monsterIndex].GetCount > 0 )
		{
			base.SetThumb(monsterIndex);	
			thumb.color = Color.white;
		}
		else if( DataController.Instance.Monsters[monsterIndex].KillCount > 0 )
		{
			base.SetThumb(monsterIndex);
			thumb.color = new Color(1f, 1f, 1f, 0.2f);
		}
		else
		{
			base.SetThumb(monsterIndex);
			thumb.color = new Color(1f, 1f, 1f, 0.2f);
		}
	}
	#endregion
}
