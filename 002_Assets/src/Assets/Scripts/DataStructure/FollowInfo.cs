/*
 * Holds one social-list entry: id, nickname, team level, a base time, VIP flags and a leader
 * monster built as CommonMonsterInfo. Each init path reads a different JSON shape and sets
 * FriendType: the two constructors for id-only and full entries, SearchFriend for search results,
 * InitAsStranger for the nested leader_character shape, and InitAsFollwer, which builds from
 * levels with no JSON. Yes/no flags come in as integers and are true only for 1.
 */
using System;
using UnityEngine;
using UniLinq;
using LitJson;

public class FollowInfo
{
    private string id;
    public string Id
    {
        get { return id; }
        set { id = value; }
    }

    private string nickName;
    public string NickName
    {
        get { return nickName; }
        set { nickName = value; }
    }

    private int teamLevel;
    public int TeamLevel
    {
        get { return teamLevel; }
        set { teamLevel = value; }
    }

    private DateTime lateTime;
    public DateTime LateTime
    {
        get { return lateTime; }
        set { lateTime = value; }
    }

    private int leaderIndex;
    private int leaderExperince;
    private int activeSkillLevel;
    private int reinforceLevel;
    private MonsterInfo _leaderMonster;
    public MonsterInfo LeaderMonster
    {
        get { return _leaderMonster; }
        set { _leaderMonster = value; }
    }

    bool isNew;
    bool isEachOther;
    DateTime fightTime;

    public bool IsNew { get { return isNew; } set { isNew = value; } }

    public bool IsEachOther { get { return isEachOther; } set { isEachOther = value; } }

    public DateTime FightTime { get { return fightTime; } set { fightTime = value; } }

    public FollowInfo()
    {
	
    }

    /// <summary>
    /// Only the id and Stranger type are set; nickname, levels and leader monster stay unset.
    /// </summary>
    public FollowInfo(JsonData initData)
    {
        id = initData["user_id"].ToString();
        FriendType = Owner.Stranger;
    }

    public FollowInfo(JsonData initData, Owner friendType)
    {
        id = initData["user_id"].ToString();
        nickName = initData["nickname"].ToString();
        teamLevel = initData["current_team_level"].ToInt();
        // DateTime.Parse throws on a missing or malformed base_time, so the whole entry fails to
        // build.
        lateTime = DateTime.Parse(initData["base_time"].ToString());

        // Read-state, mutual follow, fight time and VIP fields are read only for Friend entries;
        // other types keep their defaults.
        if (friendType == Owner.Friend)
        {
            isNew = (initData["isread"].ToInt() == 1? true : false);
            isEachOther = (initData["is_each_other"].ToInt() == 1? true : false);
            fightTime = initData["soul_fight_time"].ToDateTime();
            vipGrade = initData["vip_grade"].ToInt();
            isShowVipCover = (initData["is_show_vip_cover"].ToInt() == 1? true : false);
        }

        // FriendType is set before the monster is built because it is passed in as the monster's
        // owner.
        FriendType = friendType;
        LeaderMonster = new CommonMonsterInfo();
        LeaderMonster.InitMonsterInfo(FriendType,
            initData["character_index"].ToInt(),
            initData["character_experience"].ToInt(),
            initData["active_skill_level_1"].ToInt(),
            initData["reinforced_level"].ToInt(),"000000000000000000000000000000000000");
    }

    Owner _friendType;
    public Owner FriendType
    {
        get { return _friendType; }
        set { _friendType = value; }
    }

    public void SearchFriend(JsonData initData, Owner friendType, bool isFollower)
    {
        id = initData["user_id"].ToString();
        nickName = initData["nickname"].ToString();
        teamLevel = initData["current_team_level"].ToInt();
        lateTime = DateTime.Parse(initData["base_time"].ToString());

        FriendType = friendType;
        LeaderMonster = new CommonMonsterInfo();
        LeaderMonster.InitMonsterInfo(FriendType,
            initData["character_index"].ToInt(),
            initData["character_experience"].ToInt(),
            initData["active_skill_level_1"].ToInt(),
            initData["reinforced_level"].ToInt(),"000000000000000000000000000000000000");
        // Mutual-follow comes from the caller's flag rather than from the JSON here, while VIP
        // fields are always read.
        isEachOther = isFollower;
        vipGrade = initData["vip_grade"].ToInt();
        isShowVipCover = (initData["is_show_vip_cover"].ToInt() == 1? true : false);
    }

    public void InitAsStranger(JsonData initData)
    {
        _friendType = Owner.Stranger;
        // This shape carries the id under "id" instead of "user_id" and nests the leader under
        // leader_character.
        Id = initData["id"].ToString();
        NickName = initData["nickname"].ToString();
        teamLevel = initData["current_team_level"].ToInt();
        lateTime = DateTime.Parse(initData["base_time"].ToString());
        vipGrade = initData["vip_grade"].ToInt();
        isShowVipCover = (initData["is_show_vip_cover"].ToInt() == 1? true : false);

        LeaderMonster = new CommonMonsterInfo();

        // Any exception while reading the nested leader falls back to a monster with index 1,
        // experience 1, skill level 1 and reinforce level 0, so the entry still has a leader.
        try
        {
            LeaderMonster.InitMonsterInfo(FriendType,
                initData["leader_character"]["character_index"].ToInt(),
                initData["leader_character"]["character_experience"].ToInt(),
                initData["leader_character"]["active_skill_level_1"].ToInt(),
                initData["leader_character"]["reinforced_level"].ToInt(),"000000000000000000000000000000000000");
        }
        catch (Exception)
        {
            LeaderMonster.InitMonsterInfo(FriendType, 1, 1, 1, 0, "000000000000000000000000000000000000");
        }
    }

    public void InitAsFollwer(int characterIndex, int characterLevel, int skillLevel, int reinforcedLevel)
    {
        _friendType = Owner.Soldier;
        // The character's level doubles as the team level, and the nickname is taken from the
        // built monster's name.
        TeamLevel = characterLevel;

        LeaderMonster = new CommonMonsterInfo();
        LeaderMonster.InitMonsterInfoByLevel(FriendType, characterIndex, characterLevel, skillLevel, reinforcedLevel);
        nickName = LeaderMonster.Name;
    }

    private bool isShowVipCover;
    public bool IsShowVipCover
    {
        get { return isShowVipCover; }
        set { isShowVipCover = value; }
    }

    private int vipGrade;
    public int VipGrade
    {
        get { return vipGrade; }
        set { vipGrade = value; }
    }
}
