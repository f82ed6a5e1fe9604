/*
 * Monster book screen that lists monsters with a positive order index and a zero trash flag, one
 * thumbnail per monster.
 */
using System;
using UnityEngine;
using System.Linq;

public class MonsterBookUI : BaseMenuUI
{
	public InfiniteListPopulator monsterBoxRoot;

	public override void SetUI ( )
	{
		base.SetUI ( );

		var monsters = DataController.Instance.Monsters.Values.Where ( l => l.OrderIndex > 0 && l.IsTrash == 0 ).ToList ( );

		monsterBoxRoot.CheckAndSetTableView ( monsters.Count , ( item , dataIndex ) =>
		{
			item.GetComponent< BaseThumbObject > ( ).SetThumb ( monsters[ dataIndex ].Index );
		} );
	}
}
