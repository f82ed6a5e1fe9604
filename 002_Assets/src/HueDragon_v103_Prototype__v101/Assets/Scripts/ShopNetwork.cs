/*
 * Client-side shop actions: each one posts a WWWForm to the game server through
 * NetworkController.Instance.RequestToGameServer and handles the JSON reply in a delegate. Every
 * delegate first compares the error-code field with CommonValue.ErrorCode_Normal and then switches
 * on a numeric result code read from the contents object. Code 0 applies the purchase to the
 * locally held DataController.Instance.Player and store lists and opens the matching popup; in
 * most methods the other codes open message popups. Purchases that need confirmation check soul
 * stones locally, show a confirm popup, and send the request only from that popup's positive
 * button. The store lists that GetStoreItem builds are the same lists StoreRefresh replaces and
 * BuyStoreItem marks as sold out.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Holds only static methods and no fields, so all the state these methods read or change lives in
/// DataController, CommonValue and the popup and UI singletons they reach through Instance.
/// </summary>
public class ShopNetwork
{
    //Send VipCover Toggle result to server
    public static void VipCoverOnOff(int OnOff)
    {
        // The form carries one field, is_show_vip_cover, and OnOff is sent exactly as given, with
        // no range check here.
        WWWForm networkForm = new WWWForm();
        networkForm.AddField("is_show_vip_cover", OnOff);

        // The delegate is the only place the local flag changes, so Player.IsShowVipCover keeps
        // its old value until a reply arrives and is accepted.
        NetworkController.Instance.RequestToGameServer(Process.ACCOUNT_ON_OFF_VIP_GRADE, networkForm, true, delegate(JsonData result)
        {
            // Only the error-code field decides between the normal path and the error popup; the
            // contents object is not read at all on the error path.
            if (result[CommonValue.JsonKey_ErrorCode].ToString() == CommonValue.ErrorCode_Normal)
            {
                var resultCode = result[CommonValue.JsonKey_Contents][CommonValue.JsonKey_ResultCode].ToInt();
                // Any non-zero result code leaves the local flag untouched and shows nothing to
                // the player, so a rejected toggle is silent on the client.
                if (resultCode != 0) { return; }

                // Only the value 1 turns the cover on; every other value turns it off. For
                // example, OnOff 1 gives true, while 0 or 2 both give false, even though the
                // server was sent the raw number.
                DataController.Instance.Player.IsShowVipCover = OnOff == 1;               
            }
            else
            {
                // The error popup has a single Confirm button, and that button's action both
                // closes the popup and sends the player to Scene.FakeIntro, so acknowledging a
                // failed request always leaves the current scene.
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,
                                              LangaugeController.Instance.GetText(LangaugeInfomation.TitleError),
                                              LangaugeController.Instance.GetText(LangaugeInfomation.ErrorContent),
                                              new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () =>
                                                             {
                                                                 PopUpLogic.Instance.ClosePopUp();
                                                                 // Unity's SendMessage calls the method whose name is
                                                                 // held in ActiveMethodName_LoadScene on the
                                                                 // SceneController's GameObject, passing
                                                                 // Scene.FakeIntro as the argument; renaming that
                                                                 // method without updating the constant makes the
                                                                 // call fail silently.
                                                                 SceneController.Instance.SendMessage(CommonValue.ActiveMethodName_LoadScene, Scene.FakeIntro);
                                                             })
                );
            }
        });
    }

    //Open Recover Battle Point PopUp
    public static void OpenRecoverBpPopUp()
    {
        // The form has no fields, so the request is identified only by
        // Process.ACCOUNT_RECOVER_BATTLE_POINT.
        WWWForm networkForm = new WWWForm();

        NetworkController.Instance.RequestToGameServer(Process.ACCOUNT_RECOVER_BATTLE_POINT, networkForm, true, delegate(JsonData result)
        {
            if (result[CommonValue.JsonKey_ErrorCode].ToString() == CommonValue.ErrorCode_Normal)
            {
                // The switch handles result codes 0, 1 and 2; any other code falls through with no
                // local change and no popup.
                var resultCode = result[CommonValue.JsonKey_Contents][CommonValue.JsonKey_ResultCode].ToInt();
                switch (resultCode)
                {
                    case 0:
                        // The client adjusts its own Player copy instead of reading new values
                        // from the reply: it subtracts CommonValue.SoulStoneForBpRecovery and
                        // fills Bp to MaxBp. For example, with Bp at 3 and MaxBp at 20, Bp becomes
                        // 20 whatever the remaining gap was.
                        DataController.Instance.Player.SoulStone -= CommonValue.SoulStoneForBpRecovery;
                        DataController.Instance.Player.Bp = DataController.Instance.Player.MaxBp;

                        //Report BpRecovery with Tapjoy
                        TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.SHOP, TapjoyEventSubCategoryType.RECOVERY_BP, 0);
                        // The success popup is opened without button infos, so it relies on
                        // whatever default buttons OpenPopUp uses for that overload.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.SuccessBuy),
						                              LangaugeController.Instance.GetText(LangaugeInfomation.SuccessRecoverBP));
                        break;

                    case 1:
                        // Result code 1 is the not-enough-soul-stones case: Confirm opens the
                        // SoulStoneShop popup, and the second button is the shared
                        // DefaultButtonInfo.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.FailBuyBp),
                                                      LangaugeController.Instance.GetText(LangaugeInfomation.FailBuyStaminaBySoulStone),
                                                      new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop); }),
                                                      PopUpLogic.Instance.DefaultButtonInfo);
                        break;

                    case 2:
                        // Result code 2 reports that battle points are already full; nothing in
                        // Player is changed on this path.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.FailBuyBp),
                                                      LangaugeController.Instance.GetText(LangaugeInfomation.AlreadyMaxBP));
                        break;
                }
            }
            else
            {
                // Same error handling as the other account requests: one Confirm button that
                // closes the popup and loads Scene.FakeIntro.
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,
                                              LangaugeController.Instance.GetText(LangaugeInfomation.TitleError),
                                              LangaugeController.Instance.GetText(LangaugeInfomation.ErrorContent),
                                              new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () =>
                                                             {
                                                                 PopUpLogic.Instance.ClosePopUp();
                                                                 SceneController.Instance.SendMessage(CommonValue.ActiveMethodName_LoadScene, Scene.FakeIntro);
                                                             })
                );
            }
        });

        // This ClosePopUp runs as soon as RequestToGameServer returns, not from inside the
        // delegate, so the popup that triggered the recovery is closed independently of the reply;
        // the result popups are opened later from the delegate.
        PopUpLogic.Instance.ClosePopUp();
    }

    //Open Recover Stamina PopUp
    public static void OpenRecoverStaminaPopUp()
    {
        // The empty form means the request is identified only by Process.ACCOUNT_RECOVER_STAMINA.
        WWWForm networkForm = new WWWForm();

        NetworkController.Instance.RequestToGameServer(Process.ACCOUNT_RECOVER_STAMINA, networkForm, true, delegate(JsonData result)
        {
            if (result[CommonValue.JsonKey_ErrorCode].ToString() == CommonValue.ErrorCode_Normal)
            {
                // As with battle points, codes 0, 1 and 2 are handled and any other code changes
                // nothing and shows nothing.
                var resultCode = result[CommonValue.JsonKey_Contents][CommonValue.JsonKey_ResultCode].ToInt();
                switch (resultCode)
                {
                    case 0:
                        // Stamina recovery charges CommonValue.DefaultSoulStoneForShop, a
                        // different constant from the battle-point recovery, and then sets
                        // CurrentStamina to MaxStamina on the local Player.
                        DataController.Instance.Player.SoulStone -= CommonValue.DefaultSoulStoneForShop;
                        DataController.Instance.Player.CurrentStamina = DataController.Instance.Player.MaxStamina;
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.SuccessBuy),
						                              LangaugeController.Instance.GetText(LangaugeInfomation.SuccessRecoverStamina));
                        // Here the event is tracked after the success popup is opened; in the
                        // battle-point method it is tracked before, and neither order depends on
                        // the other.
                        TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.SHOP, TapjoyEventSubCategoryType.RECOVERY_STAMINA, 0);
                        break;

                    case 1:
                        // Result code 1 shares the FailBuyStaminaBySoulStone text with the
                        // battle-point failure; Confirm leads to the SoulStoneShop popup.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.FailBuyStamina),
                                                      LangaugeController.Instance.GetText(LangaugeInfomation.FailBuyStaminaBySoulStone),
                                                      new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop); }),
                                                      PopUpLogic.Instance.DefaultButtonInfo);
                        break;

                    case 2:
                        // Result code 2 means stamina is already full, and this popup passes
                        // DefaultButtonInfo explicitly, unlike the matching full-BP message.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.FailBuyStamina),
                                                      LangaugeController.Instance.GetText(LangaugeInfomation.FailBuyStaminaByFullStamina), PopUpLogic.Instance.DefaultButtonInfo);
                        break;
                }
            }
            else
            {
                // Transport or server errors lead to the shared error popup whose Confirm button
                // closes it and returns to Scene.FakeIntro.
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,
                                              LangaugeController.Instance.GetText(LangaugeInfomation.TitleError),
                                              LangaugeController.Instance.GetText(LangaugeInfomation.ErrorContent),
                                              new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () =>
                                                             {
                                                                 PopUpLogic.Instance.ClosePopUp();
                                                                 SceneController.Instance.SendMessage(CommonValue.ActiveMethodName_LoadScene, Scene.FakeIntro);
                                                             })
                );
            }
        });

        // Runs right after the request is issued, so closing the caller's popup does not wait for
        // the reply.
        PopUpLogic.Instance.ClosePopUp();
    }

    //Open Add Invenrory PopUp
    public static void OpenAddInventoryPopUp()
    {
        // The soul stone check happens locally before any request is sent. For example, if the
        // cost were 50 and the player held 40, only the failure popup with a Buy button opens and
        // the server is never contacted.
        if (DataController.Instance.Player.SoulStone < CommonValue.DefaultSoulStoneForShop)
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.AddInventoryFail),
                                          LangaugeController.Instance.GetText(LangaugeInfomation.NotenoughSoulStoneToInvenTory),
                                          new ButtonInfo(LangaugeInfomation.Buy, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop); }),
                                          PopUpLogic.Instance.DefaultButtonInfo);
        }
        else
        {
            // The confirmation text is built by GetAddInvenToryText from a text key, the cost and
            // the slot count 5; the same 5 is added to MaxMonsterBox on success, so both places
            // must change together.
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.AddInventory),
                                          LangaugeController.Instance.GetAddInvenToryText("Doyouwanttoaddinventory", CommonValue.DefaultSoulStoneForShop, 5),
                                          new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () =>
                                                         {
                                                             // The form is created inside the Confirm action, so
                                                             // nothing is sent unless the player presses Confirm;
                                                             // the second button, DefaultButtonInfo, sends
                                                             // nothing.
                                                             WWWForm networkForm = new WWWForm();
                                                             // inventory_type is always sent as 0 from this
                                                             // method.
                                                             networkForm.AddField("inventory_type", 0);

                                                             NetworkController.Instance.RequestToGameServer(Process.ACCOUNT_EXTEND_INVENTORY, networkForm, true, delegate(JsonData result)
            {
                if (result[CommonValue.JsonKey_ErrorCode].ToString() == CommonValue.ErrorCode_Normal)
                {
                    var resultCode = result[CommonValue.JsonKey_Contents][CommonValue.JsonKey_ResultCode].ToInt();
                    switch (resultCode)
                    {
                        case 0:
                            // On success the local Player loses DefaultSoulStoneForShop soul
                            // stones and gains 5 monster box slots. For example, MaxMonsterBox 30
                            // becomes 35.
                            DataController.Instance.Player.SoulStone -= CommonValue.DefaultSoulStoneForShop;
                            DataController.Instance.Player.MaxMonsterBox += 5;
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.AddInventory),
                                                          LangaugeController.Instance.GetText(LangaugeInfomation.AddSuccessInventory));
                            TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.SHOP, TapjoyEventSubCategoryType.ADD_INVENTORY, 0);
                            break;

                        case 1:
                            // Result code 1 still shows the not-enough-soul-stones message, which
                            // can happen when the local balance passed the pre-check but the
                            // server disagrees.
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.AddInventoryFail),
                                                          LangaugeController.Instance.GetText(LangaugeInfomation.NotenoughSoulStoneToInvenTory), 
								new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop); }),
                                              PopUpLogic.Instance.DefaultButtonInfo);
                            break;

                        case 2:
                            // Result code 2 is the inventory limit; its title uses the Confirm
                            // text, and no local values change.
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                          LangaugeController.Instance.GetText(LangaugeInfomation.CharacterInvenLimit));
                            break;
                    }
                }
                else
                {
                    // The shared error popup, whose Confirm button closes it and loads
                    // Scene.FakeIntro.
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,
                                                  LangaugeController.Instance.GetText(LangaugeInfomation.TitleError),
                                                  LangaugeController.Instance.GetText(LangaugeInfomation.ErrorContent),
                                                  new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () =>
                                                                 {
                                                                     PopUpLogic.Instance.ClosePopUp();
                                                                     SceneController.Instance.SendMessage(CommonValue.ActiveMethodName_LoadScene, Scene.FakeIntro);
                                                                 })
                    );
                }
            });

                                                             // Closes the confirmation popup as soon as the
                                                             // request has been issued; the outcome popup is
                                                             // opened later from the request delegate.
                                                             PopUpLogic.Instance.ClosePopUp();
                                                         }), PopUpLogic.Instance.DefaultButtonInfo);
        }
    }

    //Open Add Team Cost PopUp
    public static void OpenAddTeamCostPopUp()
    {
        // Like the inventory purchase, the soul stone balance is checked locally against
        // SoulStoneForAddTeamCost before anything is sent.
        if (DataController.Instance.Player.SoulStone < CommonValue.SoulStoneForAddTeamCost)
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.TeamCostTitle),
                                          LangaugeController.Instance.GetText(LangaugeInfomation.NotenoughSoulStoneToTeamCost),
                                          new ButtonInfo(LangaugeInfomation.Buy, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop); }),
                                          PopUpLogic.Instance.DefaultButtonInfo);
        }
        else
        {
            // The confirmation text is built from the cost and the amount 1, matching the single
            // MaxTeamCost increment made on success.
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.TeamCostTitle),
                                          LangaugeController.Instance.GetTeamCostRecoverText(LangaugeInfomation.RecoverTeamContent, CommonValue.SoulStoneForAddTeamCost, 1, "TeamCost"),
                                          new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () =>
                                                         {
                                                             // The request is created and sent only from the
                                                             // Confirm button's action, and the form carries no
                                                             // fields.
                                                             WWWForm networkForm = new WWWForm();

                                                             NetworkController.Instance.RequestToGameServer(Process.ACCOUNT_ADD_TEAMCOST, networkForm, true, delegate(JsonData result)
            {
                if (result[CommonValue.JsonKey_ErrorCode].ToString() == CommonValue.ErrorCode_Normal)
                {
                    var resultCode = result[CommonValue.JsonKey_Contents][CommonValue.JsonKey_ResultCode].ToInt();
                    switch (resultCode)
                    {
                        case 0:
                            // On success the local Player pays SoulStoneForAddTeamCost and
                            // MaxTeamCost rises by exactly one, for example from 10 to 11.
                            DataController.Instance.Player.SoulStone -= CommonValue.SoulStoneForAddTeamCost;
                            DataController.Instance.Player.MaxTeamCost++;

                            TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.SHOP, TapjoyEventSubCategoryType.ADD_TEAMCOST, 0);
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.TeamCostTitle),
                                                          LangaugeController.Instance.GetText(LangaugeInfomation.AddSuccessTeamCost));
                            break;

                        case 1:
                            // Result code 1 repeats the not-enough-soul-stones message with a Buy
                            // button to the SoulStoneShop; no other result code is handled, so any
                            // other value changes nothing.
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.TeamCostTitle),
                                                          LangaugeController.Instance.GetText(LangaugeInfomation.NotenoughSoulStoneToTeamCost),
                                                          new ButtonInfo(LangaugeInfomation.Buy, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop); }),
                                              PopUpLogic.Instance.DefaultButtonInfo);
                            break;
                    }
                }
                else
                {
                    // The shared error popup, whose Confirm button closes it and loads
                    // Scene.FakeIntro.
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,
                                                  LangaugeController.Instance.GetText(LangaugeInfomation.TitleError),
                                                  LangaugeController.Instance.GetText(LangaugeInfomation.ErrorContent),
                                                  new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () =>
                                                                 {
                                                                     PopUpLogic.Instance.ClosePopUp();
                                                                     SceneController.Instance.SendMessage(CommonValue.ActiveMethodName_LoadScene, Scene.FakeIntro);
                                                                 })
                    );
                }
            });

                                                             // Closes the confirmation popup right after the
                                                             // request call returns, before any outcome popup
                                                             // from the delegate.
                                                             PopUpLogic.Instance.ClosePopUp();
                                                         }), PopUpLogic.Instance.DefaultButtonInfo);
        }
    }

    //Get Shop Item List
    public static void GetShopItemList(Action callBack = null)
    {
        // The product list is cleared before the request, so callers see an empty list until a
        // successful reply refills it; if the list is null it is left null and the refill goes
        // through AddProductItem.
        if (DataController.Instance.ProductInfos != null)
        {
            DataController.Instance.ProductInfos.Clear();
        }

        // The form carries no fields; the request is identified by Process.SHOP_PAID_LIST.
        var networkForm = new WWWForm();

        // This request passes false as the third argument where every other request in this class
        // passes true.
        NetworkController.Instance.RequestToGameServer(Process.SHOP_PAID_LIST, networkForm, false, delegate(JsonData result)
        {
            if (result[CommonValue.JsonKey_ErrorCode].ToString() == CommonValue.ErrorCode_Normal)
            {
                var resultCode = result[CommonValue.JsonKey_Contents][CommonValue.JsonKey_ResultCode].ToInt();
                // A non-zero result code returns early, leaving the just-cleared list empty and
                // never invoking callBack.
                if (resultCode != 0) { return; }

                // Each element of product_info becomes one ProductInfo added through
                // DataController.AddProductItem, in reply order; an empty array adds nothing but
                // still reaches the callback.
                for (int i = 0; i < result[CommonValue.JsonKey_Contents]["product_info"].Count; i++)
                {
                    var pro = new ProductInfo(result[CommonValue.JsonKey_Contents]["product_info"][i]);
                    DataController.Instance.AddProductItem(pro);
                    // Clearing the local reference has no effect on the item already handed to
                    // AddProductItem.
                    pro = null;
                }

                // callBack is optional and runs only on the fully successful path, after every
                // product has been added, so callers can rely on the list being filled when it
                // runs.
                if (callBack != null) 
                {
                    callBack();
                }
            }
        });
    }

    //Get Store Items
    public static void GetStoreItem(StoreType storeType)
    {
        var networkForm = new WWWForm();
        // The store type is sent as its integer enum value, so the enum's numbering has to line up
        // with what the server expects for store_type.
        networkForm.AddField("store_type", (int)storeType);

        // Each store type on success sets its CommonValue flag, rebuilds its own list in
        // DataController and opens its own popup; the parsing is repeated per type rather than
        // shared.
        NetworkController.Instance.RequestToGameServer(Process.GET_SOTRE_ITEM, networkForm, true, delegate(JsonData result)
        {
            if (result[CommonValue.JsonKey_ErrorCode].ToString() == CommonValue.ErrorCode_Normal)
            {
                var resultCode = result[CommonValue.JsonKey_Contents][CommonValue.JsonKey_ResultCode].ToInt();

                switch (resultCode)
                {
                    case 0:
                        // Unlike the other types, the Random branch does not read refresh_cnt from
                        // the reply.
                        switch (storeType)
                        {
                            case StoreType.Pvp:
                                // The flag is set before the list is rebuilt, and only to true;
                                // this method never resets it.
                                CommonValue.GetPvpStoreItem = true;
                                // A new list replaces the old one instead of clearing it, so any
                                // code still holding a reference to the previous list keeps the
                                // stale items.
                                DataController.Instance.PvpStoreInfos = new List<StoreInfo>();
                                // refresh_cnt is copied into PvpRefreshCount, which StoreRefresh
                                // later increments locally after each successful Pvp refresh.
                                DataController.Instance.Player.PvpRefreshCount = result[CommonValue.JsonKey_Contents]["refresh_cnt"].ToInt();

                                for (int i = 0; i < result[CommonValue.JsonKey_Contents]["store_info"].Count; i++)
                                {
                                    var storeItem = new StoreInfo(result[CommonValue.JsonKey_Contents]["store_info"][i]);
                                    DataController.Instance.PvpStoreInfos.Add(storeItem);
                                    storeItem = null;
                                }

                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop);
                                break;

                            case StoreType.Random:
                                // The Random store fills RandomStoreInfos from store_info and then
                                // opens the InGame_MysteryShop popup.
                                CommonValue.GetRandomStoreItem = true;
                                DataController.Instance.RandomStoreInfos = new List<StoreInfo>();

                                for (int i = 0; i < result[CommonValue.JsonKey_Contents]["store_info"].Count; i++)
                                {
                                    var storeItem = new StoreInfo(result[CommonValue.JsonKey_Contents]["store_info"][i]);
                                    DataController.Instance.RandomStoreInfos.Add(storeItem);
                                    storeItem = null;
                                }

                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop);
                                break;

                            case StoreType.Normarl:
                                // The Normarl store sets GetVipNormalItem, takes its refresh count
                                // from refresh_cnt and rebuilds VipNormalInfos before opening
                                // EquipmentStore.
                                CommonValue.GetVipNormalItem = true;
                                DataController.Instance.Player.VipNormalShopRefreshCount = result[CommonValue.JsonKey_Contents]["refresh_cnt"].ToInt();
                                DataController.Instance.VipNormalInfos = new List<StoreInfo>();

                                for (int i = 0; i < result[CommonValue.JsonKey_Contents]["store_info"].Count; i++)
                                {
                                    var storeItem = new StoreInfo(result[CommonValue.JsonKey_Contents]["store_info"][i]);
                                    DataController.Instance.VipNormalInfos.Add(storeItem);
                                    storeItem = null;
                                }

                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore);
                                break;
                            case StoreType.Honor:
                                // The Honor store follows the same pattern as Normarl, and
                                // additionally stores possible_grade after the list is built.
                                CommonValue.GetVipHonorItem = true;
                                DataController.Instance.Player.VipHonorShopRefreshCount = result[CommonValue.JsonKey_Contents]["refresh_cnt"].ToInt();
                                DataController.Instance.VipHonorInfos = new List<StoreInfo>();

                                for (int i = 0; i < result[CommonValue.JsonKey_Contents]["store_info"].Count; i++)
                                {
                                    var storeItem = new StoreInfo(result[CommonValue.JsonKey_Contents]["store_info"][i]);
                                    DataController.Instance.VipHonorInfos.Add(storeItem);
                                    storeItem = null;
                                }
                                // possible_grade is read as an integer into
                                // CommonValue._vipHonorItemBuyPossibleGrade; if the field is
                                // absent from the reply, reading it here would fail before the
                                // popup opens.
                                CommonValue._vipHonorItemBuyPossibleGrade = result[CommonValue.JsonKey_Contents]["possible_grade"].ToInt();
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore);
                                break;
                            case StoreType.EquipMent:
                                // The equipment store reads two arrays from the reply: store_info
                                // for the items and refresh_cost for the refresh price entries.
                                CommonValue.GetEquipItem = true;
                                DataController.Instance.Player.EquipShopRefreshCount = result[CommonValue.JsonKey_Contents]["refresh_cnt"].ToInt();
                                DataController.Instance.EquipStoreInfos = new List<StoreInfo>();
                                for (int i = 0; i < result[CommonValue.JsonKey_Contents]["store_info"].Count; i++)
                                {
                                    var storeItem = new StoreInfo(result[CommonValue.JsonKey_Contents]["store_info"][i]);
                                    DataController.Instance.EquipStoreInfos.Add(storeItem);
                                    storeItem = null;
                                }
                                // EquipShopRefreshInfos is not recreated here, unlike
                                // EquipStoreInfos, so each refresh_cost entry is added to whatever
                                // the list already holds.
                                for (int i = 0; i < result[CommonValue.JsonKey_Contents]["refresh_cost"].Count; i++)
                                {
                                    var eqiupShopRefreshItem = new EquipShopRefreshInfo(result[CommonValue.JsonKey_Contents]["refresh_cost"][i]);
                                    DataController.Instance.EquipShopRefreshInfos.Add(eqiupShopRefreshItem);
                                    eqiupShopRefreshItem = null;
                                }
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipMentExchange);
                                break;
                        }
                        break;

                    case 1:
                        // Result code 1 shows the VipShopLimit message and changes no local state;
                        // other codes do nothing.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                      LangaugeController.Instance.GetText(LangaugeInfomation.VipShopLimit));
                        break;
                }
            }
        });
    }

    //Refresh Store
    public static void StoreRefresh(StoreType storeType)
    {
        WWWForm networkForm = new WWWForm();
        // store_type is sent as the enum's integer value, the same encoding GetStoreItem uses.
        networkForm.AddField("store_type", (int)storeType);

        // On success each store type deducts its refresh price locally, rebuilds its list from
        // store_info and reopens its own popup; the reply is not used for the price.
        NetworkController.Instance.RequestToGameServer(Process.STORE_REFRESH, networkForm, true, delegate(JsonData result)
        {
            if (result[CommonValue.JsonKey_ErrorCode].ToString() == CommonValue.ErrorCode_Normal)
            {
                var resultCode = result[CommonValue.JsonKey_Contents][CommonValue.JsonKey_ResultCode].ToInt();

                switch (resultCode)
                {
                    case 0:
                        switch (storeType)
                        {
                            case StoreType.Pvp:
                                // GetPvpRefreshPoint is called before PvpRefreshCount is
                                // incremented at the end of this case, so if the price depends on
                                // that count it sees the value from before this refresh.
                                DataController.Instance.Player.PvpPoint -= DataController.Instance.GetPvpRefreshPoint();
                                // The Pvp UI refresh is called after PvpPoint is lowered;
                                // subMenus[0] must hold a component of type BattlePvpUI for this
                                // call to work.
                                PvpMenuLogic.Instance.subMenus[0].GetComponent<BattlePvpUI>().PvpPointReset();
                                // Replacing the list rather than clearing it means references
                                // taken from the old list, such as a StoreItem passed to
                                // BuyStoreItem, no longer belong to the current list.
                                DataController.Instance.PvpStoreInfos = new List<StoreInfo>();

                                for (int i = 0; i < result[CommonValue.JsonKey_Contents]["store_info"].Count; i++)
                                {
                                    var storeItem = new StoreInfo(result[CommonValue.JsonKey_Contents]["store_info"][i]);
                                    DataController.Instance.PvpStoreInfos.Add(storeItem);
                                    storeItem = null;
                                }

                                // The refresh count is raised locally by one, for example from 2
                                // to 3, instead of being read back from the reply.
                                DataController.Instance.Player.PvpRefreshCount++;
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop);
                                break;

                            case StoreType.Random:
                                // The Random refresh charges a fixed 10 soul stones written
                                // directly here, not a CommonValue constant.
                                DataController.Instance.Player.SoulStone -= 10;
                                DataController.Instance.RandomStoreInfos = new List<StoreInfo>();

                                for (int i = 0; i < result[CommonValue.JsonKey_Contents]["store_info"].Count; i++)
                                {
                                    var storeItem = new StoreInfo(result[CommonValue.JsonKey_Contents]["store_info"][i]);
                                    DataController.Instance.RandomStoreInfos.Add(storeItem);
                                    storeItem = null;
                                }

                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop);
                                break;
						case StoreType.EquipMent :
							// The equipment refresh also charges a fixed 10 soul stones and
							// rebuilds EquipStoreInfos, but unlike the VIP stores it does not
							// change any refresh counter.
							DataController.Instance.Player.SoulStone -= 10;
							DataController.Instance.EquipStoreInfos = new List<StoreInfo>();
							for (int i = 0; i < result [CommonValue.JsonKey_Contents] ["store_info"].Count; i++) {
								var storeItem = new StoreInfo (result [CommonValue.JsonKey_Contents] ["store_info"] [i]);
								DataController.Instance.EquipStoreInfos.Add (storeItem);
								storeItem = null;
							}
							PopUpLogic.Instance.OpenPopUp (PopUpMenu.EquipMentExchange);
							break;
                            case StoreType.Honor:
                                // The Honor price comes from GetVipStoreRefreshPoint before
                                // VipHonorShopRefreshCount is incremented below, so a count-based
                                // price uses the count before this refresh.
                                DataController.Instance.Player.SoulStone -= DataController.Instance.GetVipStoreRefreshPoint(StoreType.Honor);
                                DataController.Instance.VipHonorInfos = new List<StoreInfo>();

                                for (int i = 0; i < result[CommonValue.JsonKey_Contents]["store_info"].Count; i++)
                                {
                                    var storeItem = new StoreInfo(result[CommonValue.JsonKey_Contents]["store_info"][i]);
                                    DataController.Instance.VipHonorInfos.Add(storeItem);
                                    storeItem = null;
                                }

                                // The Honor refresh count is advanced by one locally after the
                                // list is rebuilt.
                                DataController.Instance.Player.VipHonorShopRefreshCount++;
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore);
                                break;

                            case StoreType.Normarl:
                                // Normarl mirrors Honor: price looked up first, list rebuilt,
                                // count incremented, then EquipmentStore reopened.
                                DataController.Instance.Player.SoulStone -= DataController.Instance.GetVipStoreRefreshPoint(StoreType.Normarl);
                                DataController.Instance.VipNormalInfos = new List<StoreInfo>();

                                for (int i = 0; i < result[CommonValue.JsonKey_Contents]["store_info"].Count; i++)
                                {
                                    var storeItem = new StoreInfo(result[CommonValue.JsonKey_Contents]["store_info"][i]);
                                    DataController.Instance.VipNormalInfos.Add(storeItem);
                                    storeItem = null;
                                }

                                DataController.Instance.Player.VipNormalShopRefreshCount++;
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore);
                                break;
                        }
                        break;

                    case 1:
                        // Result code 1 always shows the PvpShopNoPoint message and its Confirm
                        // button opens PvpStoreShop, whichever store type was refreshed.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                      LangaugeController.Instance.GetText(LangaugeInfomation.PvpShopNoPoint),
                                                      new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); }));
                        break;

                    case 2:
                        // Result code 2 is the refresh limit; the popup's Confirm action decides
                        // which store to reopen from the captured storeType.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                      LangaugeController.Instance.GetText(LangaugeInfomation.MaxRefreshInfo),
                                                      new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () =>
                                                                     {
                            // Only Honor and Normarl reopen a store here; for the other types
                            // Confirm just dismisses the message.
                            switch (storeType)
                            {
                                case StoreType.Honor:
                                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore);
                                    break;

                                case StoreType.Normarl:
                                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore);
                                    break;
                            }
                        }));
                        break;
                }
            }
        });
    }

    //Buy Store Item From Server
    public static void BuyStoreItem(StoreInfo StoreItem, StoreType sotreType)
    {
        WWWForm networkForm = new WWWForm();
        // The server is told which item by StoreItem.num and which store by the integer store
        // type; the rest of StoreItem is used only locally after success.
        networkForm.AddField("product_num", StoreItem.num);
        networkForm.AddField("store_type", (int)sotreType);

        // On result code 0 the delegate runs three switches in a row: grant the reward locally,
        // subtract the price, then mark the item sold out and reopen that store.
        NetworkController.Instance.RequestToGameServer(Process.BUY_STORE_ITEM, networkForm, true, delegate(JsonData result)
        {
            if (result[CommonValue.JsonKey_ErrorCode].ToString() == CommonValue.ErrorCode_Normal)
            {
                var resultCode = result[CommonValue.JsonKey_Contents][CommonValue.JsonKey_ResultCode].ToInt();
                switch (resultCode)
                {
                    case 0:
                        // The reward is chosen from StoreItem.rewardType; types not listed here
                        // grant nothing locally, although the price is still deducted below.
                        switch (StoreItem.rewardType)
                        {
                            case RewardType.Monster:
                                // The new monster takes its id from product_info.new_id and its
                                // index from StoreItem.index; the remaining arguments are fixed
                                // values passed as written.
                                PlayerMonsterInfo pm = new PlayerMonsterInfo(
                                    Owner.Player,
                                    result[CommonValue.JsonKey_Contents]["product_info"]["new_id"].ToString(),
                                    StoreItem.index,
                                    0,
                                    1,
                                    0,
                                    "000000000000000000000000000000000000"
                                );
                                // The post-increment stores the counter's current value and then
                                // raises it. For example, if the entry's GetCount is 3,
                                // CountWhenAdded becomes 3 and GetCount becomes 4.
                                pm.CountWhenAdded = DataController.Instance.Monsters[pm.Index].GetCount++;
                                DataController.Instance.Player.AddMonster(pm);
                                break;

                            case RewardType.MonsterPuzzle:
                                // Monster puzzle pieces are added to the entry keyed by
                                // StoreItem.index, for example 3 held plus a cnt of 5 gives 8.
                                DataController.Instance.Player.MonsterPuzzles[StoreItem.index].HowManyHave += StoreItem.cnt;
                                break;

                            case RewardType.EquipmentPuzzle:
                                // The index is cast to uint for AddEquipmentPieces, and cnt is
                                // passed as the amount.
                                DataController.Instance.Player.AddEquipmentPieces((uint)StoreItem.index, StoreItem.cnt);
                                break;

                            case RewardType.Formation:
                                // A formation uses the server's new_id and level together with
                                // StoreItem.index; new_id is read as a string here but as a uint
                                // for equipment below.
                                FormationInfo fm = new FormationInfo(result[CommonValue.JsonKey_Contents]["product_info"]["new_id"].ToString(),
                                                                     StoreItem.index,
                                                                     result[CommonValue.JsonKey_Contents]["product_info"]["level"].ToInt());
                                // The formation is stored under its own Id, so the collection's
                                // handling of an Id it already holds decides what happens on a
                                // repeated id.
                                DataController.Instance.Player.Formations.Add(fm.Id, fm);
                                break;

                            case RewardType.Equipment:
                                // The equipment definition is found with a two-step lookup, first
                                // by goods_index as a uint and then by rating as a byte, both
                                // taken from the reply rather than from StoreItem.
                                var ei = new EquipmentInstance(result[CommonValue.JsonKey_Contents]["product_info"]["new_id"].ToUInt(),
                                    DataController.Instance.EquipmentInfos[result[CommonValue.JsonKey_Contents]["product_info"]["goods_index"].ToUInt()][result[CommonValue.JsonKey_Contents]["product_info"]["rating"].ToByte()]);
                                DataController.Instance.Player.AddEquipmentItem(ei);
                                break;

                            case RewardType.GachaCoupon:
                                // No item is built locally for a gacha coupon; GetLatestMail(true)
                                // is called instead.
                                DataController.Instance.GetLatestMail(true);
                                break;
                        }

                        // The price is subtracted from the currency named by
                        // StoreItem.currencyType; any other currency type leaves all balances
                        // unchanged. For example, Gold 1000 with a price of 300 leaves 700.
                        switch (StoreItem.currencyType)
                        {
                            case CurrencyType.Gold:
                                DataController.Instance.Player.Gold -= StoreItem.price;
                                break;

                            case CurrencyType.PvpPoint:
                                DataController.Instance.Player.PvpPoint -= StoreItem.price;
                                break;

                            case CurrencyType.SoulStone:
                                DataController.Instance.Player.SoulStone -= StoreItem.price;
                                break;
                        }

                        // Each store type marks the bought entry in its own list and reopens its
                        // own popup, so the list searched must be the one StoreItem came from.
                        switch (sotreType)
                        {
                            case StoreType.Pvp:
                                // The Pvp UI is refreshed after the price has already been
                                // subtracted from PvpPoint in the currency switch above.
                                PvpMenuLogic.Instance.subMenus[0].GetComponent<BattlePvpUI>().PvpPointReset();

                                //Check PvP Item
                                for (int i = 0; i < DataController.Instance.PvpStoreInfos.Count; i++)
                                {
                                    // The first entry that == matches StoreItem is marked with
                                    // isSoldOut 1 and the search stops; if no entry matches, for
                                    // example after the list was replaced by a refresh, nothing is
                                    // marked.
                                    if (DataController.Instance.PvpStoreInfos[i] == StoreItem)
                                    {
                                        DataController.Instance.PvpStoreInfos[i].isSoldOut = 1;
                                        break;
                                    }
                                }

                                // PvpStoreShop is reopened after the sold-out flag is set, so the
                                // reopened popup can show the item as sold out.
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop);
                                break;

                            case StoreType.Random:
                                //Check Random Item
                                for (int i = 0; i < DataController.Instance.RandomStoreInfos.Count; i++)
                                {
                                    if (DataController.Instance.RandomStoreInfos[i] == StoreItem)
                                    {
                                        DataController.Instance.RandomStoreInfos[i].isSoldOut = 1;
                                        break;
                                    }
                                }

                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop);
                                break;

                            case StoreType.Normarl:
                                //Check Normal Item
                                for (int i = 0; i < DataController.Instance.VipNormalInfos.Count; i++)
                                {
                                    if (DataController.Instance.VipNormalInfos[i] == StoreItem)
                                    {
                                        DataController.Instance.VipNormalInfos[i].isSoldOut = 1;
                                        break;
                                    }
                                }

                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore);
                                break;

                            case StoreType.Honor:
                                //Check Honor Item
                                for (int i = 0; i < DataController.Instance.VipHonorInfos.Count; i++)
                                {
                                    if (DataController.Instance.VipHonorInfos[i] == StoreItem)
                                    {
                                        DataController.Instance.VipHonorInfos[i].isSoldOut = 1;
                                        break;
                                    }
                                }

                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore);
                                break;
						case StoreType.EquipMent:
							//Check Equip Item
							for (int i = 0; i < DataController.Instance.EquipStoreInfos.Count; i++) {
								if (DataController.Instance.EquipStoreInfos [i] == StoreItem) {
									DataController.Instance.EquipStoreInfos [i].isSoldOut = 1;
									break;
								}
							}

							PopUpLogic.Instance.OpenPopUp (PopUpMenu.EquipMentExchange);
							break;
                        }
                        break;

                    //Complete by other users
                    case 1:
                        // Result code 1 asks the player to confirm, then closes the message and
                        // fetches the store again through GetStoreItem, which rebuilds the list
                        // and reopens that store's popup.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                      LangaugeController.Instance.GetText(LangaugeInfomation.ShopRefresh),
                                                      new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () =>
                                                                     {
                            PopUpLogic.Instance.ClosePopUp();

                            // Only Pvp, Random, Honor and Normarl are fetched again here; for any
                            // other store type Confirm just closes the message.
                            switch (sotreType)
                            {
                                case StoreType.Pvp:
                                    GetStoreItem(StoreType.Pvp);
                                    break;

                                case StoreType.Random:
                                    GetStoreItem(StoreType.Random);
                                    break;

                                case StoreType.Honor:
                                    GetStoreItem(StoreType.Honor);
                                    break;

                                case StoreType.Normarl:
                                    GetStoreItem(StoreType.Normarl);
                                    break;
                            }
                        }));
                        break;

                    //Lack of currency
                    case 2:
                        // Result code 2 picks its message from the store type and, for most
                        // stores, from the currency, pointing the player to GoldShop or
                        // SoulStoneShop.
                        switch (sotreType)
                        {
                            case StoreType.Honor:
                                switch (StoreItem.currencyType)
                                {
                                    case CurrencyType.Gold:
                                        // For Honor and Normarl the Cancel button has an empty
                                        // action, so cancelling only dismisses the message without
                                        // reopening the store.
                                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                                      LangaugeController.Instance.GetText(LangaugeInfomation.NotenoughGold),
                                                                      new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop); }),
                                                                      new ButtonInfo(LangaugeInfomation.Cancel, ButtonType.NegativeButton, () => { }));
                                        break;

                                    case CurrencyType.SoulStone:
                                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                                      LangaugeController.Instance.GetText(LangaugeInfomation.NotenoughGoldToCand),
                                                                      new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop); }),
                                                                      new ButtonInfo(LangaugeInfomation.Cancel, ButtonType.NegativeButton, () => { }));
                                        break;
                                }
                                break;

                            case StoreType.Normarl:
                                switch (StoreItem.currencyType)
                                {
                                    case CurrencyType.Gold:
                                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                                      LangaugeController.Instance.GetText(LangaugeInfomation.NotenoughGold),
                                                                      new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop); }),
                                                                      new ButtonInfo(LangaugeInfomation.Cancel, ButtonType.NegativeButton, () => { }));
                                        break;

                                    case CurrencyType.SoulStone:
                                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                                      LangaugeController.Instance.GetText(LangaugeInfomation.NotenoughGoldToCand),
                                                                      new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop); }),
                                                                      new ButtonInfo(LangaugeInfomation.Cancel, ButtonType.NegativeButton, () => { }));
                                        break;
                                }
                                break;

                            case StoreType.Pvp:
                                // A Pvp shortage always shows PvpPointLag and returns to
                                // PvpStoreShop, whatever currencyType is set on the item.
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                              LangaugeController.Instance.GetText(LangaugeInfomation.PvpPointLag),
                                                              new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); }));
                                break;

                            case StoreType.Random:
                                switch (StoreItem.currencyType)
                                {
                                    case CurrencyType.Gold:
                                        // For the Random store, Cancel reopens InGame_MysteryShop,
                                        // unlike the Honor and Normarl cases where Cancel does
                                        // nothing further.
                                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                                      LangaugeController.Instance.GetText(LangaugeInfomation.NotenoughGold),
                                                                      new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop); }),
                                                                      new ButtonInfo(LangaugeInfomation.Cancel, ButtonType.NegativeButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); }));
                                        break;

                                    case CurrencyType.SoulStone:
                                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                                      LangaugeController.Instance.GetText(LangaugeInfomation.NotenoughGoldToCand),
                                                                      new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop); }),
                                                                      new ButtonInfo(LangaugeInfomation.Cancel, ButtonType.NegativeButton, () => { PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); }));
                                        break;
                                }
                                break;
                        }
                        break;

                    //Sold Out
                    case 3:
                        // Result code 3 shows the sold-out message, and Confirm reopens the
                        // current store without fetching it again, so the local list stays as it
                        // was.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                      LangaugeController.Instance.GetText(LangaugeInfomation.ShopIsSoldOut),
                                                      new ButtonInfo(LangaugeInfomation.Confirm, ButtonType.PositiveButton, () =>
                                                                     {
                            // Only Honor, Normarl, Pvp and Random reopen a store here; any other
                            // store type only dismisses the message.
                            switch (sotreType)
                            {
                                case StoreType.Honor:
                                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore);
                                    break;

                                case StoreType.Normarl:
                                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore);
                                    break;

                                case StoreType.Pvp:
                                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop);
                                    break;

                                case StoreType.Random:
                                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop);
                                    break;
                            }
                        }));
                        break;

                    //Already Buy Limit Count
                    case 4:
                        // Result code 4 shows the VipShopLimit message with no buttons passed and
                        // leaves every local value and list unchanged.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangaugeInfomation.Confirm),
                                                      LangaugeController.Instance.GetText(LangaugeInfomation.VipShopLimit));
                        break;
                }
            }
        });
    }
}
