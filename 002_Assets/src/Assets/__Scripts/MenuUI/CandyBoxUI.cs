/*
 * Fills an infinite list with one candy item per entry in the player's candy collection, binding
 * each item lazily to the key at its position. It also shows the bottom panel named after the
 * current inventory menu. Refesh does the same fill as SetUI but clears the list first.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

public class CandyBoxUI : BaseMenuUI
{
    public InfiniteListPopulator candyBoxRoot;

    public List<BaseInventoryBottomUI> bottomPanels;

    public override void SetUI()
    {
        base.SetUI();

		int count = DataController.Instance.Player.Candies.Count;

        // The item at dataIndex gets the key at that position, so display order is the candy
        // collection's enumeration order.
        candyBoxRoot.CheckAndSetTableView(count, (item, dataIndex) =>
		{
			item.GetComponent<BaseCandyObject>().SetCandy(DataController.Instance.Player.Candies.ElementAt(dataIndex).Key);
		});
    }

    public void UpdateBottomPanel()
    {
        // A panel's GameObject name must equal the menu enum's ToString exactly, or Find returns
        // null.
        var currentPanel = bottomPanels.Find(l => l.name == InventoryLogic.Instance.CurrentInventoryMenu.ToString());
        currentPanel.gameObject.SetActiveExclusive(true, bottomPanels.Select(l => l.gameObject).ToArray());

        switch (InventoryLogic.Instance.CurrentInventoryMenu)
        {
            case InventoryMenu.SetReinforceIngredients:
                currentPanel.UpdateUI();
                break;
        }
    }

	public void Refesh()
	{
		// Unlike SetUI, the list is emptied with RemoveAll before it is rebuilt from the current
		// candy count.
		candyBoxRoot.RemoveAll ();

		int count = DataController.Instance.Player.Candies.Count;
		candyBoxRoot.CheckAndSetTableView(count, (item, dataIndex) =>
			{
				item.GetComponent<BaseCandyObject>().SetCandy(DataController.Instance.Player.Candies.ElementAt(dataIndex).Key);
			});
	}
}
