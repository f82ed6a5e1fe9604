/*
 * Builds a friend, stranger or follower record either from server JSON or from plain numbers, and
 * attaches a leader monster built as a CommonMonsterInfo. Each Init method sets the owner type
 * first, because the leader monster is initialized with FriendType. Friend and stranger records
 * get their level from experience through UpdateLevel. A follower record takes its level directly
 * and its nickname from the leader monster's name.
 */
using System;
using UnityEngine;
using LitJson;
public class FriendInfo
{
    private string _id;
    private string _nickname;
    private int _level;
    private int _experience;
    private Owner _friendType;
    private DateTime _recentPlayTime;
    private DateTime _recentFightTime;
    private DateTime _recentGetSoulPointTime;
    private MonsterInfo _leaderMonster;
    public DateTime RecentFightTime
    {
        get { return _recentFightTime; }
        set { _recentFightTime = value; }
    }
    public DateTime RecentGetSoulPointTime
    {
        get { return _recentGetSoulPointTime; }
        set { _recentGetSoulPointTime = value; }
    }
    public string Id
    {
        get { return _id; }
    }

    public string Nickname
    {
        get { return _nickname; }
    }

    public int Level
    {
        get { return _level; }
    }

    public Owner FriendType
    {
        get { return _friendType; }
    }
    public MonsterInfo LeaderMonster
    {
        get { return _leaderMonster; }
        private set { _leaderMonster = value; }
    }
    public FriendInfo()
    {
    }
    /// <summary>
    /// Only the owner type changes here; the leader monster keeps the owner it was initialized
    /// with.
    /// </summary>
    public void BeFriend()
    {
        _friendType = Owner.Friend;
    }
    public void InitAsFriend(JsonData initData)
    {
        _friendType = Owner.Friend;
        _id = initData["id"].ToString();
        _nickname = initData["nickname"].ToString();
        _experience = int.Parse(initData["experience"].ToString());
        // If a timestamp cannot be parsed, TryParse leaves DateTime.MinValue in the field, so a
        // bad date does not stop initialization. Experience is read with int.Parse, which throws
        // on bad text.
        DateTime.TryParse(initData["base_time"].ToString(), out _recentPlayTime);
        DateTime.TryParse(initData["soul_fight_time"].ToString(), out _recentFightTime);
        DateTime.TryParse(initData["soul_point_time"].ToString(), out _recentGetSoulPointTime);
        LeaderMonster = new CommonMonsterInfo();
        LeaderMonster.InitMonsterInfo(FriendType,
                                           initData["leader_character"]["character_index"].ToInt(),
                                           initData["leader_character"]["character_experience"].ToInt(),
                                           initData["leader_character"]["active_skill_level_1"].ToInt(),
                                           initData["leader_character"]["reinforced_level"].ToInt());
        UpdateLevel();
    }
    public void InitAsStranger(JsonData initData)
    {
        _friendType = Owner.Stranger;
        _id = initData["id"].ToString();
        _nickname = initData["nickname"].ToString();
        _experience = int.Parse(initData["experience"].ToString());
        LeaderMonster = new CommonMonsterInfo();
        
        // If reading leader_character or initializing from it fails for any reason, a fixed
        // monster is used instead: index 1, experience 1, skill level 1 and reinforce level 0.
        try
        {
            LeaderMonster.InitMonsterInfo(FriendType,
                                           initData["leader_character"]["character_index"].ToInt(),
                                           initData["leader_character"]["character_experience"].ToInt(),
                                           initData["leader_character"]["active_skill_level_1"].ToInt(),
                                           initData["leader_character"]["reinforced_level"].ToInt());
        }
        catch (Exception)
        {
            LeaderMonster.InitMonsterInfo(FriendType,
                                           1,
                                           1,
                                           1,
                                           0);           
        }
        
         UpdateLevel();
    }
    public void InitAsFollwer(int characterIndex, int characterLevel, int skillLevel, int reinforcedLevel)
    {
        _friendType = Owner.Soldier;
        // The level is stored as given rather than derived. InitMonsterInfoByLevel then turns it
        // into experience for the monster. Id and experience are not set on this path.
        _level = characterLevel;
        LeaderMonster = new CommonMonsterInfo();
        LeaderMonster.InitMonsterInfoByLevel(FriendType, characterIndex, characterLevel, skillLevel, reinforcedLevel);
        _nickname = LeaderMonster.Name;
    }

    void UpdateLevel()
    {        
        // Finds the i where 26*i^2.4 + i <= experience < 26*(i+1)^2.4 + i + 1 and sets the level
        // to i+1. Experience 0 to 26 gives level 1, 27 gives level 2, and level 3 starts at 140.
        // If no i below 500 matches, as with negative experience, _level keeps its previous value.
        for(int i=0;i<500;i++)
        {
            if( (Mathf.Pow(i, 2.4f) * 26f) + i <= _experience
                && (Mathf.Pow(i+1, 2.4f) * 26f) + i+1f > _experience)
            {
                _level = i + 1;
                break;
            }
        }
    }
}
