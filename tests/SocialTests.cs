// Guild, follow and mail, each from the game's start (a known device, at MenuHome) through the game's own
// classes: the player (PlayerHost) runs Scenes.txt, the game-server stand-in runs in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from the constructor's state and runs its step strings. It then checks both
/// sides: the client's objects (Player, menus and label texts) and the in-process server's
/// GameServer.State.
/// </summary>
public class SocialTests : GameTest
{
	/// <summary>
	/// P is the parent of every popup clone. Search, Manage and Follow extend it, so a step names a
	/// control by its full path; for example, Search + "Find/Name" is
	/// "MenuBase/PopUp/GuildSearchPopUp(Clone)/Find/Name".
	/// </summary>
	const string P = "MenuBase/PopUp/", Search = P + "GuildSearchPopUp(Clone)/", Manage = P + "GuildMemberManagePopUp(Clone)/", Follow = P + "FollowPopUp(Clone)/";

	public SocialTests()
	{
		// The three RecentUpdateTime fields are static, so a value left by an earlier test in the
		// same run would carry over. DateTime.MinValue makes each test see them as never updated.
		GuildMainUI.RecentUpdateTime = FindGuildPopUpUI.RecentUpdateTime = GuildMemberManagePopUpUI.RecentUpdateTime = DateTime.MinValue;   // a fresh process
		Home();
	}

	/// <summary>
	/// If the object has no UILabel, GetComponent returns null and reading text throws, so the test
	/// fails instead of getting a value.
	/// </summary>
	static string Text(string path) { return PlayerHost.FindObject(path).GetComponent<UILabel>().text; }
	static PlayerInfo Player { get { return DataController.Instance.Player; } }
	/// <summary>
	/// Single throws unless exactly one server guild carries the name, so it cannot be used after a
	/// guild is closed.
	/// </summary>
	static Guild ServerGuild(string name) { return GameServer.State.Guilds.Values.Single(g => g.Name == name); }
	static string Id(string nickname) { return GameServer.State.ByNickname[nickname].Id; }

	// The battle menu's guild icon (BattleMenuLogic.SelectActType) without a guild: popup 63, then Search or Found.
	static void GuildIntro(string button) { Do("click MenuBase/Bottom/Battle", "wait 3", "click Battle/Main/Icons/7/Button", "click " + P + "GuildIntroPopUp(Clone)/" + button); }

	/// <summary>
	/// Leaves a new guild named Knights on the guild menu, by the same path the founding test
	/// checks. The added 100000 gold covers the founding cost shown there.
	/// </summary>
	void CreateKnights()
	{
		me.Gold += 100000;
		GuildIntro("Found");
		Do("type " + P + "GuildFoundPopUp(Clone)/GuildName Knights", "click " + P + "GuildFoundPopUp(Clone)/Create", "wait 3", "click " + P + "GuildFoundPopUp(Clone)/Cancel");
	}

	[Fact]
	public void FoundingAGuildPaysItsCostSetsThePlayersGuildAndOpensTheGuildMenuButNotWithAnEmptyName()
	{
		me.Gold += 100000;
		GuildIntro("Found");
		Assert.Equal("100,000", Text(P + "GuildFoundPopUp(Clone)/createGuildCost"));
		// No name is typed, so the request goes out with an empty name. The server answers 1 and
		// the popup closes without MyGuild being set.
		Do("click " + P + "GuildFoundPopUp(Clone)/Create", "wait 1");   // empty name: the server refuses (1), the popup closes
		Assert.Null(Player.MyGuild);
		Assert.Equal(-1, PopUpLogic.Instance._currentPopUp);
		Assert.Empty(GameServer.State.Guilds.Values.Where(g => g.Members.ContainsKey(me.Id)));
		// The battle menu is still current after the refusal, so the intro starts again from its
		// guild icon without the Bottom/Battle click.
		Do("click Battle/Main/Icons/7/Button", "click " + P + "GuildIntroPopUp(Clone)/Found", "type " + P + "GuildFoundPopUp(Clone)/GuildName Knights", "click " + P + "GuildFoundPopUp(Clone)/Concepts/1", "click " + P + "GuildFoundPopUp(Clone)/Create", "wait 3");
		Assert.Equal(MainMenu.Guild, MenuLogic.Instance.CurrentMain);
		Assert.Equal(GuildGrade.Master, Player.MyGuild.Grade);
		Assert.Equal(ServerGuild("Knights").Id, Player.MyGuild.GuildId);
		Assert.Equal(1, ServerGuild("Knights").Concept);   // the concept icon clicked
		// The cost label reads 100,000, so paying it out of the 100000 added leaves the gold held
		// before the test, 55000. The next assertion checks that the client copy matches the
		// server's.
		Assert.Equal(55000, me.Gold);
		Assert.Equal(me.Gold, Player.Gold);
		Assert.Equal("Knights", Text("Guild/Main/guildName"));
		Assert.Equal("Tester", Text("Guild/Main/Members/item0/nickName"));   // GUILD_GET_MEMBER_LIST
	}

