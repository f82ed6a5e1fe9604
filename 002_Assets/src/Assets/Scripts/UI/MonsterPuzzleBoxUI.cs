/*
 * Fills the monster-puzzle list with one item per entry in the player's MonsterPuzzles, giving
 * each item's BaseThumbObject the key found at that data index.
 */
using System;
using UnityEngine;
using System.Linq;

public class MonsterPuzzleBoxUI : BaseMenuUI
{
	public InfiniteListPopulator monsterBoxRoot;

	public override void SetUI ( )
	{
		base.SetUI ( );

		monsterBoxRoot.CheckAndSetTableView ( DataController.Instance.Player.MonsterPuzzles.Count , ( item , dataIndex ) =>
		{
			item.GetComponent< BaseThumbObject > ( ).SetThumb ( DataController.Instance.Player.MonsterPuzzles.ElementAt ( dataIndex ).Key );
		} );
	}
}
