/*
 * Holds one guild's summary, read from JSON by InitGuildInfo. The JSON constructor calls it, and
 * it can be called again to refill an existing instance. Each call replaces GuildMembers and
 * PlayersWhoSentJoinRequest with empty dictionaries, so any previous entries are dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildInfo
{
    public GuildInfo() { }

    public GuildInfo(LitJson.JsonData initData)
    {
        InitGuildInfo(initData);
    }
    public int GuildId
    {
        get; set;
    }

    public string GuildName
    {
        get; set;
    }

    public GuildMemberInfo GuildMaster
    {
        get; set;
    }

    public int GuildExperience
    {
        get; set;
    }
    
    public int CurrentMemberCount
    {
        get; set;
    }

    public int MaxMember
    {
        get; set;
    }

    public int GuildLevel
    {
        get { return 1; }
    }

    // 길드 컨셉 타입
    public int ConceptValue
    {
        get; set;
    }

    // 길드 문장 모양
    public int EmblemIndex
    {
        get; set;
    }
    /// <summary>
    /// 추천 시스템의 길드인지.
    /// </summary>
    public int IsRecommended
    {
        get; set;
    }

    public bool IsFreeToJoin
    {
        get; internal set;
    }

    public string GuildNotice
    {
        get; internal set;
    }

    public Dictionary<string, GuildMemberInfo> GuildMembers
    {
        get; internal set;
    }

    public Dictionary<string, GuildMemberInfo> PlayersWhoSentJoinRequest
    {
        get; internal set;
    }

    public void InitGuildInfo(LitJson.JsonData initData)
    {
        GuildMembers = new Dictionary<string, GuildMemberInfo>();
        PlayersWhoSentJoinRequest = new Dictionary<string, GuildMemberInfo>();

        GuildId = initData["guild_id"].ToInt();
        GuildName = initData["name"].ToString();
        GuildMaster = new GuildMemberInfo(initData["master_info"]);
        GuildExperience = initData["exp"].ToInt();
        CurrentMemberCount = initData["cur_member"].ToInt();
        MaxMember = initData["max_member"].ToInt();
        // A null notice value becomes an empty string.
        GuildNotice = initData["notice"] != null ? initData["notice"].ToString() : string.Empty;
        // Only an is_direct value of 1 makes the guild free to join; any other number gives false.
        IsFreeToJoin = initData["is_direct"].ToInt() == 1;
        // IsRecommended and EmblemIndex are not read here and keep whatever values they had.
        ConceptValue = initData["concept"].ToInt();
    }
}