	[Fact]
	public void AGuildThatLetsAnyoneInIsJoinedFromTheRecommendedListAnotherIsAskedByName()
	{
		GuildIntro("Search");
		Assert.Equal(new[] { "Dragons", "Wolves" }, new[] { 0, 1 }.Select(i => Text(Search + "Recommend/item" + i + "/guildName")));
		// Dragons lets anyone in, so Join enters it at once. The server records grade 0, which the
		// client reads as GuildGrade.Normal.
		Do("click " + Search + "Recommend/item0", "click " + Search + "Mini/Join", "wait 3");
		Assert.Equal(MainMenu.Guild, MenuLogic.Instance.CurrentMain);
		Assert.Equal("Dragons", Player.MyGuild.GuildName);
		Assert.Equal(GuildGrade.Normal, Player.MyGuild.Grade);
		Assert.Equal(0, ServerGuild("Dragons").Members[me.Id]);
		Do("click Guild/Main/Quit", "click " + P + "NormalMessagePopUp(Clone)/Buttons/First", "wait 3");
		GuildIntro("Search");
		// Wolves is found by name. Its Mini button reads RequestToJoinGuild, so Join files a
		// request instead of joining: MyGuild stays null and the id lands in the guild's Requests.
		Do("click " + Search + "Tabs/Find", "type " + Search + "Find/Name Wolves", "click " + Search + "Find/Search");
		Assert.Equal(LangaugeController.Instance.GetText("RequestToJoinGuild"), Text(Search + "Mini/firstButtonText"));
		Do("click " + Search + "Mini/Join");
		Assert.Null(Player.MyGuild);
		Assert.Equal("Successfully request to join guild", Text(P + "NormalMessagePopUp(Clone)/Title"));
		Assert.Contains(me.Id, ServerGuild("Wolves").Requests);
	}

	[Fact]
	public void TheMasterAcceptsRefusesPromotesExpelsAndHandsTheGuildOver()
	{
		CreateKnights();
		Do("click Guild/Main/MemberManage", "click " + Manage + "Tabs/Requests");
		Assert.Equal(new[] { "Pell", "Kiro", "Suri" }, new[] { 0, 1, 2 }.Select(i => Text(Manage + "Requests/item" + i + "/nickName")));
		// Each handled request leaves the list, so item0 is Pell (accepted), then Kiro (accepted),
		// then Suri (refused with Second). On Members, item1 (Pell) is made Manager, item2 (Kiro)
		// is expelled, and item1 is handed the mastership.
		Do("click " + Manage + "Requests/item0", "click " + Manage + "Member/First", "click " + Manage + "Requests/item0", "click " + Manage + "Member/First",
			"click " + Manage + "Requests/item0", "click " + Manage + "Member/Second", "click " + Manage + "Tabs/Members",
			"click " + Manage + "Members/item1", "click " + Manage + "Member/Manager", "click " + Manage + "Members/item2", "click " + Manage + "Member/Second",
			"click " + Manage + "Members/item1", "click " + Manage + "Member/Master");
		Guild knights = ServerGuild("Knights");
		// Server grades are ints. After the hand-over the former master holds 1, which the client
		// shows as GuildGrade.Manager, and Pell, now named on the guildMaster label, holds 2.
		Assert.Equal(new Dictionary<string, int> { { me.Id, 1 }, { Id("Pell"), 2 } }, knights.Members);
		Assert.Empty(knights.Requests);
		Assert.Equal(GuildGrade.Manager, Player.MyGuild.Grade);
		Assert.Equal(LangaugeController.Instance.GetText("GuildMaster") + " : Pell", Text("Guild/Main/guildMaster"));
		Assert.Equal(new[] { "Tester", "Pell" }, Player.MyGuild.GuildMembers.Values.Select(m => m.NickName));
	}

