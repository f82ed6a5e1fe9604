/*
 * Fills one PvP history row with the opponent's thumbnail, nickname, team level, result text,
 * ranking change and fight time, and a click hands the stored record to PvpHistoryPopUpUI for the
 * enemy deck.
 */
using UnityEngine;

/// <summary>
/// 대전 기록 목록의 한 줄. 누르면 상대 팀을 보여준다.
/// </summary>
public class PvpHistoryBarObject : MonoBehaviour {

    public PvpHistoryPopUpUI pvpHistoryPopUpUI;

    public BaseThumbObject thumb;
    public UILabel nickName;
    public UILabel teamLevel;
    public UILabel result;
    public UILabel rankingVariation;
    public UILabel fightAt;

    private PvpHistoryInfo _historyInfo;

    public void SetPvpHistoryBar(PvpHistoryInfo historyInfo) {
        _historyInfo = historyInfo;

        thumb.SetThumb(historyInfo);
        nickName.text = historyInfo.EnemyInfo.Nickname;
        teamLevel.text = historyInfo.EnemyInfo.TeamLevel.ToString();
        result.text = LangaugeController.Instance.GetText(historyInfo.IsVictory ? "TitlePvpWin" : "PVPDefeat");
        // The three-section format gives +5 for 5, -3 for -3 and a bare 0 for zero.
        rankingVariation.text = historyInfo.RankingVariation.ToString("+0;-0;0");
        fightAt.text = historyInfo.FightAt.ToString("yyyy.MM.dd HH:mm");
    }

    void OnClick() {
        pvpHistoryPopUpUI.SetEnemyDeckPopUI(_historyInfo);
    }
}
