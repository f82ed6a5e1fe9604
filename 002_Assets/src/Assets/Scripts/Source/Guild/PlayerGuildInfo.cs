/*
 * Represents the player's own guild membership. It adds the player's grade and member state to the
 * guild fields inherited from GuildInfo. The three constructors fill those fields in three ways:
 * from a server JSON object, by taking the guild part from an existing GuildInfo, or with starting
 * values for a guild the player has just created.
 */
using System.Collections.Generic;
using LitJson;

public class PlayerGuildInfo : GuildInfo
{
    #region publicVariable
    public GuildGrade Grade { get; set; }
    public GuildMemberState State { get; set; }
    #endregion publicVariable

    #region publicFunction
    public PlayerGuildInfo(JsonData initData) 
    {
        // The server sends grade and state as integers, and they are cast straight to the enums.
        // InitGuildInfo then reads the remaining guild fields from the same JSON object.
        Grade = (GuildGrade)initData["grade"].ToInt();
        State = (GuildMemberState)initData["state"].ToInt();

        InitGuildInfo(initData);
    }

    public PlayerGuildInfo(JsonData initData, GuildInfo guildInfo)
    {
        // Only grade and state come from initData here. Every guild field below is taken from
        // guildInfo, so initData needs no guild keys.
        Grade = (GuildGrade)initData["grade"].ToInt();
        State = (GuildMemberState)initData["state"].ToInt();

        GuildId = guildInfo.GuildId;
        GuildMaster = guildInfo.GuildMaster;
        GuildMembers = guildInfo.GuildMembers;
        PlayersWhoSentJoinRequest = guildInfo.PlayersWhoSentJoinRequest;
        GuildName = guildInfo.GuildName;
        GuildExperience = guildInfo.GuildExperience;
        CurrentMemberCount = guildInfo.CurrentMemberCount;
        MaxMember = guildInfo.MaxMember;
        GuildNotice = guildInfo.GuildNotice;
        IsFreeToJoin = guildInfo.IsFreeToJoin;
        ConceptValue = guildInfo.ConceptValue;
    }

    public PlayerGuildInfo(string guildName, bool isFreeToJoin, int conceptValue)
    {
        // A newly created guild makes the creator its master with the Manager grade. The creator
        // is counted as the only member, and the member and join-request dictionaries start empty.
        // The cap is 30 members, with no experience and an empty notice.
        Grade = GuildGrade.Manager;
        State = GuildMemberState.Member;

        GuildMaster = new GuildMemberInfo(DataController.Instance.Player);
        GuildMembers = new Dictionary<string, GuildMemberInfo>();
        PlayersWhoSentJoinRequest = new Dictionary<string, GuildMemberInfo>();
        GuildName = guildName;
        GuildExperience = 0;
        CurrentMemberCount = 1;
        MaxMember = 30;
        GuildNotice = string.Empty;
        IsFreeToJoin = isFreeToJoin;
        ConceptValue = conceptValue;
    }
    #endregion publicFunction
}