	[Fact]
	public void TheMasterEditsTheNoticeAndTheOptionsThenLeavesTheGuildWhichCloses()
	{
		CreateKnights();
		Do("click Guild/Main/Notice", "type " + P + "GuildInfoEditPopUp(Clone)/Notice/Text Meet at nine", "click " + P + "GuildInfoEditPopUp(Clone)/Save",
			"click " + P + "NormalMessagePopUp(Clone)/Buttons/First");
		Assert.Equal("Meet at nine", Text("Guild/Main/guildExplanation"));
		// CheckJoin turns admission off (IsDirect false) and Concepts/2 picks concept 2. The
		// message popup from this save is dismissed only in the later step string.
		Do("click Guild/Main/Info", "click " + P + "GuildInfoEditPopUp(Clone)/Options/CheckJoin", "click " + P + "GuildInfoEditPopUp(Clone)/Options/Concepts/2",
			"click " + P + "GuildInfoEditPopUp(Clone)/Save");
		Guild knights = ServerGuild("Knights");
		Assert.Equal("Meet at nine", knights.Notice);
		Assert.False(knights.IsDirect);
		Assert.Equal(2, knights.Concept);
		// The master is the only member, so Quit closes the guild: the client goes back to the
		// battle menu and the server drops Knights. The last test shows proc 314 refusing a master
		// who still has members.
		Do("click " + P + "NormalMessagePopUp(Clone)/Buttons/First", "click Guild/Main/Quit", "click " + P + "NormalMessagePopUp(Clone)/Buttons/First", "wait 3");
		Assert.Null(Player.MyGuild);
		Assert.Equal(MainMenu.Battle, MenuLogic.Instance.CurrentMain);
		Assert.DoesNotContain(knights, GameServer.State.Guilds.Values);
	}

	[Fact]
	public void SavingOnlyANewConceptKeepsAGuildThatAsksToJoinAsking()
	{
		// The same founding path as CreateKnights, except that CheckJoin is ticked, so Knights is
		// created asking players to ask before joining.
		me.Gold += 100000;
		GuildIntro("Found");
		Do("type " + P + "GuildFoundPopUp(Clone)/GuildName Knights", "click " + P + "GuildFoundPopUp(Clone)/CheckJoin", "click " + P + "GuildFoundPopUp(Clone)/Create", "wait 3",
			"click " + P + "GuildFoundPopUp(Clone)/Cancel");
		Guild knights = ServerGuild("Knights");
		Assert.False(knights.IsDirect);
		// The edit changes only the concept. IsDirect stays false because the edit popup starts
		// from the stored admission rather than a default.
		Do("click Guild/Main/Info", "click " + P + "GuildInfoEditPopUp(Clone)/Options/Concepts/2", "click " + P + "GuildInfoEditPopUp(Clone)/Save");
		Assert.Equal(2, knights.Concept);
		Assert.False(knights.IsDirect);   // the popup starts from the stored admission
	}

