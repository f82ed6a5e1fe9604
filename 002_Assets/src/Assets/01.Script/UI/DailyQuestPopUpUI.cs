/*
 * Fills the daily quest popup's list with one quest bar for each daily quest, sorted by
 * QuestOrder; SetUI runs the base setup and then UpdateUI.
 */
using UnityEngine;
using System.Linq;

public class DailyQuestPopUpUI : BasePopUpUI
{
    public InfiniteListPopulator questsRoot;

    public override void SetUI()
    {
        base.SetUI();
        UpdateUI();
    }

    public override void UpdateUI()
    {
        var quests = DataController.Instance.DailyQuests.Values.OrderBy(l => l.QuestOrder).ToList();

        questsRoot.CheckAndSetTableView(quests.Count, (item, dataIndex) =>
        {
            // dataIndex indexes the sorted list, so bars appear in QuestOrder.
            item.GetComponent<QuestBarObject>().SetDailyQuestBar(quests[dataIndex].Id);
        });
    }
}
