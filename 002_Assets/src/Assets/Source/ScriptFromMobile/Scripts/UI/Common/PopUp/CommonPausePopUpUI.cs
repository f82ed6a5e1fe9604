/*
 * Fills the pause popup with act, stage and round labels, up to rewards.Length reward thumbnails,
 * and the gold total from BattleLogic's rewards.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CommonPausePopUpUI : BasePopUpUI
{
    public UILabel actIndex;
    public UILabel stageIndex;
    public UILabel stageName;
    public UILabel round;
    public UILabel gold;
    public RewardThumbObject[] rewards;

    public override void SetUI()
    {
        base.SetUI();

        // The last two digits of StageId pick the stage entry. For example, a StageId ending in 05
        // reads Stages[4] and is shown as "STAGE 05".
        stageName.text = DataController.Instance.GetActInfo(DataController.Instance.CurrentBattleInfo.ActId).Stages[int.Parse(DataController.Instance.CurrentBattleInfo.StageId) % 100 - 1].Name;
        // For example, an ActId of 102 gives 102/100%100 = 1, shown as "ACT 01".
        int actNumber = DataController.Instance.CurrentBattleInfo.ActId.ToInt() / 100 % 100;
        actIndex.text = "ACT " + actNumber.ToString("00");
        int stageNumber = DataController.Instance.CurrentBattleInfo.StageId.ToInt() % 100;
        stageIndex.text = "STAGE " + stageNumber.ToString("00");
        round.text = (DataController.Instance.CurrentBattleInfo.CurrentBattleIndex + 1).ToString() + " / " + (DataController.Instance.CurrentBattleInfo.LastBattleIndex + 1).ToString();

        List<RewardInfo> rewardInfo = BattleLogic.Instance.RewardInfos;
        for (int i = 0; i < rewards.Length; i++)
        {
            rewards[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < Mathf.Min(rewardInfo.Count, rewards.Length); i++ )
        {
            rewards[i].SetRewardThumb(rewardInfo[i]);
            rewards[i].gameObject.SetActive(true);
        }

        // Gold is summed over every reward, including any beyond the visible thumbnails. "N0" adds
        // digit grouping.
        int getGold = 0;
        rewardInfo.ForEach((obj) =>
        {
            switch(obj.RewardType)
            {
                case RewardType.Gold:
                    getGold += obj.Value1;
                    break;
            }
        });
	
	    gold.text = getGold.ToString("N0");

    }
}
