/*
 * Wraps the equipment requests to the game server. Each static method builds a WWWForm, sends it
 * through NetworkController.Instance.RequestToGameServer with a Process code, and does its local
 * work only inside the response callback. The callback first checks that error_code is "0"; for
 * any other code nothing happens and any result callback passed in is never invoked. Successful
 * replies are applied to DataController.Instance.Player (items, pieces, gold, mining counters) and
 * then to whichever menu or popup is showing. Callers learn of completion only through the Action
 * they pass in, never from a return value.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class EquipmentNetwork
{
    #region Legacy
    /// <summary>
    /// Posts the equipment id to the piece-complete process. On success it raises the rating,
    /// deducts pieces and hands the same instance back. Unlike the overload further down, it runs
    /// no local checks and ignores result_code.
    /// </summary>
    public static void UpgradeEquipment(EquipmentInstance equipment, Action<EquipmentInstance> resultAction)
    {
        WWWForm data = new WWWForm();
        data.AddField("equip_id", equipment.Id.ToString());

        NetworkController.Instance.RequestToGameServer(Process.EQUIPMENT_PIECE_COMPLETE, data, true, (result) =>
        {
            if(result["error_code"].ToString() == "0")
            {
                // Pieces are deducted after the rating change, using equipment.PieceCount as read
                // at that moment; the count is negated so AddEquipmentPieces subtracts it.
                equipment.UpgradeToNextRaiting(); 
                DataController.Instance.Player.AddEquipmentPieces(equipment.Index, -equipment.PieceCount);
                if(resultAction != null) resultAction(equipment);
            }
            else
            {
            }
        });
    }
    #endregion Legacy

    #region Temp
    /// <summary>
    /// Sells a batch of owned equipment by id. An empty list returns before any request is made, so
    /// CallBack is never called in that case.
    /// </summary>
    public static void SellEquipment(List<uint> equipIdList, Action CallBack)
    {
        if (equipIdList.Count <= 0)
            return;

        WWWForm data = new WWWForm();
        for (int i = 0; i < equipIdList.Count; i++)
        {
            // Each id gets its own numbered field with a two-digit index: i = 0 gives sell_00_id
            // and i = 12 gives sell_12_id; from 100 on, the index simply grows to three digits.
            data.AddField(string.Format("sell_{0}_id", i.ToString("00")), equipIdList[i].ToString());
        }
        NetworkController.Instance.RequestToGameServer(Process.EQUIPMENT_SELL, data, true, (result) =>
        {
            if (result["error_code"].ToString() == "0")
            {
                for (int i = equipIdList.Count - 1; i >= 0; i--)
                {
                    DataController.Instance.Player.RemoveEquipmentItem(equipIdList[i]);
                }

                MonsterMenuLogic.Equipingredients.Clear();
                // Gold is overwritten with the server's current_gold value rather than raised
                // locally by a sale price, so the client holds the server's total.
                DataController.Instance.Player.Gold = result["contents"]["current_gold"].ToInt();
                if (CallBack != null)
                {
                    CallBack();
                }
                // Clearing the captured CallBack means a second run of this same response handler
                // would not invoke it again.
                CallBack = null;
            }
            else
            {
            }
        });
    }

    /// <summary>
    /// Combines the listed equipment into one new item. Every listed id is consumed, and the result
    /// is built locally from the server's reply. An empty list is still sent, with no equip_id
    /// fields.
    /// </summary>
    public static void MixEquipments(List<uint> equipIdLIst, Action<EquipmentInstance, int> resultAction)
    {
        WWWForm data = new WWWForm();
        foreach (uint item in equipIdLIst)
        {
            // All ids share the repeated field name equip_id[], so the list goes out as several
            // values under one key rather than as numbered fields as in SellEquipment.
            data.AddField("equip_id[]", item.ToString());
        }

        NetworkController.Instance.RequestToGameServer(Process.EQUIPMENT_COMPOSE, data, true, (result) =>
        {
            if (result["error_code"].ToString() == "0")
            {
                // equipIndex holds the new item's instance id (gain_equip_id) and equipmentIndex
                // holds its template index (gain_equip_index); the two feed different constructor
                // inputs.
                uint equipIndex = result["contents"]["gain_equip_id"].ToUInt();
                uint equipmentIndex = result["contents"]["gain_equip_index"].ToUInt();
                byte rating = result["contents"]["gain_equip_rating"].ToByte();

                foreach (uint item in equipIdLIst)
                {
                    DataController.Instance.Player.RemoveEquipmentItem(item);
                }

                // The template is looked up by index, then by rating: index 12 with rating 3 reads
                // EquipmentInfos[12][3].
                EquipmentInstance newEquipment = new EquipmentInstance(equipIndex, DataController.Instance.EquipmentInfos[equipmentIndex][rating]);
                DataController.Instance.Player.AddEquipmentItem(newEquipment);

                // The callback receives the new item and the number of items consumed;
                // EquipComposeIds is cleared only when a callback was supplied.
                if (resultAction != null)
                {
                    resultAction(newEquipment, equipIdLIst.Count);
                    DataController.Instance.EquipComposeIds.Clear();
                }
            }
            else
            {
            }
        });
    }

    /// <summary>
    /// Requests one free random piece draw. Only result_code 0 changes state; codes 1 and 2 each
    /// open their own error popup, and any other code does nothing.
    /// </summary>
    public static void TakeFreeRandomPieces(Action<uint, int> resultAction)
    {
        WWWForm data = new WWWForm();
        NetworkController.Instance.RequestToGameServer(Process.EQUIPMENT_PIECE_MINING, data, true, result =>
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        // A successful draw stamps LastFreeMineTime with server time, not device
                        // time, and counts the attempt before the pieces are applied.
                        DataController.Instance.Player.LastFreeMineTime = DataController.Instance.ServerNow;
                        DataController.Instance.Player.FreeEquipmentPieceTriedCount++;

                        uint pieceIndex = result["contents"]["piece_equip_index"].ToUInt();
                        int pieceCount = result["contents"]["piece_count"].ToInt();
                        Debug.Log(DataController.Instance.Player.LastFreeMineTime + " / " + DataController.Instance.Player.FreeEquipmentPieceTriedCount);

                        EquipmentMenuLogic.Instance.subMenus[(int)EquipmentMenu.StatusTab].UpdateUI();

                        DataController.Instance.Player.AddEquipmentPieces(pieceIndex, pieceCount);

                        if (resultAction != null)
                        {
                            resultAction(pieceIndex, pieceCount);        
                        }

                        break;

                    case 1:
                        PopUpLogic.Instance.OpenPopUp(
                            PopUpMenu.NormalMessage,
                            LangaugeController.Instance.GetText("Confrim"),
                            LangaugeController.Instance.GetText("EquipPieceError1"),
                            null, null, null, null);
                        break;
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(
                            PopUpMenu.NormalMessage,
                            LangaugeController.Instance.GetText("Confrim"),
                            LangaugeController.Instance.GetText("EquipPieceError2"),
                            null, null, null, null);
                        break;
                }
            }
            else
            {
            }
        });
    }

    /// <summary>
    /// Paid piece draw on the same process code as the free draw. It takes no callback and does not
    /// read result_code, so it applies pieces and gold whenever error_code is "0".
    /// </summary>
    public static void TakeRandomPiecesByGold()
    {
        WWWForm data = new WWWForm();
        NetworkController.Instance.RequestToGameServer(Process.EQUIPMENT_PIECE_MINING, data, true, result =>
        {
            if (result["error_code"].ToString() == "0")
            {
                uint pieceIndex = result["contents"]["piece_equip_index"].ToUInt();
                int pieceCount = result["contents"]["piece_count"].ToInt();
                // Gold is read from the cur_gold key here, whereas SellEquipment reads
                // current_gold.
                DataController.Instance.Player.Gold = result["contents"]["cur_gold"].ToInt();
                DataController.Instance.Player.AddEquipmentPieces(pieceIndex, pieceCount);
            }
            else
            {
            }
        });
    }

    /// <summary>
    /// Upgrade with local validation. Three checks each open a popup and return before any request,
    /// and only a full pass reaches the server.
    /// </summary>
    public static void UpgradeEquipment(EquipmentInstance equipment)
    {
        // A rating of 5 or more is treated as the cap and rejected.
        if (equipment.Raiting >= 5)
        {
			PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("EquipUpgradeTitle"), LangaugeController.Instance.GetText("EquipUpgradeContentError1"));
            return;
        }

        // Having no entry for this equipment's index in EquipmentPieces shows the same message as
        // the rating cap.
        if (!DataController.Instance.Player.EquipmentPieces.ContainsKey(equipment.Index))
        {
			PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("EquipUpgradeTitle"), LangaugeController.Instance.GetText("EquipUpgradeContentError1"));
            return;
        }

        int pieceCount = DataController.Instance.Player.GetEquipPieceCount(equipment.Index);
        int nextPieceCount = DataController.Instance.GetNextPieceCount(equipment.Index, equipment.Raiting);

        // Example: holding 25 pieces against 30 needed for the next rating opens the
        // EquipUpgradeContentError4 popup; holding 30 or more passes.
        if (pieceCount < nextPieceCount)
        {
			PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("EquipUpgradeTitle"), LangaugeController.Instance.GetText("EquipUpgradeContentError4"));
            return;
        }


        WWWForm data = new WWWForm();
        data.AddField("equip_id", equipment.Id.ToString());

        NetworkController.Instance.RequestToGameServer(Process.EQUIPMENT_PIECE_COMPLETE, data, true, (result) =>
        {
            if (result["error_code"].ToString() == "0")
            {
                // Even with error_code "0", the server can refuse through result_code. Codes 1 to
                // 4 show the matching EQUIPMENT_PIECE_COMPLETE_UPGRADE_ message, and other values
                // do nothing.
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        equipment.UpgradeToNextRaiting();
                        DataController.Instance.Player.AddEquipmentPieces(equipment.Index, -equipment.PieceCount);
                        // Quest state is updated from the completed_quests and opened_quests parts
                        // of the same reply.
                        DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                        DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);

                        // Only one view is refreshed: the monster detail equipment content when it
                        // is enabled, otherwise the inventory list and the equipment info popup.
                        if (MonsterDetailEquipContent._isEnable)
                        {
                            switch (MonsterDetailEquipContent._currentSelectType)
                            {
                                case EquipmentType.Weapon:
                                    // Re-running the click handler of the selected tab redraws the
                                    // detail list for that equipment type. A type other than
                                    // Weapon, Armour or Shoe skips the redraw but still plays the
                                    // effect.
                                    MonsterDetailLogic.Instance.subMenus[0].
                                        GetComponent<MonsterDetailUINew>().contents[4].
                                        GetComponent<MonsterDetailEquipContent>().WeaponTabClick();
                                    break;
                                case EquipmentType.Armour:
                                    MonsterDetailLogic.Instance.subMenus[0].
                                        GetComponent<MonsterDetailUINew>().contents[4].
                                        GetComponent<MonsterDetailEquipContent>().ArmourTabClick();
                                    break;
                                case EquipmentType.Shoe:
                                    MonsterDetailLogic.Instance.subMenus[0].
                                        GetComponent<MonsterDetailUINew>().contents[4].
                                        GetComponent<MonsterDetailEquipContent>().ShoeTabClick();
                                    break;
                            }

                            MonsterDetailLogic.Instance.subMenus[0].
                                GetComponent<MonsterDetailUINew>().contents[4].
                                GetComponent<MonsterDetailEquipContent>().EquipUpGradeEffect();

                        }
                        else
                        {
                            // InventoryLogic.Instance is checked for null before use, while the
                            // info popup is refreshed and animated unconditionally.
                            if (InventoryLogic.Instance != null)
                                InventoryLogic.Instance.subMenus[(int)InventorySubMenu.EquipList].
                                    GetComponent<FormationBoxUI>().UpdateUI();
                            PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).
                                GetComponent<EquipInfoPopupUI>().UpdateUI();
                            PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).
                                GetComponent<EquipInfoPopupUI>().EquipUpgradeEffect();
                        }
                        break;

                    case 1:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("EQUIPMENT_PIECE_COMPLETE_UPGRADE_1"));
                        break;
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("EQUIPMENT_PIECE_COMPLETE_UPGRADE_2"));
                        break;
                    case 3:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("EQUIPMENT_PIECE_COMPLETE_UPGRADE_3"));
                        break;
                    case 4:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("EQUIPMENT_PIECE_COMPLETE_UPGRADE_4"));
                        break;
                }
            }
            else
            {
            }
        });
    }
    #endregion Temp
}
