/*
 * Fills the PvP reward pop-up's infinite list with one row per entry in DataController.PvpRewards,
 * each row set through its PvpRewardObject.
 */
using System;

using UniLinq;

public class PvpRewardPopUpUI : BasePopUpUI {

    public InfiniteListPopulator Root;

    public UnityEngine.GameObject pvpRewardItem;

    void Start() {
    }

    void Update() {
    }

    public override void SetUI() {
        base.SetUI();

        // 데이터가 100개 이하라는 보장이 없는 상황에서는... 
        Root.CheckAndSetTableView(DataController.Instance.PvpRewards.Count, delegate(UnityEngine.Transform item, int dataIndex) {
            item.GetComponent<PvpRewardObject>().Set(DataController.Instance.PvpRewards[dataIndex]);
        });
    }
}
