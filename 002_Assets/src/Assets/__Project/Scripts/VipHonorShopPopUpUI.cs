/*
 * Shows the VIP honor shop and handles paid refreshes of its stock. SetUI hides every item slot,
 * then fills the slots named by each VipHonorInfos entry's num. It also shows the soul stone
 * balance and sets the next refresh moment, which Update counts down every frame as hh:mm:ss.
 * RefreshClick checks the refresh count limit first and the soul stone cost second, each ending in
 * a notice dialog, before it asks for confirmation and sends
 * ShopNetwork.StoreRefresh(StoreType.Honor).
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VipHonorShopPopUpUI : BasePopUpUI
{
    public List<BaseStoreItemObject> _itemObjects = new List<BaseStoreItemObject>();

    public UILabel _soulStoneValue;
    public UILabel _refreshTime;
    public UIButtonMessage _refreshButton;
    /// <summary>
    /// Countdown target, chosen in SetUI from the shared VipShopRefreshTime.
    /// </summary>
    DateTime _refreshDateTime;
    int refreshCost;

    void Start()
    {
        _refreshButton.target = gameObject;
        _refreshButton.functionName = "RefreshClick";
    }

    void Update()
    {
        // TimeSpan.Hours is the 0 to 23 hour part, not total hours, so any whole days in the span
        // are not shown.
        _refreshTime.text = (_refreshDateTime - DataController.Instance.ServerNow).Hours.ToString("00") + ":" + (_refreshDateTime - DataController.Instance.ServerNow).Minutes.ToString("00") + ":"
            + (_refreshDateTime - DataController.Instance.ServerNow).Seconds.ToString("00");
    }

    void RefreshClick()
    {
        // The limit is checked before the price, so a player who is at the limit sees
        // MaxRefreshInfo even if they also lack soul stones. The "vip_honor" lookup throws if that
        // key is missing.
        if (DataController.Instance.Player.VipHonorShopRefreshCount >= DataController.Instance.StoreRefreshInfos["vip_honor"].refreshMaxCnt)
        {
            PopUpLogic.Instance.OpenPopUp(
                0,
                LangaugeController.Instance.GetText("Confirm"),
                LangaugeController.Instance.GetText("MaxRefreshInfo"),
                new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                {
                    PopUpLogic.Instance.OpenPopUp(50);
                }));
            return;
        }

        // The price is compared against soul stones. Confirm opens popup 3 and Cancel opens popup
        // 50.
        if (DataController.Instance.Player.SoulStone < DataController.Instance.GetVipStoreRefreshPoint(StoreType.Honor))
        {
            PopUpLogic.Instance.OpenPopUp(
                0,
                LangaugeController.Instance.GetText("Confirm"),
                LangaugeController.Instance.GetText("NotenoughGoldToCand"),
                new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                {
                    PopUpLogic.Instance.OpenPopUp(3);
                }),
                new ButtonInfo("Cancel", ButtonType.NegativeButton, () =>
                {
                    PopUpLogic.Instance.OpenPopUp(50);
                }));
            return;
        }
        // ShopRefresh_1 is used as a format string, and its {0} receives the refresh price.
        string baseText = LangaugeController.Instance.GetText("ShopRefresh_1");
        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

        PopUpLogic.Instance.OpenPopUp(
            0,
            LangaugeController.Instance.GetText("Confirm"),
            strBuilder.AppendFormat(baseText, DataController.Instance.GetVipStoreRefreshPoint(StoreType.Honor).ToString()).ToString(),
            new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
            {
                // Only the request is sent and the dialog closed here. This method does not touch
                // the slots or the balance label.
                ShopNetwork.StoreRefresh(StoreType.Honor);
                PopUpLogic.Instance.ClosePopUp();
            }),
            new ButtonInfo("Cancel", ButtonType.NegativeButton, () =>
            {
                PopUpLogic.Instance.OpenPopUp(50);
            }));
    }

    public override void SetUI()
    {
        // Every slot is hidden first, so only slots that an entry names below get passed to
        // VipHonorItemSet.
        for (int i = 0; i < _itemObjects.Count; i++)
        {
            _itemObjects[i].gameObject.SetActive(false);
        }
        _soulStoneValue.text = DataController.Instance.Player.SoulStone.ToString("N0");

        for (int i = 0; i < DataController.Instance.VipHonorInfos.Count; i++)
        {
            // num is the slot index, so an entry with num 2 fills _itemObjects[2]. A num at or
            // past _itemObjects.Count throws ArgumentOutOfRangeException.
            _itemObjects[DataController.Instance.VipHonorInfos[i].num].VipHonorItemSet(DataController.Instance.VipHonorInfos[i], StoreType.Honor);
        }

        // DateTime.CompareTo returns 1 when ServerNow is later. For example, with a refresh time
        // of 04:00 and a current time of 05:00, the target moves to 04:00 the next day. When the
        // times are equal the result is 0, which keeps today's time and shows 00:00:00.
        int refreshTimeFlag = DataController.Instance.ServerNow.CompareTo(DataController.Instance.RefreshTimeInfo.VipShopRefreshTime);

        if (refreshTimeFlag == 1)
        {
            _refreshDateTime = DataController.Instance.RefreshTimeInfo.VipShopRefreshTime.AddDays(1);
        }
        else
        {
            _refreshDateTime = DataController.Instance.RefreshTimeInfo.VipShopRefreshTime;
        }

        base.SetUI();
    }
}