	[Fact]
	public void FollowsFollowersSearchAndTheirRefusals()
	{
		// Friend is reached by sending OnClickMenu to MenuBase with the entry's path. The menu
		// switches to MainMenu.Friend while MenuHome/HomeMain stays in the hierarchy, which the
		// next click needs.
		Do("send MenuBase OnClickMenu MenuHome/HomeMain/Friend");   // MenuLogic.OnClickMenu: Friend is the home menu's
		Assert.Equal(MainMenu.Friend, MenuLogic.Instance.CurrentMain);
		Assert.True(PlayerHost.FindObject("MenuHome/HomeMain") != null);
		Do("click MenuHome/HomeMain/Friend");
		// The counts read current/limit: no follows out of 15, and two followers (Pell and Suri)
		// out of 100.
		Assert.Equal("0/15", Text(Follow + "Tabs/Follow/Count"));
		Assert.Equal("2/100", Text(Follow + "Tabs/Follower/Count"));
		Do("click " + Follow + "Tabs/Follower");
		Assert.Equal(new[] { "Pell", "Suri" }, Player.Followers.Values.Select(f => f.NickName));
		// Following Pell back makes the follow mutual, and the Follow tab then shows the
		// friend_tag status sprite for that entry.
		Do("click " + Follow + "Follower/item0/_button", "click " + Follow + "Mini/Left", "click " + Follow + "Tabs/Follow");   // follow back Pell
		Assert.Equal("friend_tag", PlayerHost.FindObject(Follow + "Follow/item0/_status").GetComponent<UISprite>().spriteName);
		Do("click " + Follow + "Follow/item0/_button", "click " + Follow + "Mini/Left", "click " + P + "NormalMessagePopUp(Clone)/Buttons/First");   // unfollow
		// Unfollowing Pell and deleting follower item1 (Suri) leave no follows and Pell as the
		// only follower. On the server, Suri no longer follows.
		Do("click " + Follow + "Tabs/Follower", "click " + Follow + "Follower/item1/_button", "click " + Follow + "Mini/Delete", "click " + P + "NormalMessagePopUp(Clone)/Buttons/First");
		Assert.Empty(Player.Follows);
		Assert.Equal(new[] { "Pell" }, Player.Followers.Values.Select(f => f.NickName));
		Assert.False(GameServer.State.ByNickname["Suri"].IsFollowing(me.Id));
		Do("click " + Follow + "Tabs/Search", "type " + Follow + "Search/Nickname Rival", "click " + Follow + "Search/Find", "click " + Follow + "Mini/Left");
		Assert.Equal(new[] { Id("Rival") }, me.Following().Select(a => a.Id));
		Assert.True(Player.Follows.ContainsKey(Id("Rival")));
		// Pell was unfollowed within this test, so the search shows FollowContent8 instead of
		// offering a follow. The last test shows the server's side of this wait with a
		// four-day-old UnsetTime.
		Do("click " + Follow + "Tabs/Search", "type " + Follow + "Search/Nickname Pell", "click " + Follow + "Search/Find");   // unfollowed today: wait 3 days
		Assert.Equal(LangaugeController.Instance.GetText("FollowContent8"), Text(P + "NormalMessagePopUp(Clone)/Content"));
	}

	[Fact]
	public void TheStrangerWhoHelpedInABattleIsFollowedFromPopUp16()
	{
		Do("click MenuBase/Bottom/Battle", "wait 3");
		Account rival = GameServer.State.Seed("rival-device", "Stranger", true);
		FollowInfo helper = new FollowInfo();
		// JObject builds the JSON text and LitJson.JsonMapper turns it into the object that
		// InitAsStranger reads.
		helper.InitAsStranger(LitJson.JsonMapper.ToObject(new JObject { { "id", rival.Id }, { "nickname", rival.Nickname }, { "current_team_level", 3 },
			{ "base_time", "2020-01-01 00:00:00" }, { "vip_grade", 0 }, { "is_show_vip_cover", 0 } }.ToString()));
		DataController.Instance.HelperInfo = helper;   // as BattleMenuLogic.SelectHelper leaves it (a stranger from 205)
		// A minimal battle result. With HelperInfo set to a stranger, MoveScene opens the
		// CheckStranger popup, whose Left button follows the stranger as Owner.Friend.
		DataController.Instance.RecentBattleInfo = LitJson.JsonMapper.ToObject("{\"stage_rewards\":{\"act_id\":\"1000100\",\"stage_id\":\"2000101\"},\"act_clear\":0}");
		MenuLogic.Instance.MoveScene();
		Do("wait 1");
		Assert.Equal((int)PopUpMenu.CheckStranger, PopUpLogic.Instance._currentPopUp);
		Assert.Equal("Stranger", Text(P + "CheckStrangerPopUp(Clone)/Mini/_nickName"));
		Do("click " + P + "CheckStrangerPopUp(Clone)/Mini/Left");
		Assert.True(me.IsFollowing(rival.Id));
		Assert.Equal(Owner.Friend, Player.Follows[rival.Id].FriendType);
	}

