/*
 * Shows the PvP shop: the player's PvP points, the item slots and a countdown to the next shop
 * refresh, with a paid refresh button. SetUI hides every slot first, then calls Set on the slot at
 * each store entry's num. Update redraws the countdown every frame from server time. The refresh
 * button checks points against GetPvpRefreshPoint, then either shows a no-point notice or asks for
 * confirmation before calling ShopNetwork.StoreRefresh.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using UniLinq;

public class PvpShopPopUpUI : BasePopUpUI {

    public UILabel _pvpPoint;
    public UILabel _refreshTime;
    public List<BaseStoreItemObject> _pvpItemObjects = new List<BaseStoreItemObject>();

    public UIButtonMessage _pvprefereshButton;

    private DateTime _refreshDateTime;

    void Start() {
        _pvprefereshButton.target = gameObject;
        _pvprefereshButton.functionName = "PvpRefereshButtonClick";
    }

    void Update() {
        DateTime now = DataController.Instance.ServerNow;

        // Days are not shown, so a span of 1 day, 2 h, 3 min and 4 s shows 02:03:04.
        _refreshTime.text = (_refreshDateTime - now).Hours.ToString("00") + ":" + (_refreshDateTime - now).Minutes.ToString("00") + ":" + (_refreshDateTime - now).Seconds.ToString("00");
    }

    public override void SetUI() {
        for (int i = 0; i < _pvpItemObjects.Count; ++i) {
            _pvpItemObjects[i].gameObject.SetActive(false);
        }

        // CompareTo returns 1 when server time is past the stored refresh time. In that case the
        // target moves one day later, so a 05:00 refresh that has already passed counts down to
        // the next day's 05:00.
        int ts = DataController.Instance.ServerNow.CompareTo(DataController.Instance.RefreshTimeInfo.PvpShopRefreshTime);
        if (ts == 1) {
            _refreshDateTime = DataController.Instance.RefreshTimeInfo.PvpShopRefreshTime.AddDays(1.0f);
        }
        else {
            _refreshDateTime = DataController.Instance.RefreshTimeInfo.PvpShopRefreshTime;
        }

        _pvpPoint.text = DataController.Instance.Player.PvpPoint.ToString("N0");

        for (int i = 0; i < DataController.Instance.PvpStoreInfos.Count; ++i) {
            // The slot comes from the entry's num, not from the loop index, so num must be below
            // _pvpItemObjects.Count.
            _pvpItemObjects[DataController.Instance.PvpStoreInfos[i].num].Set(DataController.Instance.PvpStoreInfos[i], StoreType.Pvp);
        }

        base.SetUI();
    }

    private void PvpRefereshButtonClick() {
        // Not enough points opens a notice whose Confirm reopens the PvP shop.
        if (DataController.Instance.Player.PvpPoint < DataController.Instance.GetPvpRefreshPoint()) {
            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("PvpShopNoPoint"),
                new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop);
                }),
                null,
                null,
                null,
                null
            );
        }
        else {
            string tempText = LangaugeController.Instance.GetText("PvpShopRefresh1");

            StringBuilder builder = new StringBuilder();

            // The cost is filled into PvpShopRefresh1. Confirm requests the refresh and closes the
            // pop-up; Cancel reopens the shop.
            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), builder.AppendFormat(tempText, DataController.Instance.GetPvpRefreshPoint()).ToString(),
                new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
                    ShopNetwork.StoreRefresh(StoreType.Pvp);

                    PopUpLogic.Instance.ClosePopUp();
                }),
                new ButtonInfo("Cancel", ButtonType.NegativeButton, () => {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop);
                }),
                null,
                null,
                null
            );
        }
    }
}
