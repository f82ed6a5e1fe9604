/*
 * Creates a guild member entry in one of two ways. From the local player's data it is treated as
 * guild master, stamped with the current server time. From a server JSON record it takes every
 * field from the record. Both paths set the owner type to GuildMember before building the leader
 * monster, because InitMonsterInfo receives it as an argument.
 */
using System;
using UnityEngine;
using LitJson;
public class GuildMemberInfo :FollowInfo
{
    public GuildMemberInfo(PlayerInfo initData)
    {
        Id = initData.Id;
        NickName = initData.Nickname;
        TeamLevel = initData.TeamLevel;
        LateTime = DataController.Instance.ServerNow;
        VipGrade = initData.VipInfo.Grade;
        IsShowVipCover = initData.IsShowVipCover;
        Grade = GuildGrade.Master;
        FriendType = Owner.GuildMember;
        // The leader comes from the global player's monster collection, keyed by the deck's leader
        // id, rather than from anything stored inside initData.
        PlayerMonsterInfo leaderMonster = DataController.Instance.Player.Monsters[initData.CurrentDeck.LeaderMonster];
        LeaderMonster = new CommonMonsterInfo();
        LeaderMonster.InitMonsterInfo(FriendType,
                                             leaderMonster.Index,
                                             leaderMonster.CurrentExperience,
                                             leaderMonster.SkillLevel,
                                             leaderMonster.ReinforceLevel);
    }
    public GuildMemberInfo(JsonData initData)
    {
        // Any exception is swallowed. Properties assigned before the failing key keep their
        // values, and later ones, including LeaderMonster, stay unassigned.
        try
        {
            Id = initData["user_id"].ToString();
            NickName = initData["nickname"].ToString();
            TeamLevel = initData["current_team_level"].ToInt();
            LateTime = DateTime.Parse(initData["base_time"].ToString());
            VipGrade = initData["vip_grade"].ToInt();
            IsShowVipCover = initData["is_show_vip_cover"].ToInt() == 1;
            Grade = (GuildGrade)initData["grade"].ToInt();
            FriendType = Owner.GuildMember;

            LeaderMonster = new CommonMonsterInfo();
            LeaderMonster.InitMonsterInfo(FriendType,
                                            initData["character_index"].ToInt(),
                                            initData["character_experience"].ToInt(),
                                            initData["active_skill_level_1"].ToInt(),
                                            initData["reinforced_level"].ToInt());
        }
        catch (Exception)
        {
        }
    }

    public GuildGrade Grade { get; internal set; }
}