	[Fact]
	public void AfterTheFollowListAStagesHelperListShowsItsBarsAndTheBattleStartsWithAHelper()
	{
		Do("click MenuHome/HomeMain/Friend", "click " + Follow + "Close");   // the players of social.json are made
		Do("click MenuBase/Bottom/Battle", "wait 3", "click Battle/Main/Icons/0/Button", "click Battle/Act/Acts/0/Icon",
			"click " + P + "StageListPopUp(Clone)/Stages/Table/StagePrefab_00/Start", "wait 2");
		// Opening the follow list first fills Player.Strangers, and every stranger must carry a
		// leader skill for its bar's label.
		Assert.All(Player.Strangers.Values, s => Assert.NotNull(s.LeaderMonster.LeaderSkill));   // each bar reads its leader's
		FollowInfo helper = BattleHelperUI.Helpers.Last();   // a stranger (no follows)
		// Bars are numbered down from 1000. For example, with three helpers the last helper's bar
		// is 1001 - 3 = 998, formatted as HelperBar_0998.
		string bar = "Battle/Helper/List/HelperBar_" + (1001 - BattleHelperUI.Helpers.Count).ToString("0000");
		Assert.Equal(helper.LeaderMonster.LeaderSkill.Name, Text(bar + "/leaderSkillName"));
		Do("click " + bar, "wait 2", "click Battle/LastCheck/Start");
		// The scene change is waited for with Until before the server's record of the helper is
		// checked.
		Until(() => SceneController.Instance.CurrentScene == Scene.Battle);
		Assert.True(me.HelperFightTimes.ContainsKey(helper.Id));   // STAGE_ENTER's friend_id
	}

	[Fact]
	public void MailRewardsReachThePlayerAndAMailWithoutRewardsIsDeleted()
	{
		Do("click MenuHome/HomeMain/Mail");
		// Guild fund (MailBar_2) carries a reward, so its First button reads Receive. Notice
		// (MailBar_1) has none and reads Delete.
		Assert.Equal(new[] { "Welcome!", "Notice", "Guild fund" }, new[] { 0, 1, 2 }.Select(i => Text(P + "MailListPopUp(Clone)/List/MailBar_" + i + "/title")));
		Do("click " + P + "MailListPopUp(Clone)/List/MailBar_2");
		Assert.Equal(LangaugeController.Instance.GetText("Receive"), Text(P + "MailPopUp(Clone)/First/Label"));
		int gold = Player.Gold;
		Do("click " + P + "MailPopUp(Clone)/First", "click " + P + "MailListPopUp(Clone)/List/MailBar_1");
		Assert.Equal(LangaugeController.Instance.GetText("Delete"), Text(P + "MailPopUp(Clone)/First/Label"));
		Do("click " + P + "MailPopUp(Clone)/First");
		// Receiving adds 100000 gold and removes that mail, so only Welcome! remains on both sides
		// and only MailBar_0 stays active in the list.
		Assert.Equal(gold + 100000, Player.Gold);
		Assert.Equal(me.Gold, Player.Gold);
		Assert.Equal(new[] { "Welcome!" }, Player.Mails.Values.Select(m => m.Title));
		Assert.Equal(new[] { "Welcome!" }, me.Mails.Select(m => m.Title));
		Assert.Equal("MailBar_0", PlayerHost.FindObject(P + "MailListPopUp(Clone)/List").transform.Cast<Transform>().Single(t => t.gameObject.activeSelf).name);
	}

