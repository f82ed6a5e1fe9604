/*
 * Lists the player's PvP history in an infinite list and hosts the enemy-deck pop-up opened from a
 * row. UpdateUI fetches the history from the server when the cached list is empty, with
 * SetHistoryBar as the callback; otherwise it builds the list straight away. Each row gets its
 * entry and a reference back to this pop-up.
 */
using System;
using UnityEngine;

using UniLinq;

public class PvpHistoryPopUpUI : BasePopUpUI {

    public InfiniteListPopulator historyRoot;
    public PvpEnemyDeckPopUI pvpEnemyDeckPopUI;

    /// <summary>
    /// Uses the ranking-mode Set overload and passes the enemy's stored rank as the index, so the
    /// label shows that rank plus one.
    /// </summary>
    public void SetEnemyDeckPopUI(PvpHistoryInfo historyInfo) {
        // 0529 팀 보기 히스토리에선 순위가 의미가 없다.
        pvpEnemyDeckPopUI.Set(historyInfo.EnemyInfo, historyInfo.EnemyInfo.PvpRank);
        pvpEnemyDeckPopUI.SetUI();
    }

    public void OutEnemyDeckPopUI() {
        pvpEnemyDeckPopUI.OutUI();
    }

    /// <summary>
    /// Also closes the enemy-deck pop-up, so it does not stay open after the history closes.
    /// </summary>
    public override void OutUI() {
        pvpEnemyDeckPopUI.OutUI();
        base.OutUI();
    }

    public override void SetUI() {
        base.SetUI();
        UpdateUI();
    }

    public override void UpdateUI() {
        if (DataController.Instance.Player.PvpHistoryInfo.Count == 0) {
            BattleNetwork.GetPvpHistory(SetHistoryBar);
        }
        else {
            SetHistoryBar();
        }
    }

    private void SetHistoryBar() {
        // Rows are filled by data index through the delegate; ElementAt walks the collection for
        // each row.
        historyRoot.CheckAndSetTableView(DataController.Instance.Player.PvpHistoryInfo.Count, delegate(Transform item, int dataIndex) {
            item.GetComponent<PvpHistoryBarObject>().SetPvpHistoryBar(DataController.Instance.Player.PvpHistoryInfo.ElementAt(dataIndex));
            item.GetComponent<PvpHistoryBarObject>().pvpHistoryPopUpUI = this;
        });
    }
}
