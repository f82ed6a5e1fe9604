/*
 * Runs the gacha shop menu: a tap on a menu entry is checked against monster box space and the
 * player's soul stones, soul points or gold, and a confirmation popup is shown whose buttons call
 * the matching Do* method. Each Do* method closes that popup, posts a WWWForm to the game server
 * and, in its callback, branches on error_code and then on result_code. On success the callback
 * deducts the cost from the local player data, builds a list of RewardInfo, refreshes the first
 * sub menu, hands the list to GachaLogic and applies the quest changes. The static Instance is set
 * in Awake and cleared in OnDestroy. The subMenu field is written by OnClickMenu and read later by
 * the multi premium callback. STAMINA_REGEN_TIME sets the cooldown between free soul point pulls,
 * which OnClickMenu and DoSoulPointGacha both compute from the player's FreeSoulPointGacha record.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class GachaMenuLogic : BaseMenuLogic
{
    /// <summary>
    /// Set to this component in Awake and reset to null in OnDestroy, so it is null before Awake
    /// and after destruction. If several instances exist, the last one to run Awake is the one
    /// stored.
    /// </summary>
    public static GachaMenuLogic Instance;

    /// <summary>
    /// Written by OnClickMenu from the tapped object's name and read again in DoMultiPremiumGacha's
    /// success branch to choose the analytics subcategory. It keeps the last clicked entry until
    /// the next click that passes the monster box check.
    /// </summary>
    public GachaMenu subMenu;

    /// <summary>
    /// Ten minutes. A free soul point pull becomes available once this much server time has passed
    /// since FreeSoulPointGacha.RecentUpdateAt. For example, with RecentUpdateAt at 10:00 and
    /// ServerNow at 10:04, 10 − 4 leaves 6 minutes and the pull is not free; at 10:10 the remainder
    /// is zero and it is.
    /// </summary>
    private static System.TimeSpan STAMINA_REGEN_TIME = new System.TimeSpan(0, 10, 0);

    #region LifeCycle
    /// <summary>
    /// Registers the static Instance as early as possible so that other scripts can reach this
    /// logic once the object is loaded.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }
    #endregion

    /// <summary>
    /// Entry point for a tap on one of the gacha menu buttons. It only opens popups, and the actual
    /// purchase happens later in the button callbacks it wires up. The monster box check runs
    /// first, so a full box blocks every gacha type, including the gold one.
    /// </summary>
    public override void OnClickMenu(GameObject target)
    {
        //최대 몬스터 수 초과했을 때
        if (DataController.Instance.Player.Monsters.Count >= DataController.Instance.Player.MaxMonsterBox)
        {
            // The Buy button opens the inventory expansion popup through ShopNetwork, and
            // DefaultButtonInfo supplies the popup's second button.
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_EvenatCharacterGacha),
                    LangaugeController.Instance.GetText(TextType.TEXT_NeedtoAddMonsterBox), new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                    {
                        ShopNetwork.OpenAddInventoryPopUp();
                    }), PopUpLogic.Instance.DefaultButtonInfo);
            // Returning before the name is parsed leaves subMenu holding whatever the previous
            // successful click set.
            return;
        }

        // The tapped GameObject's name must spell a GachaMenu member, because the enum value is
        // taken straight from target.name.
        subMenu = CommonDataTypeExtension.ToEnum<GachaMenu>(target.name);

        Debug.Log(subMenu);

        // Only four GachaMenu values are handled. There is no default branch, so any other value
        // logs and does nothing.
        switch (subMenu)
        {
            case GachaMenu.EventGacha:
                // The event gacha is checked against the same single pull price as the premium
                // gacha. The "TenGacha" button appears whenever a single pull is affordable, and
                // DoMultiPremiumGacha then re-checks against the higher multi pull price.
                if (DataController.Instance.Player.SoulStone < CommonValue.SoulStoneForPremiumGacha)
                {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_EvenatCharacterGacha),
                        LangaugeController.Instance.GetText(TextType.TEXT_NotenoughSoulStoneCharacterInventory), new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop);
                        }), PopUpLogic.Instance.DefaultButtonInfo);
                }
                else
                {
                    // Offers a single event pull through DoEventGacha and a multi pull through
                    // DoMultiPremiumGacha with the event multi process. The body text comes from
                    // GetChatacterRecoverText.
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_EvenatCharacterGacha),
                        LangaugeController.Instance.GetChatacterRecoverText(TextType.TEXT_RecoverEventCharacterContent,
                            5, "Gacha"),
                                new ButtonInfo("Confirm", ButtonType.PositiveButton, DoEventGacha),
                                new ButtonInfo("TenGacha", ButtonType.PositiveButton, () =>
                                {
                                    DoMultiPremiumGacha(Process.SHOP_GACHA_EVENT_X);
                                }),
                                PopUpLogic.Instance.DefaultButtonInfo
                            );
                }
                break;
            // Same structure as the event branch, except that the shortage popup's Buy label is
            // localized through TEXT_Buy instead of the literal "Buy".
            case GachaMenu.PremiumGacha:
                if (DataController.Instance.Player.SoulStone < CommonValue.SoulStoneForPremiumGacha)
                {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_PremiumCharacterGacha),
                        LangaugeController.Instance.GetText(TextType.TEXT_NotenoughSoulStoneCharacterInventory), new ButtonInfo(
                        LangaugeController.Instance.GetText(TextType.TEXT_Buy), ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop);
                        }), PopUpLogic.Instance.DefaultButtonInfo);
                }
                else
                {
                    // Single pulls go to DoPremiumGacha. Multi pulls share DoMultiPremiumGacha
                    // with the event gacha and pass SHOP_GACHA_PREMIUM_X so that method can pick
                    // the premium title and skip schedule_id.
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_PremiumCharacterGacha), 
                        LangaugeController.Instance.GetChatacterRecoverText(TextType.TEXT_RecoverEventCharacterContent, 5, "Gacha"),
                        new ButtonInfo("Confirm", ButtonType.PositiveButton, DoPremiumGacha), 
                        new ButtonInfo("TenGacha", ButtonType.PositiveButton, () =>
                        {
                            DoMultiPremiumGacha(Process.SHOP_GACHA_PREMIUM_X);
                        }),
                        PopUpLogic.Instance.DefaultButtonInfo
                        );
                }
                break;
            case GachaMenu.SoulPointGacha:
                
                // Becomes true only when today's free pull is not used yet and the ten minute
                // cooldown has fully elapsed. Otherwise the paid soul point checks below apply.
                var canFreeSoulPointGacha = false;

                if (DataController.Instance.Player.FreeSoulPointGacha.IsDoneToday == false)
                {
                    // Remaining cooldown is the regen time minus the time elapsed since the last
                    // free pull. It goes negative once more than ten minutes have passed, which
                    // the <= Zero test also treats as ready.
                    var regenCountTime = STAMINA_REGEN_TIME - (DataController.Instance.ServerNow - DataController.Instance.Player.FreeSoulPointGacha.RecentUpdateAt);
                    canFreeSoulPointGacha = regenCountTime <= System.TimeSpan.Zero;
                }

                // In the free path only a single pull is offered, and no soul point balance is
                // checked because the server decides whether the pull is free.
                if (canFreeSoulPointGacha)
                {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_SoulPointGacha),
                            LangaugeController.Instance.GetText(TextType.TEXT_SoulPointGacha), new ButtonInfo("Confirm", ButtonType.PositiveButton, DoSoulPointGacha), PopUpLogic.Instance.DefaultButtonInfo);
                }
                else
                {
                    // The paid thresholds match the local deductions in the pull methods: 2000 in
                    // DoMultiSoulPointGacha and 200 in DoSoulPointGacha. At 2000 or more both
                    // buttons appear. Below 200 only a message is shown. For example, a balance of
                    // 1500 falls to the final else and gets the single pull only.
                    if (DataController.Instance.Player.SoulPoint >= 2000)
                    {
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_SoulPointGacha), LangaugeController.Instance.GetSoulPointRecoverText(TextType.TEXT_RecoverSoulPointContent,
                            200, "Gacha"), new ButtonInfo("Confirm", ButtonType.PositiveButton, DoSoulPointGacha),
                            new ButtonInfo("TenGacha", ButtonType.PositiveButton, DoMultiSoulPointGacha), PopUpLogic.Instance.DefaultButtonInfo);
                    }
                    else if(DataController.Instance.Player.SoulPoint < 200)  
                    {
                        // No pull button here, only the default button, so the player cannot start
                        // a paid soul point pull with fewer than 200 points.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_SoulPointGacha),
                       LangaugeController.Instance.GetText(TextType.TEXT_NotenoughSoulPoint), PopUpLogic.Instance.DefaultButtonInfo);
                    }
                    else
                    {
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_SoulPointGacha), LangaugeController.Instance.GetSoulPointRecoverText(TextType.TEXT_RecoverSoulPointContent,
                            200, "Gacha"), new ButtonInfo("Confirm", ButtonType.PositiveButton, DoSoulPointGacha), PopUpLogic.Instance.DefaultButtonInfo);
                    }
                }
                break;
            case GachaMenu.GoldGacha:
                // Gold is checked against the single pull price only. When it is enough, the
                // separate GoldGacha popup is opened instead of a confirmation message.
                if (DataController.Instance.Player.Gold < CommonValue.GoldOneGacha)
                {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_GoldCharacterGacha),
                        LangaugeController.Instance.GetText(TextType.TEXT_NotenoughGold), new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
                        }), PopUpLogic.Instance.DefaultButtonInfo);
                }
                else
                {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldGacha);
                }

                break;
        }
    }

    /// <summary>
    /// Callback of the event "Confirm" button. It re-checks soul stones because the balance may
    /// have changed since the confirmation opened, and it reports the exact shortfall. For example,
    /// with a price of 300 and a balance of 120, the message is formatted with 180.
    /// </summary>
    void DoEventGacha()
    {
        if (DataController.Instance.Player.SoulStone < CommonValue.SoulStoneForPremiumGacha)
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_PremiumCharacterGacha),
                        string.Format(LangaugeController.Instance.GetText(TextType.TEXT_NotEnoughSoulStoneToGacha), CommonValue.SoulStoneForPremiumGacha - DataController.Instance.Player.SoulStone),
                        new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop);
                        }), PopUpLogic.Instance.DefaultButtonInfo);
            return;
        }

        // Closes the confirmation before the request so the result or error popup opens on its
        // own.
        PopUpLogic.Instance.ClosePopUp();

        var form = new WWWForm();
        // The event pull is tied to the currently opened event schedule, whose id the player data
        // provides.
        form.AddField("schedule_id", DataController.Instance.Player.GetOpenedEventGachaScheduleId());

        // The lambda runs when the server answers. Everything below uses the JSON response and not
        // the values checked earlier on the client.
        NetworkController.Instance.RequestToGameServer(Process.SHOP_GACHA_EVENT, form, true, result =>
        {
            // error_code is compared as the string "0". Any other value is treated as a failure
            // and sends the player back to the FakeIntro scene.
            if (result["error_code"].ToString() == "0")
            {
                // As the messages below show: 0 is success, 1 means too few soul stones, 2 means
                // the monster box is full and 3 means no event gacha is open. Any other code shows
                // nothing.
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        // The flag is set before the local updates and the animation start below.
                        DataController.Instance.OnWait = true;
                        // The client subtracts the price itself, so the local balance depends on
                        // CommonValue matching the server price.
                        DataController.Instance.Player.SoulStone -= CommonValue.SoulStoneForPremiumGacha;
                        TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.SHOP, TapjoyEventSubCategoryType.CHARACTERGACHA_EVENT, "ONE");
                        // Parses the single pull from the response contents. It is wrapped in a
                        // one-element list because PlayRare takes a list, the same type the multi
                        // pull passes.
                        var evenGachaAnswer = RewardInfo.GetGachaResult(result["contents"]);
                        // Refreshed after the deduction so the first sub menu shows the reduced
                        // balance.
                        this.subMenus[0].UpdateUI();
                        var gachaList = new List<RewardInfo>();
                        gachaList.Add(evenGachaAnswer);
                        // Soul stone pulls use PlayRare, while gold and soul point pulls use
                        // PlayNormal.
                        GachaLogic.Instance.PlayRare(gachaList);
                        // completed_quests and opened_quests are applied after every successful
                        // pull in this file so quest state follows the purchase.
                        DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                        DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);
                        break;
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_EvenatCharacterGacha),
                    LangaugeController.Instance.GetText(TextType.TEXT_NotenoughSoulStoneCharacterInventory), new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                    {
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop);
                    }), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_EvenatCharacterGacha),
                    LangaugeController.Instance.GetText(TextType.TEXT_NeedtoAddMonsterBox), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        ShopNetwork.OpenAddInventoryPopUp();
                    }), PopUpLogic.Instance.DefaultButtonInfo);
                        // The wording says to add monster box space, which the Confirm button
                        // starts through ShopNetwork.
                        break;
                    case 3:
                        // Reached when the server reports no open event gacha, for example when
                        // the schedule ended after the menu was opened.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_EvenatCharacterGacha),
                       LangaugeController.Instance.GetText(TextType.TEXT_NotEventGachaOpend), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                }

            }

            else
            {
                // The only button closes this popup and sends LoadScene with FakeIntro to
                // SceneController, restarting from that scene.
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_TitleError),
                                                    LangaugeController.Instance.GetText(TextType.TEXT_ErrorContent), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                                                    {
                                                        PopUpLogic.Instance.ClosePopUp();
                                                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                                    }));
            }
        });
    }

    /// <summary>
    /// Single gold pull. It is public, unlike the soul stone and soul point methods, so it can be
    /// invoked from outside this class. No fields are added to the form, so the request carries
    /// only the process.
    /// </summary>
    public void DoGoldOneGacha()
    {
        if (DataController.Instance.Player.Gold < CommonValue.GoldOneGacha)
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_GoldCharacterGacha),
                        LangaugeController.Instance.GetText(TextType.TEXT_NotenoughGold), new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
                        }), PopUpLogic.Instance.DefaultButtonInfo);
            return;
        }

        PopUpLogic.Instance.ClosePopUp();

        var form = new WWWForm();

        NetworkController.Instance.RequestToGameServer(Process.SHOP_GACHA_GOLD, form, true, result =>
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        DataController.Instance.OnWait = true;
                        // The gold price is subtracted locally only after the server returns
                        // result_code 0.
                        DataController.Instance.Player.Gold -= CommonValue.GoldOneGacha;
                        var evenGachaAnswer = RewardInfo.GetGachaResult(result["contents"]);
                        this.subMenus[0].UpdateUI();
                        var gachaList = new List<RewardInfo>();
                        gachaList.Add(evenGachaAnswer);
                        GachaLogic.Instance.PlayNormal(gachaList);
                        DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                        DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);
                        break;
                    case 1:
                        // This popup passes only the Buy button and fills the remaining button
                        // slots with null instead of DefaultButtonInfo.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_GoldCharacterGacha),
                        LangaugeController.Instance.GetText(TextType.TEXT_NotenoughGold), new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
                        }), null, null, null);
                        break;
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_GoldCharacterGacha),
                    LangaugeController.Instance.GetText(TextType.TEXT_NeedtoAddMonsterBox), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        ShopNetwork.OpenAddInventoryPopUp();
                    }), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                }
            }

            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_TitleError),
                                                    LangaugeController.Instance.GetText(TextType.TEXT_ErrorContent), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                                                    {
                                                        PopUpLogic.Instance.ClosePopUp();
                                                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                                    }));
            }
        });
    }

    /// <summary>
    /// Multi gold pull, checked against the multi price. It follows the single gold flow, except
    /// that results come from the contents.gacha array.
    /// </summary>
    public void DoGoldMultyGaCha()
    {
        if (DataController.Instance.Player.Gold < CommonValue.GoldMultyGacha)
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_GoldCharacterGacha),
                        LangaugeController.Instance.GetText(TextType.TEXT_NotenoughGold), new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
                        }), PopUpLogic.Instance.DefaultButtonInfo);
            return;
        }

        PopUpLogic.Instance.ClosePopUp();

        var form = new WWWForm();

        // In this callback only an error_code of "0" is handled. Any other value leaves the screen
        // as it is.
        NetworkController.Instance.RequestToGameServer(Process.SHOP_GACHA_GOLD_X, form, true, result =>
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        DataController.Instance.OnWait = true;
                        // The whole multi price is deducted once, not once per result.
                        DataController.Instance.Player.Gold -= CommonValue.GoldMultyGacha;
                        var gachaList = new List<RewardInfo>();

                        // One RewardInfo is built per element of contents.gacha, in server order.
                        // An empty array gives an empty list, which is still passed to PlayNormal.
                        for (int i = 0; i < result["contents"]["gacha"].Count; i++)
                        {
                            var evenGachaAnswer = RewardInfo.GetGachaResult(result["contents"]["gacha"][i]);
                            gachaList.Add(evenGachaAnswer);
                        }

                        this.subMenus[0].UpdateUI();

                        GachaLogic.Instance.PlayNormal(gachaList);

                        DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                        DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);
                        break;
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_GoldCharacterGacha),
                        LangaugeController.Instance.GetText(TextType.TEXT_NotenoughGold), new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
                        }), null, null, null);
                        break;
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_GoldCharacterGacha),
                    LangaugeController.Instance.GetText(TextType.TEXT_NeedtoAddMonsterBox), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        ShopNetwork.OpenAddInventoryPopUp();
                    }), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                }
            }
        });
    }


    /// <summary>
    /// Callback of the premium "Confirm" button, with the same local re-check and shortfall message
    /// as DoEventGacha.
    /// </summary>
    void DoPremiumGacha()
    {
        if (DataController.Instance.Player.SoulStone < CommonValue.SoulStoneForPremiumGacha)
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_PremiumCharacterGacha),
                        string.Format(LangaugeController.Instance.GetText(TextType.TEXT_NotEnoughSoulStoneToGacha), CommonValue.SoulStoneForPremiumGacha - DataController.Instance.Player.SoulStone),
                        new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop);
                        }), PopUpLogic.Instance.DefaultButtonInfo);
            return;
        }

        PopUpLogic.Instance.ClosePopUp();

        var form = new WWWForm();

        Process process;

        // While quest 3000114 is New or OnDoing, the request goes to SHOP_GACHA_PARTICULAR with
        // particular_type 1 instead of the normal premium process. Any other status uses
        // SHOP_GACHA_PREMIUM.
        if (DataController.Instance.Quests[3000114].Status == CommonValue.QuestStatus.New ||
               DataController.Instance.Quests[3000114].Status == CommonValue.QuestStatus.OnDoing)
        {
            process = Process.SHOP_GACHA_PARTICULAR;
            form.AddField("particular_type", 1);
        }
        else
        {
            process = Process.SHOP_GACHA_PREMIUM;
        }

        // user_id is sent for both processes. It is added after the branch so that both forms
        // carry it.
        form.AddField("user_id", DataController.Instance.Player.Id);

        NetworkController.Instance.RequestToGameServer(process, form, true, result =>
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        DataController.Instance.OnWait = true;
                        TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.CHARACTERGACHA_PREMIUM, "ONE");
                        // The same price constant is deducted whether the particular or the normal
                        // premium process was used.
                        DataController.Instance.Player.SoulStone -= CommonValue.SoulStoneForPremiumGacha;
                        var premiumGachaAnswer = RewardInfo.GetGachaResult(result["contents"]);
                        this.subMenus[0].UpdateUI();      
                        var gachaList = new List<RewardInfo>();
                        gachaList.Add(premiumGachaAnswer);
                        // The success path matches the event single pull: one parsed result, a sub
                        // menu refresh, the rare animation and then the quest updates.
                        GachaLogic.Instance.PlayRare(gachaList);
                        DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                        DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);
                        break;
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_PremiumCharacterGacha),
                    LangaugeController.Instance.GetText(TextType.TEXT_NotenoughSoulStoneCharacterInventory), new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                    {
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop);
                    }), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_PremiumCharacterGacha),
                    LangaugeController.Instance.GetText(TextType.TEXT_NeedtoAddMonsterBox), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        ShopNetwork.OpenAddInventoryPopUp();
                    }), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                }

            }

            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_TitleError),
                                                    LangaugeController.Instance.GetText(TextType.TEXT_ErrorContent), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                                                    {
                                                        PopUpLogic.Instance.ClosePopUp();
                                                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                                    }));
            }
        });
    }

    /// <summary>
    /// Shared multi pull for the premium and event gachas. multiGachaType is the process to
    /// request, and it also picks the popup title: the premium title for SHOP_GACHA_PREMIUM_X and
    /// the event title for anything else.
    /// </summary>
    void DoMultiPremiumGacha(Process multiGachaType)
    {
        // Checked against the multi price, which can fail even though OnClickMenu only required
        // the single pull price to show the button.
        if (DataController.Instance.Player.SoulStone < CommonValue.SoulStoneForMultiPremiumGacha)
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(multiGachaType == Process.SHOP_GACHA_PREMIUM_X ? TextType.TEXT_PremiumCharacterGacha : TextType.TEXT_EvenatCharacterGacha),
                string.Format(LangaugeController.Instance.GetText(TextType.TEXT_NotEnoughSoulStoneToGacha), CommonValue.SoulStoneForMultiPremiumGacha - DataController.Instance.Player.SoulStone),
                new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop);
                }), PopUpLogic.Instance.DefaultButtonInfo);
            return;
        }

        PopUpLogic.Instance.ClosePopUp();

        var form = new WWWForm();

        // Only the event multi pull sends schedule_id, matching what DoEventGacha sends for a
        // single event pull.
        if (multiGachaType == Process.SHOP_GACHA_EVENT_X)
        {
            form.AddField("schedule_id", DataController.Instance.Player.GetOpenedEventGachaScheduleId());
        }

        NetworkController.Instance.RequestToGameServer(multiGachaType, form, true, result =>
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        // The analytics subcategory is chosen from the last clicked subMenu and
                        // not from multiGachaType. Any other subMenu value tracks nothing.
                        switch (this.subMenu)
                        {
                            case GachaMenu.PremiumGacha:
                                TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.SHOP, TapjoyEventSubCategoryType.CHARACTERGACHA_PREMIUM, "ELEVEN");
                                break;
                            case GachaMenu.EventGacha:
                                TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.SHOP, TapjoyEventSubCategoryType.CHARACTERGACHA_EVENT, "ELEVEN");
                                break;
                        }

                        DataController.Instance.OnWait = true;
                        // The multi price is deducted once for the whole batch.
                        DataController.Instance.Player.SoulStone -= CommonValue.SoulStoneForMultiPremiumGacha;

                        var gachaList = new List<RewardInfo>();

                        // Each entry of contents.gacha becomes one RewardInfo in the order
                        // received, and all of them are shown in one PlayRare call.
                        for (int i = 0; i < result["contents"]["gacha"].Count; i++)
                        {
                            var evenGachaAnswer = RewardInfo.GetGachaResult(result["contents"]["gacha"][i]);                          
                            gachaList.Add(evenGachaAnswer);
                        }

                        this.subMenus[0].UpdateUI();
                        
                        GachaLogic.Instance.PlayRare(gachaList);

                        DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                        DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);
                        break;
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(multiGachaType == Process.SHOP_GACHA_PREMIUM_X ? TextType.TEXT_PremiumCharacterGacha : TextType.TEXT_EvenatCharacterGacha),
                            LangaugeController.Instance.GetText(TextType.TEXT_NotenoughSoulStoneCharacterInventory), new ButtonInfo("Buy", ButtonType.PositiveButton, () =>
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop);
                            }), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(multiGachaType == Process.SHOP_GACHA_PREMIUM_X ? TextType.TEXT_PremiumCharacterGacha : TextType.TEXT_EvenatCharacterGacha),
                            LangaugeController.Instance.GetText(TextType.TEXT_NeedtoAddMonsterBox), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                        {
                            ShopNetwork.OpenAddInventoryPopUp();
                        }), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                    // The same "no event open" case as the single event pull. It shows no shop
                    // button, only the default one.
                    case 3:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(multiGachaType == Process.SHOP_GACHA_PREMIUM_X ? TextType.TEXT_PremiumCharacterGacha : TextType.TEXT_EvenatCharacterGacha),
                       LangaugeController.Instance.GetText(TextType.TEXT_NotEventGachaOpend), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                }

            }

            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_TitleError),
                                                    LangaugeController.Instance.GetText(TextType.TEXT_ErrorContent), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                                                    {
                                                        PopUpLogic.Instance.ClosePopUp();
                                                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                                    }));
            }
        });
    }

    /// <summary>
    /// Single soul point pull, used for both the free and the paid case. There is no local balance
    /// check here: OnClickMenu already gated the buttons, and the response decides whether the pull
    /// was free.
    /// </summary>
    void DoSoulPointGacha()
    {
        PopUpLogic.Instance.ClosePopUp();

        var form = new WWWForm();

        Process process;

        // While quest 3000110 is New or OnDoing, the request uses SHOP_GACHA_PARTICULAR with
        // particular_type 0, the same process as the premium quest path but a different type
        // value.
        if (DataController.Instance.Quests[3000110].Status == CommonValue.QuestStatus.New ||
                DataController.Instance.Quests[3000110].Status == CommonValue.QuestStatus.OnDoing)
        {
            process = Process.SHOP_GACHA_PARTICULAR;
            form.AddField("particular_type", 0);
        }
        else
        {
            process = Process.SHOP_GACHA_SOULPOINT;
        }

        NetworkController.Instance.RequestToGameServer(process, form, true, result =>
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        DataController.Instance.OnWait = true;
                        // Stays false unless the response marks the pull as free. False means the
                        // paid branch below deducts 200.
                        bool isFree = false;

                        // Scans check_daily for the entry whose check_index is 1, which holds the
                        // free soul point pull state. If no such entry exists, the pull is treated
                        // as paid.
                        for (int i = 0; i < result["contents"]["check_daily"].Count; i++)
                        {
                            if (result["contents"]["check_daily"][i]["check_index"].ToInt() == 1)
                            {
                                // free == 1 means the server granted the pull without cost. The
                                // stored progress and timestamp are then updated.
                                isFree = result["contents"]["check_daily"][i]["free"].ToInt() == 1;

                                if (isFree == true)
                                {
                                    DataController.Instance.Player.FreeSoulPointGacha.CurrentProgress = result["contents"]["check_daily"][i]["check_progress"].ToInt();
                                    // Setting RecentUpdateAt to ServerNow restarts the ten minute
                                    // cooldown that OnClickMenu and the badge code below both
                                    // measure against.
                                    DataController.Instance.Player.FreeSoulPointGacha.RecentUpdateAt = DataController.Instance.ServerNow;
                                }
                            }
                        }
                        
                        if (isFree == false)
                        {
                            // The paid cost of 200 matches the threshold used in OnClickMenu.
                            DataController.Instance.Player.SoulPoint -= 200;
                            TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.SHOP, TapjoyEventSubCategoryType.CHARACTERGACHA_FREE, "NOTFREE");
                        }
                        else
                        {
                            TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.SHOP, TapjoyEventSubCategoryType.CHARACTERGACHA_FREE, "FREE");
                            // Turns the gacha badge off when the free pulls are used up for today.
                            // Otherwise it recomputes the cooldown and shows the badge only once
                            // the cooldown has elapsed.
                            if(DataController.Instance.Player.FreeSoulPointGacha.IsDoneToday)
                            {
                                MenuLogic.Instance.gachaBadge.SetBadge(0);
                            }
                            else
                            {
                                MenuLogic.Instance.gachaBadge.SetBadge(0);
                                // RecentUpdateAt was just set to ServerNow above, so the elapsed
                                // time is close to zero and about ten minutes remain. On this path
                                // the badge ends at 0.
                                var regenCountTime = STAMINA_REGEN_TIME - (DataController.Instance.ServerNow - DataController.Instance.Player.FreeSoulPointGacha.RecentUpdateAt);
                                if (regenCountTime <= System.TimeSpan.Zero)
                                {
                                    MenuLogic.Instance.gachaBadge.SetBadge(1);
                                }
                                else
                                {
                                    MenuLogic.Instance.gachaBadge.SetBadge(0);
                                }
                            }
                            
                        }

                        // The result is parsed from contents whether the pull was free or paid.
                        var soulPointGachaAnswer = RewardInfo.GetGachaResult(result["contents"]);
                        this.subMenus[0].UpdateUI();
                        var gachaList = new List<RewardInfo>();
                        gachaList.Add(soulPointGachaAnswer);
                        GachaLogic.Instance.PlayNormal(gachaList);
                        DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                        DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);
                        // Soul point pulls also feed the daily quest data, which the soul stone
                        // and gold pulls in this file do not.
                        DailyQuestInfo.UpdateDailyQuestInfo(result["contents"]["quest_daily"]);
                        break;
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_SoulPointGacha),
                    LangaugeController.Instance.GetText(TextType.TEXT_NotenoughSoulPoint), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_SoulPointGacha),
                    LangaugeController.Instance.GetText(TextType.TEXT_NeedtoAddMonsterBox), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        ShopNetwork.OpenAddInventoryPopUp();
                    }), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                }
            }

            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_TitleError),
                                                    LangaugeController.Instance.GetText(TextType.TEXT_ErrorContent), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                                                    {
                                                        PopUpLogic.Instance.ClosePopUp();
                                                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                                    }));
            }
        });
    }

    /// <summary>
    /// Paid ten pull with soul points. It is offered only from the branch in OnClickMenu that
    /// requires at least 2000 points, and it has no free pull handling.
    /// </summary>
    void DoMultiSoulPointGacha()
    {
        PopUpLogic.Instance.ClosePopUp();

        var form = new WWWForm();

        // The form is sent empty. No quest check selects another process here, unlike in the
        // single soul point pull.
        NetworkController.Instance.RequestToGameServer(Process.SHOP_GACHA_SOULPOINT_X, form, true, result =>
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        DataController.Instance.OnWait = true;
                        // Deducts 2000 locally once for the batch, the same figure OnClickMenu
                        // uses to decide whether the ten pull button is shown.
                        DataController.Instance.Player.SoulPoint -= 2000;
                        var gachaList = new List<RewardInfo>();

                        // Builds one RewardInfo per element of contents.gacha and plays them all
                        // with PlayNormal in one call.
                        for (int i = 0; i < result["contents"]["gacha"].Count; i++)
                        {
                            var soulPointGachaAnswer = RewardInfo.GetGachaResult(result["contents"]["gacha"][i]);
                            gachaList.Add(soulPointGachaAnswer);
                        }

                        this.subMenus[0].UpdateUI();

                        GachaLogic.Instance.PlayNormal(gachaList);

                        DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                        DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);
                        // The daily quest data is updated here just as after a single soul point
                        // pull.
                        DailyQuestInfo.UpdateDailyQuestInfo(result["contents"]["quest_daily"]);
                        break;
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_SoulPointGacha),
                    LangaugeController.Instance.GetText(TextType.TEXT_NotenoughSoulPoint), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_SoulPointGacha),
                    LangaugeController.Instance.GetText(TextType.TEXT_NeedtoAddMonsterBox), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        ShopNetwork.OpenAddInventoryPopUp();
                    }), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                }
            }

            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(TextType.TEXT_TitleError),
                                                    LangaugeController.Instance.GetText(TextType.TEXT_ErrorContent), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                                                    {
                                                        PopUpLogic.Instance.ClosePopUp();
                                                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                                    }));
            }
        });
    }

    #region LifeCycle
    /// <summary>
    /// Clearing Instance keeps other scripts from reaching a destroyed component through the static
    /// field.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
        Destroy(this);
    }
    #endregion
}
