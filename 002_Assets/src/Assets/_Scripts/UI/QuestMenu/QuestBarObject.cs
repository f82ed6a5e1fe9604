/*
 * Drives one row of the quest list in either a main-quest or a daily-quest form. SetMainQuestBar
 * or SetDailyQuestBar reads the quest from DataController, fills the labels and sprites, and
 * records the quest id and questType. OnClick later uses those two fields to route a tap to
 * OnClickMainQuest or OnClickDailyQuest, so one of the setters must run before the row is clicked.
 * A claimable daily row runs a repeating button animation through Invoke, and OnDisable cancels
 * it.
 */
using UnityEngine;
using static CommonValue;
using System.Linq;

public class QuestBarObject : MonoBehaviour 
{
    public UILabel name;
    public UILabel _count;
    public UILabel index;
    public UILabel _descripTion;
    public UISprite status;
    public UISprite isCleared;
    public UISprite _dailyQuestIcon;
    public BaseThumbObject thumb;
	/// <summary>
	/// Set by whichever setter ran last and read by OnClick to pick the click handler.
	/// </summary>
	public QuestViewType questType;
    /// <summary>
    /// SetDailyQuestBar indexes up to three of these, so the array needs at least three entries and
    /// at least as many as a quest's reward count.
    /// </summary>
    public RewardThumbObject[] clonedPrefab;
    private int _id;
    public int Id
    {
        get { return _id; }
        set { _id = value; }
    }

