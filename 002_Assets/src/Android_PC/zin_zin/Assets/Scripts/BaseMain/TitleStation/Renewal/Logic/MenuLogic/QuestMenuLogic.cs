/*
 * Handles main-quest rewards. GetMainQuestReward sends the claim, applies the rewards and
 * quest-list updates from the reply, marks the quest Clear locally, and then calls OpenQuest to
 * show the quest popup again. OpenQuest chooses the popup buttons from the quest's current status,
 * so the order of those steps decides which buttons appear.
 */
using UnityEngine;

public class QuestMenuLogic : BaseMenuLogic
{
    //Variables
    public static QuestMenuLogic Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Only result codes 0 to 3 are handled. A non-zero error_code, or any other result_code, shows
    /// no popup and changes no state.
    /// </summary>
    public void GetMainQuestReward(int mainQuestId)
    {
        WWWForm form = new WWWForm();
        form.AddField("quest_id", mainQuestId);
        NetworkController.Instance.RequestToGameServer(Process.QUEST_REWARD, form, true,
            (result) =>
            {
                if (result["error_code"].ToString() == "0")
                {
                    switch (result["contents"]["result_code"].ToInt())
                    {
                        case 0:
                            RewardInfo.GetQuestRewards(result["contents"]["rewards"]);
                            // The status is set to Clear before OpenQuest runs below, so that
                            // popup opens in its no-button form.
                            DataController.Instance.Quests[mainQuestId].Status = CommonValue.QuestStatus.Clear;
                            
                                TapjoyContoroller.TrackEvent
                                (TapjoyEventCategoryType.QUEST,
                                TapjoyEventSubCategoryType.CLEAR_QUEST,
                                DataController.Instance.Quests[mainQuestId].Title);
							
                            DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                            DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);
                            Instance.OpenQuest(mainQuestId);

                            // Outside the Menu scene the reward is still applied, but sub-menu 0
                            // is not refreshed.
                            if (SceneController.Instance.CurrentScene == Scene.Menu)
                                Instance.subMenus[0].UpdateUI();
                            break;
                        case 1:
                            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleQuestRewardError"), LangaugeController.Instance.GetText("ContentQuestError1"),
                                                    new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); }),
                                                    null, null, null);
                            break;
                        case 2:
                            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleQuestRewardError"), LangaugeController.Instance.GetText("ContentQuestError2"),
                                                   new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); }),
                                                   null, null, null);
                            break;
                        case 3:
                            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleQuestRewardError"), LangaugeController.Instance.GetText("ContentQuestError3"),
                                                   new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); }),
                                                   null, null, null);
                            break;
                    }
                }
            });
    }

    /// <summary>
    /// Shows popup 7 with the quest id passed as a string. New and OnDoing quests get a Close
    /// button and a QuestShortcut button, while Clear or any other status gets none. Both buttons
    /// use the two-argument ButtonInfo constructor, so each takes the default popup action.
    /// </summary>
    public void OpenQuest(int mainQuestId)
    {
        switch (DataController.Instance.Quests[mainQuestId].Status)
        {
            case CommonValue.QuestStatus.New:
            case CommonValue.QuestStatus.OnDoing:
                PopUpLogic.Instance.OpenPopUp(7, mainQuestId.ToString(), string.Empty, new ButtonInfo("Close", ButtonType.NegativeButton), new ButtonInfo("QuestShortcut", ButtonType.PurpleButton), null, null);
                break;
            default:
                PopUpLogic.Instance.OpenPopUp(7, mainQuestId.ToString(), string.Empty, null, null, null, null);
                break;
        }


    }
    void OnDestroy()
    {
        // Clearing the static reference keeps later callers from reaching a destroyed object
        // through Instance.
        Instance = null;
        GameObject.Destroy(this);
    }
}