	// The stand-in's refusals the jobs rest on, as the client's codes read them.
	[Fact]
	public void TheServerRefusesWhatTheRulesForbid()
	{
		// rc splits a form on '&' and then '=', adds the account's user_id, hands the map to
		// Procs.Answer with the server's state and data, and returns contents.result_code. The
		// client plays no part in these checks.
		Func<Account, string, int> rc = (a, form) => (int)JObject.Parse(Procs.Answer(("user_id=" + a.Id + "&" + form).Split('&').Select(kv => kv.Split('='))
			.ToDictionary(kv => kv[0], kv => kv[1]), GameServer.State, GameServer.Data))["contents"]["result_code"];
		// The account starts this test with 55000 gold, below the 100000 cost, so founding answers
		// 3.
		Assert.Equal(3, rc(me, "proc=307&name=Knights&is_direct=1&concept=0&explanation="));   // 55000 gold < 100000
		me.Gold = 300000;
		// The existing guild is Dragons, yet "dragons" is refused as taken, so the name comparison
		// ignores letter case.
		Assert.Equal(2, rc(me, "proc=307&name=dragons&is_direct=1&concept=0&explanation="));   // the name is taken
		Assert.Equal(0, rc(me, "proc=307&name=Knights&is_direct=1&concept=0&explanation="));
		// Once Knights exists, the same account founding again gets 4, and proc 1 then reports
		// Knights as its guild.
		Assert.Equal(4, rc(me, "proc=307&name=Other&is_direct=1&concept=0&explanation="));     // already in a guild
		Assert.Equal("Knights", (string)JObject.Parse(Procs.Answer(new Dictionary<string, string> { { "proc", "1" }, { "user_id", me.Id } }, GameServer.State, GameServer.Data))["contents"]["guild_info"]["name"]);
		Assert.Equal(2, rc(me, "proc=308&guild_id=" + ServerGuild("Dragons").Id));
		Assert.Equal(0, rc(me, "proc=309&target_id=" + Id("Pell")));
		Assert.Equal(2, rc(me, "proc=314"));                                                   // a master with members
		Account mira = GameServer.State.ByNickname["Mira"];                                         // a manager of Dragons
		// Mira manages Dragons, and Rival is its master, so the expel answers 2; Mira's 317
		// answers 1.
		Assert.Equal(2, rc(mira, "proc=315&target_id=" + Id("Rival")));     // may not expel the master
		Assert.Equal(1, rc(mira, "proc=317&is_hide=0&is_direct=0&concept=1"));
		Assert.Equal(4, rc(me, "proc=200&is_stage=0&friend_id=" + me.Id));
		// With a follow box of 1, following Rival succeeds (0), asking again gives 1, and Mira is
		// refused with 2. After 201 unfollows Rival, following again answers 5 until UnsetTime is
		// moved four days back, past the three-day wait.
		me.MaxFollowBox = 1;
		Assert.Equal(0, rc(me, "proc=200&is_stage=0&friend_id=" + Id("Rival")));
		Assert.Equal(1, rc(me, "proc=200&is_stage=0&friend_id=" + Id("Rival")));
		Assert.Equal(2, rc(me, "proc=200&is_stage=0&friend_id=" + Id("Mira")));
		Assert.Equal(0, rc(me, "proc=201&friend_id=" + Id("Rival")));
		Assert.Equal(5, rc(me, "proc=200&is_stage=0&friend_id=" + Id("Rival")));
		me.Follows[Id("Rival")].UnsetTime = DateTime.Now.AddDays(-4);
		Assert.Equal(0, rc(me, "proc=200&is_stage=0&friend_id=" + Id("Rival")));
		// A nickname that no account has answers 1.
		Assert.Equal(1, rc(me, "proc=206&nickname=Nobody"));
	}
}
