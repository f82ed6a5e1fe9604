/*
 * Drives the PvP menu: checks decide whether the menu may open at all, a search request fills the
 * static BattlePvpUI.PvpEnemiLeaderDecks list with opponents, and an enter request starts a battle
 * against one of them. SetMenu is the entry point. Opening PvpMain calls SearchPvpTarget, which
 * only goes to the server while that list is empty, so the list works as a cache across visits. A
 * successful battle entry empties the list, which forces a fresh search the next time PvpMain
 * opens.
 */
using UnityEngine;
using LitJson;
using System;
using System.Text;

using JsonData = LitJson.JsonData;

public class PvpMenuLogic : BaseMenuLogic
{
    //Varbiales
    public static PvpMenuLogic Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The checks run in a fixed order and the first match ends the call. If the battle scene can't
    /// be entered, sub-menu 0 is shown instead of the one requested. Pending dialogs, just-cleared
    /// quests or just-opened quests each redirect to Home. Only after all of these does PvpMain
    /// trigger a search, and the sub-menu is shown at once with whatever opponent list is cached.
    /// </summary>
    public override void SetMenu(int subMenu)
    {
        if (!SceneController.Instance.CanMoveBattleScene())
        {
            base.SetMenu(0);
            return;
        }
        if (DataController.Instance.NextDialogIds.Count > 0)
        {
            SceneController.Instance.LoadMenuScene(new MoveScene(MainMenu.Home, 0));
            return;
        }
        if (DataController.Instance.JustClearQuestIds.Count > 0)
        {
            SceneController.Instance.LoadMenuScene(new MoveScene(MainMenu.Home, 0));
            return;
        }
        if (DataController.Instance.JustOpenQuestIds.Count > 0)
        {
            SceneController.Instance.LoadMenuScene(new MoveScene(MainMenu.Home, 0));
            return;
        }
        switch ((PvpMenu)subMenu)
        {
            case PvpMenu.PvpMain:
                // Returns at once when opponents are already cached; otherwise the reply comes
                // later and refreshes or reopens PvpMain.
                SearchPvpTarget();
                break;
        }
        base.SetMenu(subMenu);
    }

    public override void BackMenu()
    {
        // The parent screen is chosen from the sub-menu MenuLogic reports as current.
        switch ((PvpMenu)MenuLogic.Instance.CurrentSub)
        {
            case PvpMenu.PvpMain:
                MenuLogic.Instance.SetMenu(MainMenu.Battle);
                break;
            case PvpMenu.PvpRanking:
                MenuLogic.Instance.SetMenu(MainMenu.Pvp);
                break;
            default:
                base.BackMenu();
                break;
        }
    }

