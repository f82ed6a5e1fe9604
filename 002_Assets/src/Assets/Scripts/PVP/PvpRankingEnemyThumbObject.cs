/*
 * Ranking row for another player. The Set overloads pass straight to the base. A click opens or
 * refreshes the enemy deck popup with the ranking deck at this row's data index.
 */
using UnityEngine;

public class PvpRankingEnemyThumbObject : PvpRankingThumbObject
{
	/// <summary>
	/// Hides the base method with new but only calls it, so it behaves the same either way.
	/// </summary>
	public new void Set ()
	{
		base.Set ();
	}

    public override void Set(EnemyPlayerInfo deck)
    {
        base.Set(deck);
    }

	public override void Set (EnemyPlayerInfo deck, int index)
	{
		base.Set (deck, index);
	}

	public override void OnClick ()
	{
		// Row position from the scrolling list, also used as the index into the static ranking
		// deck array.
		int index = base.GetComponent<InfiniteItemBehavior> ().itemDataIndex;
		// An open popup is refilled and redrawn; a closed one is filled and then opened.
		if (PopUpLogic.Instance._currentPopUp == (int)PopUpMenu.PvpEnemyDeck) {
            PopUpLogic.Instance.GetSubMenu(PopUpMenu.PvpEnemyDeck).GetComponent<PvpEnemyDeckPopUI>().Set(BattlePvpRankingUI.PvpRankingdecks[index], index);
            PopUpLogic.Instance.GetSubMenu(PopUpMenu.PvpEnemyDeck).GetComponent<PvpEnemyDeckPopUI>().UpdateUI();
		} else {
            PopUpLogic.Instance.GetSubMenu(PopUpMenu.PvpEnemyDeck).GetComponent<PvpEnemyDeckPopUI>().Set(BattlePvpRankingUI.PvpRankingdecks[index], index);
			PopUpLogic.Instance.OpenPopUp (PopUpMenu.PvpEnemyDeck);
		}
	}
}
