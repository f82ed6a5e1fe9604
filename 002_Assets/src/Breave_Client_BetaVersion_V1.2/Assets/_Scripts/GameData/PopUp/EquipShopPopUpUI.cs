/*
 * Shows the equipment shop. SetUI places each store entry into the slot object selected by its
 * num, shows the soul-stone balance and fixes the next refresh moment, which Update turns into a
 * countdown every frame. The refresh button asks for confirmation, then requests a reroll of the
 * equipment store at a stated cost of ten soul stones.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class EquipShopPopUpUI : BasePopUpUI {
    public List<BaseStoreItemObject> _equipItemObjects = new List<BaseStoreItemObject>();
    public UILabel _soulStone;
    public UIButtonMessage _refreshButton;

    /// <summary>
    /// Target moment of the next shop refresh in server time; SetUI sets it.
    /// </summary>
    private DateTime _refreshDateTime;
    public UILabel _refreshTime;

    // Use this for initialization
    void Start() {
        // UIButtonMessage calls the handler by its name, so OnRefreshClick must keep that exact
        // name.
        _refreshButton.target = gameObject;
        _refreshButton.functionName = "OnRefreshClick";
    }

    // Update is called once per frame
    void Update() {
        // Only the hours, minutes and seconds of the remaining span are shown, so 3 h 5 min 9 s
        // reads 03:05:09 and any whole days are dropped.
        _refreshTime.text = ((_refreshDateTime - DataController.Instance.ServerNow).Hours.ToString("00") + ":"
                                + (_refreshDateTime - DataController.Instance.ServerNow).Minutes.ToString("00") + ":"
                                + (_refreshDateTime - DataController.Instance.ServerNow).Seconds.ToString("00")).ToString();
    }

    void OnRefreshClick() {
        Debug.Log("OnRefreshClick");

        // With fewer than ten soul stones a notice appears instead of the price prompt; its
        // confirm opens popup 3 and its cancel opens popup 57.
        if (DataController.Instance.Player.SoulStone < 10) {
            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm")
                                            , LangaugeController.Instance.GetText("NotenoughGoldToCand")
                                            , new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
                                                PopUpLogic.Instance.OpenPopUp(3);
                                            }), new ButtonInfo("Cancel", ButtonType.NegativeButton, () => {
                                                PopUpLogic.Instance.OpenPopUp(57);
                                            }));
            return;
        }

        string text = LangaugeController.Instance.GetText("ShopRefresh_1");
        StringBuilder sb = new StringBuilder();

        // The cost "10" is formatted into the localized text, and the refresh request is sent only
        // on confirm.
        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm")
                                        , sb.AppendFormat(text, "10").ToString()
                                        , new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
                                            ShopNetwork.StoreRefresh(StoreType.EquipMent);
                                            PopUpLogic.Instance.ClosePopUp();
                                        })
                                        , new ButtonInfo("Cancel", ButtonType.NegativeButton, () => {
                                            PopUpLogic.Instance.OpenPopUp(57);
                                        }));
    }

    #region BasePopUpUI
    public override void SetUI() {

        // Every slot is hidden first so slots without an entry stay hidden; each entry's num is
        // its slot index and must be below the slot count.
        for (int i = 0; i < _equipItemObjects.Count; i++) {
            _equipItemObjects[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < DataController.Instance.EquipStoreInfos.Count; i++) {
            _equipItemObjects[DataController.Instance.EquipStoreInfos[i].num].Set(DataController.Instance.EquipStoreInfos[i], StoreType.EquipMent);
        }

        _soulStone.text = DataController.Instance.Player.SoulStone.ToString("N0");

        // Once server time is past the stored refresh moment, the countdown targets the same time
        // one day later.
        int compareTime = DataController.Instance.ServerNow.CompareTo(DataController.Instance.RefreshTimeInfo.EquipShopRefreshTime);
        if (compareTime == 1) {
            _refreshDateTime = DataController.Instance.RefreshTimeInfo.EquipShopRefreshTime.AddDays(1);
        } else {
            _refreshDateTime = DataController.Instance.RefreshTimeInfo.EquipShopRefreshTime;
        }

        base.SetUI();
    }
    #endregion BasePopUpUI
}