    /// <summary>
    /// Every non-zero error_code and every result_code above 4 lead to the generic error, whose
    /// confirm button returns to the FakeIntro scene.
    /// </summary>
    public void EnterPvpBattleClientVersion(int enemyId)
    {
        DataController.Instance.HelperInfo = null;
        WWWForm form = new WWWForm();
        form.AddField("enemy_id", enemyId);
        NetworkController.Instance.RequestToGameServer(Process.PVP_ENTER_CLI, form, true,
            (result) =>
            {
                if (result["error_code"].ToString() == "0")
                {
                    switch (result["contents"]["result_code"].ToInt())
                    {
                        case 0:
                            // Emptying the cached opponents here makes SearchPvpTarget fetch a new
                            // list the next time PvpMain opens.
                            BattlePvpUI.PvpEnemiLeaderDecks.Clear();

                            // BP is taken from next_battle_point in the reply, not decremented
                            // locally.
                            DataController.Instance.Player.Bp = result["contents"]["next_battle_point"].ToInt();
                            DataController.Instance.CurrentBattleInfo = new BattleInfo(result["contents"]);
                            DailyQuestInfo.UpdateDailyQuestInfo(result["contents"]["quest_daily"]);
                            // Battle info and daily quest data are stored before the scene load
                            // starts, so they are already in place when the coroutine runs.
                            SceneController.Instance.StartCoroutine("LoadScene", Scene.Battle);
                            break;
                        case 1: //Not enough BP
                            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitlePvpEnterError"), LangaugeController.Instance.GetText("TitlePvpEnterErrorBP"),
                                new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); }),
                                null, null, null);
                            break;
                        case 2:
                            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitlePvpEnterError"), LangaugeController.Instance.GetText("PVP_ENTER_CLIError3"),
                                new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); }),
                                null, null, null);
                            break;
                        case 3:
                            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitlePvpEnterError"), LangaugeController.Instance.GetText("PVP_ENTER_CLIError2"),
                                  new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); }),
                                  null, null, null);
                            break;
                        case 4://Battle Time
                            // The wait shown is measured to six minutes after pvp_start_time. For
                            // example, a start of 12:00:00 and a server time of 12:02:30 give a
                            // span of 3:30, so 3 goes into the message. Minutes is only the
                            // minutes component, so a span of 1:05:00 would show 5.
                            DateTime bTime = result["contents"]["pvp_time_info"]["pvp_start_time"].ToDateTime();
                            TimeSpan bts = (bTime.AddMinutes(6) - DataController.Instance.ServerNow);
                            StringBuilder sb = new StringBuilder();
                            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitlePvpEnterError"),
                                sb.AppendFormat(LangaugeController.Instance.GetText("PVP_ENTER_CLIError4"), bts.Minutes).ToString(),
                                new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); }),
                                null, null, null);
                            break;
                        default:
                            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                                                  new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro); }),
                                                                  null, null, null);
                            break;
                    }
                }
                else
                {
                    PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                                                  new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro); }),
                                                                  null, null, null);
                }
            });
    }

    /// <summary>
    /// isForce = true always sends the request; otherwise the request is sent only while the cached
    /// list is empty. Only result codes 0, 1 and 9 are handled, so other codes show nothing.
    /// </summary>
    public void SearchPvpTarget(bool isForce = false)
    {
        if (!isForce && BattlePvpUI.PvpEnemiLeaderDecks.Count > 0)
            return;

        WWWForm form = new WWWForm();
        NetworkController.Instance.RequestToGameServer(Process.PVP_SEARCH, form, true,
            (result) =>
            {
                if (result["error_code"].ToString() == "0")
                {
                    switch (result["contents"]["result_code"].ToInt())
                    {
                        case 0:
                            // The list is cleared before filling, so a forced search replaces the
                            // cached opponents instead of adding to them. An empty enemies array
                            // leaves the list empty, so the next plain call searches again.
                            BattlePvpUI.PvpEnemiLeaderDecks.Clear();
                            DataController.Instance.Player.PvpRank = result["contents"]["myrank"].ToInt();
                            for (int i = 0; i < result["contents"]["enemies"].Count; i++)
                            {
                                EnemyPlayerInfo temp = new EnemyPlayerInfo(result["contents"]["enemies"][i]);
                                BattlePvpUI.PvpEnemiLeaderDecks.Add(temp);
                                temp = null;
                            }
                            // The list is filled by this point. If opening PvpMain through
                            // MenuLogic leads back into SetMenu, its SearchPvpTarget call returns
                            // without sending a second request.
                            if (subMenus[(int)PvpMenu.PvpMain].gameObject.activeSelf)
                            {
                                subMenus[(int)PvpMenu.PvpMain].UpdateUI();
                            }
                            else
                            {
                                MenuLogic.Instance.SetMenu(MainMenu.Pvp, (int)PvpMenu.PvpMain);
                            }
                            break;
                        case 1:
                            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("NotenoughGoldToStage"),
                                                                                                                                    new ButtonInfo(LangaugeController.Instance.GetText("Buy"), ButtonType.PositiveButton, () =>
                                                                                                                                    {
                                                                                                                                        // Buy opens popup 4 on top of this one without
                                                                                                                                        // closing it.
                                                                                                                                        PopUpLogic.Instance.OpenPopUp(4);
                                                                                                                                    }),
                                                                                                                                    new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton, () =>
                                                                                                                                    {
                                                                                                                                        PopUpLogic.Instance.ClosePopUp();
                                                                                                                                    }), null, null);
                            break;
                        case 9:
                            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("LowTeamLevel"), null, null, null, null);
                            break;
                    }
                }
                else
                {
                    PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                                                         new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro); }),
                                                                         null, null, null);
                }
            });
    }
}