    /// <summary>
    /// Cancels the repeating animation that SetDailyQuestBar starts, whenever this row is disabled.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("PlayBottomButtonAnimation");
    }
    /// <summary>
    /// Target of the string-named Invoke and CancelInvoke calls, so renaming it means changing
    /// those strings too.
    /// </summary>
    void PlayBottomButtonAnimation()
    {
        status.GetComponentInChildren<CustomUISpriteAnimation>().Play();
    }
    public void SetMainQuestBar(int questId)
    {
        _id = questId;
        questType = QuestViewType.MainQuest;
		var temp = DataController.Instance.Quests[questId];
        thumb.SetThumb(temp.NpcIndex);
        name.text = temp.Title;
        // The row number is the quest's position in the enumeration order of Quests.Keys plus one,
        // so the third key shows "3". The same text also feeds the GameObject name below.
        index.text = (DataController.Instance.Quests.Keys.ToList().IndexOf(questId) + 1).ToString();
        // HaveReward shows the enabled clear button. Clear hides the button and shows the cleared
        // mark. New and OnDoing show the check button. Closed only sets the sprite name and leaves
        // the button's enabled state and the cleared mark as they were.
        switch (temp.Status)
        {
            case QuestStatus.HaveReward:
                status.spriteName = "ClearButton";
                status.enabled = true;
                isCleared.gameObject.SetActive(false);
                break;
            case QuestStatus.Clear:
                status.spriteName = "ClearButton";
                status.enabled = false;
                isCleared.gameObject.SetActive(true);
                break;
            case QuestStatus.New:
            case QuestStatus.OnDoing:
                status.spriteName = "CheckButton";
                status.enabled = true;
                isCleared.gameObject.SetActive(false);
                break;
            case QuestStatus.Closed:
                status.spriteName = "ClearButton";
                break;
        }

        gameObject.name = "StageBar_" + index.text;
    }
	public void SetDailyQuestBar(int questId)
	{
		_id = questId;
        _count.text = string.Empty;
		questType = QuestViewType.DailyQuest;
		var temp = DataController.Instance.DailyQuests[questId];
        // A claimable quest plays the button animation one second after setup and every two
        // seconds after that. Otherwise any repetition left from an earlier setup of this row is
        // cancelled.
        if (temp.IsClear)
        {
            InvokeRepeating("PlayBottomButtonAnimation", 1, 2);
        }
        else
        {
            CancelInvoke("PlayBottomButtonAnimation");
        }
        // The icon sprite is named after the DailyQuestType member whose value equals the quest
        // id. Id 6 is overridden to use the QD_SOUL_POINT_GACHA name.
        _dailyQuestIcon.spriteName = ((DailyQuestType)_id).ToString();
        if (_id == 6)
        {
            _dailyQuestIcon.spriteName = DailyQuestType.QD_SOUL_POINT_GACHA.ToString();
        }
        name.text = temp.Name;
        _descripTion.text = temp.Description;
        _count.text = temp.CurrentProgress + "/" + temp.CompleteCondition;

        // i counts the filled reward slots, so the next loop hides only the leftovers. With two
        // rewards, slots 0 and 1 are set and slot 2 is hidden. With no CurrentRewardInfo, all
        // three are hidden.
        int i = 0;
        if (temp.CurrentRewardInfo != null)
        {
            for (int j = 0; j < temp.CurrentRewardInfo.Rewards.Count; ++j)
            {
                clonedPrefab[j].SetRewardThumb(temp.CurrentRewardInfo.Rewards[j]);
                ++i;
            }

        }
        for (; i < 3; ++i)
        {
            clonedPrefab[i].gameObject.SetActive(false);
        }

		if (temp.IsClear)
        {
            status.spriteName = "DailyClaimButton";
        }
        else
        {
            status.spriteName = "DailygoButton";
        }

		gameObject.name = "StageBar_" + temp.Id.ToString();

        // Ungated types hide the child named Lock. Gated types write the unlock text, formatted
        // with that content's minimum team level, into the Lock label. They show Lock only while
        // the player's team level is below that minimum. Unlisted types leave Lock as it was.
        switch((DailyQuestType)_id)
        {
            case DailyQuestType.QD_MAIN_STORY:
            case DailyQuestType.QD_TAKE_FRIEND:
            case DailyQuestType.QD_REINFORCE_TRY:
            case DailyQuestType.QD_CHARACTER_LEVEL_UP:
            case DailyQuestType.QD_SKILL_LEVEL_UP:
            case DailyQuestType.QD_EQUIPMENT_PRACTICE:
            case DailyQuestType.QD_FORMATION_PRACTICE:
            case DailyQuestType.QD_BUY_GOLD:
            case DailyQuestType.QD_SOUL_POINT_GACHA:
            case DailyQuestType.QD_Day_Dungeon:
                gameObject.transform.FindChild("Lock").gameObject.SetActive(false);
                break;
            case DailyQuestType.QD_PVP:
                gameObject.transform.FindChild("Lock").GetComponentInChildren<UILabel>(true).text = string.Format(LangaugeController.Instance.GetText("UnlockAtTeamLevel"), CommonValue.MinimumTeamLevelForPvp);
                gameObject.transform.FindChild("Lock").gameObject.SetActive(CommonValue.MinimumTeamLevelForPvp > DataController.Instance.Player.TeamLevel);
                break;
            case DailyQuestType.QD_ADVENT:
				gameObject.transform.FindChild("Lock").GetComponentInChildren<UILabel>().text = string.Format(LangaugeController.Instance.GetText("UnlockAtTeamLevel"), CommonValue.MinimumTeamLevelForAdvent);
				gameObject.transform.FindChild("Lock").gameObject.SetActive(CommonValue.MinimumTeamLevelForAdvent > DataController.Instance.Player.TeamLevel);
                break;
            case DailyQuestType.QD_GO_STOP:
				gameObject.transform.FindChild("Lock").GetComponentInChildren<UILabel>().text = string.Format(LangaugeController.Instance.GetText("UnlockAtTeamLevel"), CommonValue.MinimumTeamLevelForGoAndStop);
				gameObject.transform.FindChild("Lock").gameObject.SetActive(CommonValue.MinimumTeamLevelForGoAndStop > DataController.Instance.Player.TeamLevel);
                break;
            case DailyQuestType.QD_TECHNICAL:
				gameObject.transform.FindChild("Lock").GetComponentInChildren<UILabel>().text = string.Format(LangaugeController.Instance.GetText("UnlockAtTeamLevel"), CommonValue.MinimumTeamLevelForTechnical);
				gameObject.transform.FindChild("Lock").gameObject.SetActive(CommonValue.MinimumTeamLevelForTechnical > DataController.Instance.Player.TeamLevel);
                break;
            case DailyQuestType.QD_PRACTICE:
                gameObject.transform.FindChild("Lock").GetComponentInChildren<UILabel>().text = string.Format(LangaugeController.Instance.GetText("UnlockAtTeamLevel"), CommonValue.MinimumTeamLevelForTrainingRoom);
                gameObject.transform.FindChild("Lock").gameObject.SetActive(CommonValue.MinimumTeamLevelForTrainingRoom > DataController.Instance.Player.TeamLevel);
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// NGUI calls this when the row is clicked. It dispatches on the questType set by the last
    /// setter call.
    /// </summary>
    private void OnClick()
	{
		switch(questType)
		{
		case QuestViewType.MainQuest:
			OnClickMainQuest();
			break;
		case QuestViewType.DailyQuest:
			OnClickDailyQuest();
			break;
		}
    }

	private void OnClickMainQuest()
	{
        var status = DataController.Instance.Quests[_id].Status;

        if (status != QuestStatus.HaveReward)
        {
            QuestMenuLogic.Instance.OpenQuest(_id);
            return;
        }

        // For a claimable quest, the after-quest dialog plays first and the reward claim is passed
        // as its callback. GetMainQuestReward therefore runs only when the dialog controller
        // invokes that callback.
        CutInDialogController.Instance.StartDialog(DataController.Instance.Quests[_id].DialogDataTypeAfterQuest,
            DataController.Instance.Quests[_id].DialogIdAfterQuest, DataController.Instance.Quests[_id].BgmIdAfterQuest
            ,() =>
            {
                QuestMenuLogic.Instance.GetMainQuestReward(_id);
            });
	}

	/// <summary>
	/// Claims a finished daily quest's reward, or otherwise navigates to the menu where the quest's
	/// task is done and closes the quest popup.
	/// </summary>
	private void OnClickDailyQuest()
	{
        // Claiming needs both IsClear and HaveReward. A cleared quest with no pending reward falls
        // through to navigation.
        if (DataController.Instance.DailyQuests[_id].IsClear && DataController.Instance.DailyQuests[_id].HaveReward)
        {
            HomeMenuLogic.Instance.GetDailyQuestReward(_id);
            return;
        }

	    switch ((DailyQuestType)_id)
        {
            case DailyQuestType.QD_MAIN_STORY:
                BattleMenuLogic.ActCategory = ContentsCategory.Normal;
                MenuLogic.Instance.SetMenu(MainMenu.Battle, 1);
                break;
            case DailyQuestType.QD_PVP:
                // While locked, a gated type returns early and leaves the popup open, matching the
                // Lock overlay drawn in SetDailyQuestBar.
                if (CommonValue.MinimumTeamLevelForPvp > DataController.Instance.Player.TeamLevel)
                {
                    return;
                }
                MenuLogic.Instance.SetMenu(MainMenu.Pvp);
                break;
            case DailyQuestType.QD_GO_STOP:
                if (CommonValue.MinimumTeamLevelForGoAndStop > DataController.Instance.Player.TeamLevel)
                {
                    return;
                }
                // The callback is assigned before SetMenu so that the Go and Stop category is
                // selected after the battle menu is set up. This case returns, so it skips the
                // final ClosePopUp.
                MenuLogic.Instance.callAfterSetMenu = () => BattleMenuLogic.Instance.SelectActType(ContentsCategory.GoAndStop);
                MenuLogic.Instance.SetMenu(MainMenu.Battle);
                return;
            case DailyQuestType.QD_TECHNICAL:
                if (CommonValue.MinimumTeamLevelForTechnical > DataController.Instance.Player.TeamLevel)
                {
                    return;
                }
                BattleMenuLogic.ActCategory = ContentsCategory.Technical;
                MenuLogic.Instance.SetMenu(MainMenu.Battle, 1);
                break;
            case DailyQuestType.QD_ADVENT:
                if (CommonValue.MinimumTeamLevelForAdvent > DataController.Instance.Player.TeamLevel)
                {
                    return;
                }
                BattleMenuLogic.ActCategory = ContentsCategory.Advent;
                MenuLogic.Instance.SetMenu(MainMenu.Battle, 1);
                break;
            case DailyQuestType.QD_TAKE_FRIEND:
                MenuLogic.Instance.SetMenu(MainMenu.Battle);
                break;
            case DailyQuestType.QD_REINFORCE_TRY:
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, 10);
                break;
            case DailyQuestType.QD_CHARACTER_LEVEL_UP:
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, 6);
                break;
            case DailyQuestType.QD_SKILL_LEVEL_UP:
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, 0);
                break;
            case DailyQuestType.QD_PRACTICE:
                if (CommonValue.MinimumTeamLevelForTrainingRoom > DataController.Instance.Player.TeamLevel)
                {
                    return;
                }
                // If the player already has TrainingInfo, the tap only closes the popup and does
                // not open the inventory page.
                if (DataController.Instance.Player.TrainingInfo != null)
                {
                    PopUpLogic.Instance.ClosePopUp();
                    return;
                }
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, 12);
                break;
            case DailyQuestType.QD_EQUIPMENT_PRACTICE:
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, 0);
                break;
            case DailyQuestType.QD_FORMATION_PRACTICE:
                MenuLogic.Instance.SetMenu(MainMenu.Monster, 1);
                break;
            case DailyQuestType.QD_BUY_GOLD:
                PopUpLogic.Instance.OpenPopUp(4);
                return;
            case DailyQuestType.QD_SOUL_POINT_GACHA:
                MenuLogic.Instance.SetMenu(MainMenu.Gacha);
                break;
            case DailyQuestType.QD_Day_Dungeon:
                BattleMenuLogic.ActCategory = ContentsCategory.DailyDungeon;
                MenuLogic.Instance.SetMenu(MainMenu.Battle, 1);
                break;
            default:
                break;
        }

        // Every case that ends with break reaches this, including default, so unknown types just
        // close the popup.
        PopUpLogic.Instance.ClosePopUp();
	}
}
