/*
 * Drives the home screen's menu actions: it picks the top and left banners when the main home
 * submenu opens, and it handles banner clicks, mail, daily quest rewards and training. Most
 * actions call a network helper and then update the UI in its success callback, by reopening a
 * popup, refreshing HomeMainUI or resetting the home badge. Banner picks are kept in static
 * indices that point into DataController.Instance.Banners, so OnClickBanner acts on whatever
 * SetMenu last chose. Training calls depend on TrainingMonsterId being set before SetTraining
 * runs.
 */
using System;
using System.Linq;
using UnityEngine;

public class HomeMenuLogic : BaseMenuLogic
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no HomeMenuLogic component is
    /// alive.
    /// </summary>
    public static HomeMenuLogic Instance = null;
    /// <summary>
    /// Positions in DataController.Instance.Banners, not banner ids; they change only when SetMenu
    /// enters HomeMain.
    /// </summary>
    private static int _topBannerIndex = 0;
    private static int _leftBannerIndex = 0;
    /// <summary>
    /// Stored statically so other code can choose the monster before SetTraining sends it to the
    /// server.
    /// </summary>
    private static string _trainingMonsterId;

    #region Common

    public static string TrainingMonsterId
    {
        get { return _trainingMonsterId; }
        set { _trainingMonsterId = value; }
    }

    public static int TopBannerIndex
    {
        get { return _topBannerIndex; }
    }

    public static int LeftBannerIndex
    {
        get { return _leftBannerIndex; }
    }

    public static string _tickTileText;
    public static string _alarmText;
    #endregion

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Only HomeMain does extra work here; every submenu, HomeMain included, then goes through the
    /// base SetMenu.
    /// </summary>
    public override void SetMenu(int subMenu)
    {
        switch ((HomeMenu)subMenu)
        {
            case HomeMenu.HomeMain:
                // One Random serves both picks, so each banner draws a fresh key during the sort.
                var rand = new System.Random();
                // Ordering by a random key shuffles the active top banners, and FirstOrDefault
                // takes one of them. For example, if active top banners sit at positions 2 and 5,
                // the shuffle picks one and IndexOf returns 2 or 5 in the full list.
                _topBannerIndex = DataController.Instance.Banners.IndexOf(DataController.Instance.Banners.Where(l => l.BannerPosition == BannerInfo.Position.Top && l.OnBanner)
                                                                           .OrderBy(l => rand.Next()).FirstOrDefault());

                // Same pick as above, limited to active left-position banners.
                _leftBannerIndex = DataController.Instance.Banners.IndexOf(DataController.Instance.Banners.Where(l => l.BannerPosition == BannerInfo.Position.Left && l.OnBanner)
                                                                            .OrderBy(l => rand.Next()).FirstOrDefault());
                break;
        }
        base.SetMenu(subMenu);
    }

    public void ApplicationQuit(string resut)
    {
        Debug.Log("ApplicationQuit " + resut);
        Application.Quit();
    }

    /// <summary>
    /// Back does not leave the menu directly; the exit banner gets ApplicationQuit as its callback,
    /// so the app quits only if that callback is invoked.
    /// </summary>
    public override void BackMenu()
    {
        Debug.Log("BackMenu");

        PlugInManager.Instance.ShowExitBanner(ApplicationQuit);
    }

    public void GetDailyQuestReward(int questId)
    {
        // The popup and the badge refresh happen only in the success callback, after the server
        // confirms the reward.
        QuestNetwork.GetDailyQuestReward(
            questId,
            () =>
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.DailyQuestReward);
                // The badge stays lit while any cleared daily quest still has a reward or any mail
                // is unread; OpenMail uses the same test.
                MenuLogic.Instance.homeMenuBadge.SetBadge((DataController.Instance.DailyQuests.Values.Count(l => l.IsClear && l.HaveReward) > 0) || (DataController.Instance.Player.Mails.Values.Count(l => !l.IsRead) > 0));
                (subMenus[(int)HomeMenu.HomeMain].GetComponent<HomeMainUI>()).UpdateUI();
            });
    }

    /// <summary>
    /// The home UI and badge are refreshed before any popup opens, so they reflect the mail being
    /// opened.
    /// </summary>
    public void OpenMail(string mailId, bool havaGachaCoupon)
    {
        Debug.Log("OpenMail");

        (subMenus[(int)HomeMenu.HomeMain].GetComponent<HomeMainUI>()).UpdateUI();
        MenuLogic.Instance.homeMenuBadge.SetBadge((DataController.Instance.DailyQuests.Values.Count(l => l.IsClear && l.HaveReward) > 0) || (DataController.Instance.Player.Mails.Values.Count(l => !l.IsRead) > 0));

        if (havaGachaCoupon)
        {
            // With a gacha coupon, the current popup is closed and the mail popup is delayed until
            // the gacha animation finishes.
            PopUpLogic.Instance.ClosePopUp();

            // This only stores a callback; nothing opens until GachaLogic invokes it, and a later
            // assignment replaces it.
            GachaLogic.Instance.callAfterGachaAnimation = () =>
                {
                    PopUpLogic.Instance.OpenPopUp(
                        PopUpMenu.Mail,
                        mailId,
                        string.Empty,
                        new ButtonInfo(
                            "Receive",
                            ButtonType.PositiveButton,
                            () =>
                            {
                                // Receive marks the mail read on the server and returns to the
                                // mail list only on success.
                                MailNetwork.ReadMail(
                                    mailId,
                                    () =>
                                    {
                                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.MailList);
                                    });
                            }),
                        new ButtonInfo(
                            "Close",
                            ButtonType.NeutralButton,
                            () =>
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.MailList);
                            }));
                };
        }
        else
        {
            // Without a coupon, Confirm just goes back to the list, while Close deletes the mail.
            PopUpLogic.Instance.OpenPopUp(
                    PopUpMenu.Mail,
                    mailId,
                    string.Empty,
                    new ButtonInfo(
                        "Confirm",
                        ButtonType.PositiveButton,
                        () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.MailList);
                        }),
                    new ButtonInfo(
                        "Close",
                        ButtonType.NegativeButton,
                        () =>
                        {
                            DeleteMail(mailId);
                        }));
        }
    }

    public void DeleteMail(string mailId)
    {
        // The callback's flag picks the follow-up: a normal mail shows a confirmation message, and
        // a gacha mail just closes the popup.
        MailNetwork.DeleteMail(
                        mailId,
                        (isGacha) =>
                        {
                            if (!isGacha)
                            {
                                PopUpLogic.Instance.OpenPopUp(
                                    PopUpMenu.NormalMessage,
                                    LangaugeController.Instance.GetText("Confirm"),
                                    LangaugeController.Instance.GetText("ReceiveMailInfo"),
                                    new ButtonInfo(
                                        "Confirm",
                                        ButtonType.PositiveButton,
                                        () =>
                                        {
                                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.MailList);
                                        }));
                            }
                            else
                            {
                                PopUpLogic.Instance.ClosePopUp();
                            }
                        });
    }

    public void ReadMail(string mailId)
    {
        Debug.Log("ReadMail");

        MailNetwork.ReadMail(
            mailId,
            () =>
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.MailList);
            });
    }

    public void SetTraining(int trainingTime)
    {
        // Sends the static TrainingMonsterId, so it must be set first; the training room redraws
        // only after the server succeeds.
        HomeNetwork.SetTraining(
            TrainingMonsterId,
            trainingTime,
            () =>
            {
                (subMenus[(int)HomeMenu.HomeMain].gameObject.GetComponent<HomeMainUI>()).trainingRoom.SetTrainingRoom();
            });
    }

    public void EndTraining()
    {
        // The success callback is empty, so ending training does not refresh any UI here.
        HomeNetwork.EndTraining(() =>
        {
        });
    }

    public void CheckWantToEndTraining()
    {
        // Each status logs a different analytics tag before the same EndTraining call.
        switch (DataController.Instance.Player.TrainingInfo.isDone)
        {
            // Training still running needs confirmation, and only the negative button ends it;
            // Close uses the popup's default action.
            case TrainingStatus.Training:
                PopUpLogic.Instance.OpenPopUp(
                        PopUpMenu.NormalMessage,
                        LangaugeController.Instance.GetText("TitleEndTraning"),
                        LangaugeController.Instance.GetText("ContentEndTraning"),
                        new ButtonInfo(
                            "FinishTranning",
                            ButtonType.NegativeButton,
                            () =>
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.TRAINING, "BREAK");
                                EndTraining();
                            }),
                        new ButtonInfo(
                            LangaugeController.Instance.GetText("Close"),
                            ButtonType.NeutralButton,
                            PopUpLogic.Instance.DefaultButtonInfo.OnClickAction));
                break;

            // A finished or failed training ends at once without a prompt.
            case TrainingStatus.Done:
                TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.TRAINING, "NORMAL");
                EndTraining();
                break;
            case TrainingStatus.Fail:
                TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.TRAINING, "TIMEOVER");
                EndTraining();
                break;
        }
    }

    public void OnClickBanner(GameObject target)
    {
        // Any target whose name lacks "Top" is treated as the left banner.
        var bIndex = target.name.Contains("Top") ? _topBannerIndex : _leftBannerIndex;

        switch (DataController.Instance.Banners[bIndex].BannerType)
        {
            case BannerType.GoToLink:
                Application.OpenURL(DataController.Instance.Banners[bIndex].Link);
                break;
            case BannerType.GoToMenu:
                // Link holds a number cast to MainMenu; for example, Link "3" opens the MainMenu
                // value 3.
                MenuLogic.Instance.SetMenu((MainMenu)DataController.Instance.Banners[bIndex].Link.ToInt());
                break;
            case BannerType.SetMessagePopUp:
                // Link is passed as both the title and the message.
                PopUpLogic.Instance.OpenPopUp(
                    PopUpMenu.NormalMessage,
                    DataController.Instance.Banners[bIndex].Link,
                    DataController.Instance.Banners[bIndex].Link);
                break;
            case BannerType.SetCouponPopUp:
                PopUpLogic.Instance.OpenPopUp(
                PopUpMenu.Coupon);
                break;
            case BannerType.Ncucu:
                PlugInManager.Instance.CallTypePage(YD_SDK_PageType.EVENT);
                break;
            default:
                break;
        }
    }
}
