/*
 * Helper row on the battle menu. It shows a helper's leader monster, leader skill and a reward or
 * cost line chosen by FriendType, and on click passes the helper to BattleMenuLogic.SelectHelper.
 * Soldier helpers cost gold from GetGoldForFollower, and friends can be picked only after six
 * hours have passed since FightTime. SetFriend must run first, because the click and the cost both
 * read _helperInfo.
 */
using UnityEngine;

public class BattleHelperBarObject : BaseFriendBarObject
{
    public UILabel bonusInfo;
    public UISprite status;
    public UILabel teamLevelTitle;
    public UILabel leaderSkillName;
    public UILabel leaderSkillExplanation;

    private FollowInfo _helperInfo;

    public Owner HelperType { get { return _helperInfo.FriendType; } }

    /// <summary>
    /// Hire cost for a Soldier helper: level × rating × 20 plus level² × 2, raised by the follower
    /// gold percentage, floored, then cut to a multiple of 10. Example: level 7, rating 2 and 5%
    /// give 280 + 98 = 378, then 378 × 105 / 100 = 396.9, floored to 396 and cut to 390.
    /// </summary>
    int GetGoldForFollower()
    {
        // The cost is 0 while the player is on stage 0 of the first act and that stage is still
        // Open or Visited.
        if (BattleMenuLogic.ActId == CommonValue.FirstActId &&
            BattleMenuLogic.StageIndex == 0 &&
            (DataController.Instance.GetActInfo(CommonValue.FirstActId).Stages[0].StageStatus == Status.Open ||
             DataController.Instance.GetActInfo(CommonValue.FirstActId).Stages[0].StageStatus == Status.Visited))
        {
            return 0;
        }

        int result = _helperInfo.LeaderMonster.Level * _helperInfo.LeaderMonster.Rating * 20 +
            _helperInfo.LeaderMonster.Level * _helperInfo.LeaderMonster.Level * 2;

        result = Mathf.FloorToInt(result * (100 + _helperInfo.LeaderMonster.FollowerAdditionalGoldPercentage) / 100f);
        result -= result % 10;

        return result;
    }

    public override void OnClickThumb()
    {
        MonsterDetailLogic.FriendMonsterInfo = _helperInfo.LeaderMonster;
        MonsterDetailLogic.Instance.OpenMonsterDetail(0, null);
    }

    /// <summary>
    /// A null helper leaves the row unchanged. The thumbnail is set from the whole FollowInfo,
    /// whereas the base class passes only the leader monster.
    /// </summary>
    public override void SetFriend(FollowInfo helperInfo)
    {
        if (helperInfo == null)
            return;

        currentFriend = helperInfo;
        _helperInfo = helperInfo;
        level.text = helperInfo.TeamLevel.ToString();
        leaderMonster.SetThumb(helperInfo);
        teamLevelTitle.text = "Team Lv";
        recentLogin.text = string.Empty;

        leaderSkillName.text = helperInfo.LeaderMonster.LeaderSkill.Name;

        leaderSkillExplanation.text = helperInfo.LeaderMonster.LeaderSkill.GetExplanation(helperInfo.LeaderMonster.SkillLevel);

        // Player, Enemy and Pvp are not valid helper types here and only log an error; the other
        // types each set their own tag sprite, colour and bonus text.
        switch (helperInfo.FriendType)
        {
            
            case Owner.Player:
            case Owner.Enemy:
            case Owner.Pvp:
                Debug.LogError("ERROR");
                break;
            // Soldiers hide the team level and show the hire cost in the bonus line.
            case Owner.Soldier:
                teamLevelTitle.text = string.Empty;
                level.text = string.Empty;
                bonusInfo.color = new Color(1f, 0.59607846f, 0.019607844f);
                nickname.text = helperInfo.NickName;
                bonusInfo.text = "골드 -" + GetGoldForFollower();
                status.spriteName = "yong_tag";
                break;
            case Owner.Friend:
                status.spriteName = helperInfo.IsEachOther ? "friend_tag" : "follow_tag";
                bonusInfo.color = new Color(0.2627451f, 0.68235296f, 0.69803923f);
                nickname.text = helperInfo.NickName;
                bonusInfo.text = "Soul Point +10";
                // The bonus line ends up showing either the mutual or the one-way friendship point
                // value from CommonValue, replacing the text set on the line above.
                bonusInfo.text = helperInfo.IsEachOther ? "우정포인트 +" + CommonValue._eatchOtherFriendShipFightPoint : "우정포인트 +" + CommonValue._followFightFriendShipPoint;
                break;
            case Owner.Stranger:
                status.spriteName = "for_tag";
                bonusInfo.color = new Color(0.40784314f, 0.4117647f, 0.52156866f);
                nickname.text = helperInfo.NickName;
                bonusInfo.text = "우정포인트 +5";
                break;
            default:
                break;
        }
    }

    protected override void OnClick()
    {
        switch (_helperInfo.FriendType)
        {
            case Owner.Friend:
                // A friend used within the last 6 hours of server time cannot be chosen; the click
                // is ignored without a message.
                if ((DataController.Instance.ServerNow - _helperInfo.FightTime).TotalHours < 6)
                {
                    return;
                }
                break;
            case Owner.Soldier:
                // If the hire cost exceeds current gold, a popup offers to open the gold shop and
                // the helper is not selected.
                if (GetGoldForFollower() > DataController.Instance.Player.Gold)
                {
                    PopUpLogic.Instance.OpenPopUp(
                        PopUpMenu.NormalMessage,
                        LangaugeController.Instance.GetText("Confirm"),
                        LangaugeController.Instance.GetText("NotenoughGold"),
                        new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
                        }),
                        PopUpLogic.Instance.DefaultButtonInfo);
                    return;
                }
                break;
            default:
                break;
        }
        BattleMenuLogic.Instance.SelectHelper(_helperInfo);
    }
}
