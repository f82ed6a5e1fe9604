/*
 * Fills a compact stage row from a StageInfo: the name, the number or an S marker, the star
 * sprites, the background sprite, a faded look for closed stages, and a badge. The badge shown for
 * an active stage-clear quest that targets this stage takes priority over the new-stage mark.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class SimpleStageBarObject : MonoBehaviour
{
    public UILabel _stageNo;
    public UISprite _stageIcon;
    public UILabel _stageName;
    public List<UISprite> _stars;
    public BadgeObject badge;
    public float scrollNo;
    private int index;
    private StageInfo _stageInfo;

    private ActType _actType;

    private Vector3 stageClose = new Vector3(1, 0, 1);
    private Vector3 stageOpen = Vector3.one;

    public void SetStageInfo(StageInfo stageInfo)
    {
        _stageInfo = stageInfo;
        _stageName.text = stageInfo.Name;

        // The last two digits of the numeric id, minus one, give the zero-based index. A ToInt
        // value of 10203 gives 2, which is shown as "03".
        index = stageInfo.StageId.ToInt() % 100 - 1;

        var stageNo = index;
        ++stageNo;

        for (int i = 0; i < _stars.Count; i++)
        {
            // Grades holds one bit per star. Grades 5, binary 101, lights stars 0 and 2.
            if ((stageInfo.Grades & (Mathf.FloorToInt(Mathf.Pow(2, i)))) != 0)
            {
                _stars[i].spriteName = "StageStarFinal";
            }
            else
            {
                _stars[i].spriteName = "StageStarBase";
            }
        }

        if (stageInfo.StageId.ToInt().Slice(1, 2) == 3)
        {
            _stageNo.text = "S";
        }
        else
        {
            _stageNo.text = stageNo.ToString("00");
        }

        _stageIcon.spriteName = "StageBar_" + stageInfo.StageBarSpriteIndex.ToString("000");
        if (_stageInfo.StageStatus == Status.Closed)
        {
            // Closed stages are drawn at 30% alpha. Any other status restores full opacity, so a
            // row set up again after showing a closed stage is not left faded.
            GetComponent<UIWidget>().alpha = 0.3f;
        }
        else
        {
            GetComponent<UIWidget>().alpha = 1.0f;
        }

        bool hasNewQuest = false;
        var questInfos = DataController.Instance.Quests.Where(l => (l.Value.Status == CommonValue.QuestStatus.New || l.Value.Status == CommonValue.QuestStatus.OnDoing) && l.Value.QuestClearRequirement == CommonValue.QuestType.StageClear).ToList();
        foreach (var questInfo in questInfos)
        {
            string stageID = questInfo.Value.QuestClearRequirementValue_0.ToString();
            // Only New or OnDoing quests that require StageClear are checked. Each quest's first
            // requirement value is compared as text with the stage id, and the first match ends
            // the search.
            hasNewQuest = _stageInfo.StageId.Equals(stageID);
            if (hasNewQuest) break;
        }

        if (hasNewQuest)
        {
            badge.badgeText.text = string.Empty;
            badge.GetComponent<UISprite>().spriteName = "BadgeBase_1";
            badge.SetBadge();
        }
        else if (stageInfo.StageStatus == Status.New)
        {
            badge.badgeText.text = "N";
            badge.GetComponent<UISprite>().spriteName = "BadgeBase";
            badge.SetBadge();
        }
        else
        {
            badge.SetBadge(false);
        }
    }
}
