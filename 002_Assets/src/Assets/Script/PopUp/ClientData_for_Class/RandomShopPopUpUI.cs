/*
 * Shows the random store. SetUI places each random store entry in its item slot, shows the soul
 * stone balance and picks the next refresh time, which Update turns into an hours:minutes:seconds
 * countdown on every frame. Start wires the refresh button to RefreshClick, which asks for
 * confirmation before ShopNetwork.StoreRefresh is called for the random store at a cost of 10 soul
 * stones.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class RandomShopPopUpUI : BasePopUpUI {

    public UILabel _soulStoneValue;
    public UILabel _refreshTime;
    public UIButtonMessage _refreshButton;

    /// <summary>
    /// The next refresh moment; SetUI sets it and Update reads it.
    /// </summary>
    private DateTime _refreshDateTime;
    public List<BaseStoreItemObject> _randomItemObjects = new List<BaseStoreItemObject>();

    void Start() {
        _refreshButton.target = this.gameObject;
        _refreshButton.functionName = "RefreshClick";
    }

    void Update() {
        // Only the Hours, Minutes and Seconds of the remaining span are shown, each as two digits.
        _refreshTime.text = string.Format("{0}:{1}:{2}",
            (_refreshDateTime - DataController.Instance.ServerNow).Hours.ToString("00"),
            (_refreshDateTime - DataController.Instance.ServerNow).Minutes.ToString("00"),
            (_refreshDateTime - DataController.Instance.ServerNow).Seconds.ToString("00")).ToString();
    }

    public UnityEngine.BoxCollider[] collider;
    int refreshCost;
    void RefreshClick() {
        // Below 10 soul stones, a notice opens instead. Its confirm button opens popup 3 and its
        // cancel button opens popup 44.
        if (DataController.Instance.Player.SoulStone < 10) {
            PopUpLogic.Instance.OpenPopUp(0,
                                LangaugeController.Instance.GetText(LangaugeController.Text.Confirm),
                                LangaugeController.Instance.GetText(LangaugeController.Text.NotenoughGoldToCand),
                                new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
                                    PopUpLogic.Instance.OpenPopUp(3);
                                }),
                                new ButtonInfo("Cancel", ButtonType.NegativeButton, () => {
                                    PopUpLogic.Instance.OpenPopUp(44);
                                })
                                 );
            return;
        }

        string Recruit1 = LangaugeController.Instance.GetText("ShopRefresh_1");
        StringBuilder recruit = new StringBuilder();
        PopUpLogic.Instance.OpenPopUp(0,
                                LangaugeController.Instance.GetText(LangaugeController.Text.Confirm),
                                recruit.AppendFormat(Recruit1, "10").ToString(),
                                new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
                                    ShopNetwork.StoreRefresh(StoreType.Random);
                                    // Confirm sends the refresh request and closes this
                                    // confirmation.
                                    PopUpLogic.Instance.ClosePopUp();
                                }),
                                new ButtonInfo("Cancel", ButtonType.NegativeButton, () => {
                                    PopUpLogic.Instance.OpenPopUp(44);
                                })
                                 );
    }

    public override void SetUI() {
        // All slots are hidden first; the filling below goes by each entry's num.
        for (int i = 0; i < _randomItemObjects.Count; i++) {
            _randomItemObjects[i].gameObject.SetActive(false);
        }
        
        // DateTime.CompareTo gives 1 when ServerNow is later than the stored refresh time, and the
        // countdown then targets one day after that time. For example, a stored time of 12:00 and
        // a current time of 15:00 give 12:00 the next day, shown as 21:00:00.
        var isTimeOver = DataController.Instance.ServerNow.CompareTo(DataController.Instance.RefreshTimeInfo.RandomRefreshTime);
        if (isTimeOver==1) {
            _refreshDateTime = DataController.Instance.RefreshTimeInfo.RandomRefreshTime.AddDays(1);
        }
        else {
            _refreshDateTime = DataController.Instance.RefreshTimeInfo.RandomRefreshTime;
        }
        _soulStoneValue.text = DataController.Instance.Player.SoulStone.ToString("N0");

        for (int i = 0; i < DataController.Instance.RandomStoreInfos.Count; i++) {
            // Each entry goes to the slot given by its num, not by its list order, so num must be
            // a valid index into _randomItemObjects.
            _randomItemObjects[DataController.Instance.RandomStoreInfos[i].num].Set(DataController.Instance.RandomStoreInfos[i], StoreType.Random);
        }

        base.SetUI();
    }
}
