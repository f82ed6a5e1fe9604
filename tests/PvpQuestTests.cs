// PvP, ranking, quests, attendance and stage selection, each from the game's start (a known device at team
// level 10, at MenuHome) through the game's own classes; then the server's refusals that these jobs rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class PvpQuestTests : GameTest
{
	/// <summary>
	/// Path prefix of the popups opened under MenuBase.
	/// </summary>
	const string P = "MenuBase/PopUp/";

	// A known device at team level 10 (a test changes the account before Home).
	public PvpQuestTests()
	{
		// A static list on BattlePvpUI; clearing it keeps one test's enemy decks out of the next.
		BattlePvpUI.PvpEnemiLeaderDecks.Clear();
		// Experience 3200 is team level 10, the level PvP needs (ServerRefusals gets code 9 below
		// it).
		me.TeamExperience = 3200;
	}

	/// <summary>
	/// Unlike Shown, this assumes the object exists and has a UILabel.
	/// </summary>
	static string Text(string path) { return PlayerHost.FindObject(path).GetComponent<UILabel>().text; }
	/// <summary>
	/// activeInHierarchy is false when the object or any parent is inactive.
	/// </summary>
	static bool Shown(string path) { GameObject o = PlayerHost.FindObject(path); return o != null && o.activeInHierarchy; }
	static void PvpMenu() { Do("click MenuBase/Bottom/Battle", "wait 3", "click Battle/Main/Icons/5/Button", "wait 2"); }

	/// <summary>
	/// Builds the request form that the procs read and answers it in-process, without the network.
	/// Fields come in name/value pairs after user_id, so ("proc","135","enemy_id",x) gives user_id,
	/// proc=135 and enemy_id=x; an odd count runs past the array. The "contents" object of the
	/// answer is returned.
	/// </summary>
	static JObject Call(ServerState state, Account a, params string[] fields)
	{
		Dictionary<string, string> form = new Dictionary<string, string> { { "user_id", a.Id } };
		for (int i = 0; i < fields.Length; i += 2)
			form[fields[i]] = fields[i + 1];
		return (JObject)JObject.Parse(Procs.Answer(form, state, state.Data))["contents"];
	}

	[Fact]
	public void PvpSearchRefreshDeckAndChallengeEnterTheBattle()
	{
		Home();
		PvpMenu();
		Assert.Equal(me.PvpRank.ToString("N0"), Text("Pvp/Main/_pvpRank"));
		// The three names shown before Next, kept to prove the list changes.
		string[] first = Enumerable.Range(0, 3).Select(i => Text("Pvp/Main/Enemies/" + i + "/Name")).ToArray();
		Do("click Pvp/Main/Next");
		Assert.NotEqual(first[0], Text("Pvp/Main/Enemies/0/Name"));
		Do("click Pvp/Main/Enemies/0/Info");
		Assert.Equal(Text("Pvp/Main/Enemies/0/Name"), Text(P + "PvpEnemyDeckPopUp(Clone)/Name"));
		Do("click " + P + "PvpEnemyDeckPopUp(Clone)/Challenge");
		Until(() => SceneController.Instance.CurrentScene == Scene.Battle);
		Assert.Equal(CommonValue.PvpActId, DataController.Instance.CurrentBattleInfo.ActId);
		Assert.Equal(me.PvpEnemy.Id, DataController.Instance.CurrentBattleInfo.EnemyId);
		// The enemy fought comes from the refreshed list, not the first one.
		Assert.NotEqual(first[0], me.PvpEnemy.Nickname);
		Assert.Equal(9, me.BattlePoint);
		// The battle point spent shows in both the server account and the client's player data.
		Assert.Equal(9, DataController.Instance.Player.Bp);
	}

	[Fact]
	public void PvpHistoryRewardsAndShopPopupsOpenFromThePvpMenu()
	{
		Account novice = GameServer.State.PvpRanking().First(x => x.Nickname == "Novice");
		// Proc 135 starts a fight and 136 sends its result, so the record list has an entry before
		// the menu opens.
		Call(GameServer.State, me, "proc", "135", "enemy_id", novice.Id);
		Call(GameServer.State, me, "proc", "136", "enemy_id", novice.Id, "is_victory", "1");   // the battle's result proc
		Home();
		PvpMenu();
		Do("click Pvp/Main/Record");
		Assert.Equal("Novice", Text(P + "PVPRecordPopUp(Clone)/List/item0/Name"));
		Do("click " + P + "PVPRecordPopUp(Clone)/List/item0");
		Assert.Equal("Novice", Text(P + "PVPRecordPopUp(Clone)/EnemyDeck/Name"));
		Do("send MenuBase/PopUp ClosePopUp", "click Pvp/Main/Reward");
		Assert.Equal("~1000위", Text(P + "PvPRewardPopUp(Clone)/List/item3/Rank"));
		Do("send MenuBase/PopUp ClosePopUp", "click Pvp/Main/Shop", "wait 1");
		Assert.True(Shown(P + "PvpStoreShopPopUp(Clone)"));
	}

	// MainMenu.Rank goes to the home menu (SceneController, MenuLogic.GetMenuLogic): no scene holds RankMenuLogic, so the
	// leader board is never shown; PVP_MY_RANK_INFO answers what RankLeaderBoardUI reads.
	[Fact]
	public void RankGoesHomeAndMyRankInfoFollowsTheFights()
	{
		Home();
		// The Rank menu resolves to the home menu's logic.
		Assert.Same(HomeMenuLogic.Instance, MenuLogic.Instance.GetMenuLogic(MainMenu.Rank));
		Assert.Null(RankMenuLogic.Instance);
		Account brawler = GameServer.State.PvpRanking().First();
		Call(GameServer.State, me, "proc", "135", "enemy_id", brawler.Id);
		Call(GameServer.State, me, "proc", "136", "enemy_id", brawler.Id, "is_victory", "1");
		// Proc 134 asks for the caller's own rank info after the one win above.
		JObject rank = Call(GameServer.State, me, "proc", "134", "rank_target", "1");
		// Rank 1 with 1200 points, one win and a streak of one.
		Assert.Equal(new[] { 1, 1200, 1, 1 }, new[] { (int)rank["rank"], (int)rank["rank_point"], (int)rank["fight_win"], (int)rank["continually_win"] });
	}

	[Fact]
	public void MainQuestRewardAndShortcutToTheAct()
	{
		// Status 3 is a finished quest whose reward is untaken; ServerRefusals shows proc 601
		// answering 2 before it and 0 after it. Taking the reward sets 4.
		me.QuestStatus[3000201] = 3;
		Home();
		Do("click MenuBase/Bottom/Quest", "wait 2", "click Quest/Main/MainQuestsRoot/Root/StageBar_3", "wait 1", "click CutInDialogController/JsonDialogPrefab(Clone)");
		Assert.Equal(4, me.QuestStatus[3000201]);
		Assert.Equal(CommonValue.QuestStatus.Clear, DataController.Instance.Quests[3000201].Status);
		Assert.Equal(56000, DataController.Instance.Player.Gold);
		// The quest popup's Second button goes to the stage list of the quest's act.
		Do("send MenuBase/PopUp ClosePopUp", "click Quest/Main/MainQuestsRoot/Root/StageBar_8", "click " + P + "QuestPopUp(Clone)/Buttons/Second", "wait 3");
		Assert.Equal("Green Meadow", Text(P + "StageListPopUp(Clone)/ActName"));
	}

	[Fact]
	public void DailyQuestListAndReward()
	{
		// One unit of progress fills daily quest 10's count of 1/1, so its reward can be taken.
		me.DailyQuestProgress[10] = 1;
		Home();
		Do("click MenuHome/HomeMain/DailyQuest");
		Assert.Equal("1/1", Text(P + "DailyQuestPopUp(Clone)/List/StageBar_10/Count"));
		Do("click " + P + "DailyQuestPopUp(Clone)/List/StageBar_10", "wait 1");
		Assert.True(Shown(P + "DailyQuestRewardPopUp(Clone)"));
		Assert.Equal(57000, me.Gold);
		Assert.False(DataController.Instance.DailyQuests[10].HaveReward);
	}

	[Fact]
	public void AttendanceOpensAfterLoginWithTheDaysReward()
	{
		Home(true);
		Assert.Equal(7, PlayerHost.FindObject(P + "AttendancePopUp(Clone)/Days").transform.childCount);
		Assert.Equal("55,000", Text("MenuBase/TopUI/Gold"));
		Do("click " + P + "AttendancePopUp(Clone)/Close");
		Assert.False(Shown(P + "AttendancePopUp(Clone)"));
		// After Close, the top UI's attendance button opens the popup again.
		Do("send MenuBase/TopUI OnClickAttendanceButton");
		Assert.True(Shown(P + "AttendancePopUp(Clone)"));
	}

	[Fact]
	public void StageSelectionWithAHelperEntersTheBattle()
	{
		Home();
		Do("click MenuBase/Bottom/Battle", "wait 3", "click Battle/Main/Icons/0/Button", "click Battle/Act/Acts/0/Icon",
			"click " + P + "StageListPopUp(Clone)/Stages/Table/StagePrefab_00/Start", "wait 2");
		string stranger = BattleHelperUI.Helpers.First(h => h.FriendType == Owner.Stranger).Id;
		// Bars are named from 1000 down by list index, four digits wide: index 0 is
		// HelperBar_1000, index 3 is HelperBar_0997.
		string bar = "Battle/Helper/List/HelperBar_" + (1000 - BattleHelperUI.Helpers.FindIndex(h => h.Id == stranger)).ToString("0000");
		Do("click " + bar, "wait 2", "click Battle/LastCheck/Start");
		Until(() => SceneController.Instance.CurrentScene == Scene.Battle);
		Assert.Equal("2000101", DataController.Instance.CurrentBattleInfo.StageId);
		Assert.Equal(47, me.Stamina);
		Assert.Equal(2005, me.SoulPoint);
		Assert.True(me.HelperFightTimes.ContainsKey(stranger));
	}

	[Fact]
	public void TheWorldMapsGoAndStopTipAndEquipmentIcons()
	{
		Home();
		Do("click MenuBase/Bottom/Battle", "wait 3", "click Battle/Main/Icons/4/Button", "wait 2");
		Assert.Equal("Go and Stop", Text(P + "StageListPopUp(Clone)/ActName"));
		Do("send MenuBase/PopUp ClosePopUp", "click Battle/Main/Icons/4/Tip/Button");
		Assert.Equal(ContentsCategory.GoAndStop, PlayerHost.FindObject("Battle/Main/TipPopUp").GetComponent<TipPopUpUI>().targetCategory);
		Do("click Battle/Main/TipPopUp/Close", "wait 1", "click Battle/Main/Icons/6/Button", "wait 3");
		Assert.False(Shown("Battle/Main/TipPopUp"));
		Assert.Equal(MainMenu.Equipment, MenuLogic.Instance.CurrentMain);
	}

	[Fact]
	public void TheTechnicalActsOpenEvenWithoutAnAct()
	{
		me.TeamExperience = (int)((JArray)GameServer.Data.Server["team_level_exp"])[12];   // team level 13
		Home();
		Do("click MenuBase/Bottom/Battle", "wait 3");
		// Calls the act selection directly, so no act is needed to open the technical acts.
		BattleMenuLogic.Instance.SelectActType(ContentsCategory.Technical);   // what the contents-open popup (team level 13) does
		Do("wait 2");
		Assert.True(Shown("Battle/Act"));
		Assert.False(Shown("Battle/Act/Acts/0"));
	}

	[Fact]
	public void TooLittleStaminaIsRefusedBeforeAnyRequest()
	{
		// Too little stamina for the first stage, so the client refuses before sending anything.
		me.Stamina = 2;
		Home();
		Do("click MenuBase/Bottom/Battle", "wait 3", "click Battle/Main/Icons/0/Button", "click Battle/Act/Acts/0/Icon",
			"click " + P + "StageListPopUp(Clone)/Stages/Table/StagePrefab_00/Start", "wait 2", "click Battle/Helper/List/HelperBar_1001", "wait 1", "click Battle/LastCheck/Start");
		Assert.Equal(LangaugeController.Instance.GetText("StageEnterFail"), Text(P + "NormalMessagePopUp(Clone)/Title"));
		// No try on the stage proves that no enter request reached the server.
		Assert.Equal(0, me.Stage("2000101").TryCount);
		Assert.Equal(Scene.Menu, SceneController.Instance.CurrentScene);
	}

	[Fact]
	public void DailyDungeonTriesAreResetForSoulStones()
	{
		// One try of the daily act is already used, so entering it asks for a reset.
		me.ActTries[1070100] = 1;
		Home();
		Do("click MenuBase/Bottom/Battle", "wait 3", "click Battle/Main/Icons/3/Button", "click Battle/Act/Acts/0/Icon");
		Assert.Equal(LangaugeController.Instance.GetText("DailyActResetConfirmTitle"), Text(P + "NormalMessagePopUp(Clone)/Title"));
		Do("click " + P + "NormalMessagePopUp(Clone)/Buttons/First");
		Assert.Equal(0, me.ActTryCount(1070100));
		Assert.Equal(290, me.SoulStone);
		Assert.Equal(290, DataController.Instance.Player.SoulStone);
		Assert.True(DataController.Instance.Player.StageRestrictInfos[1070100].CanTry());
	}

	// The refusals the jobs' result codes rest on, straight from the procs.
	[Fact]
	public void ServerRefusals()
	{
		// A separate ServerState on the same data, so these calls leave the game's shared server
		// untouched.
		ServerState state = new ServerState(new GameData(Path.Combine(Dir, "data")));
		Account a = state.Seed("d1", "A", true), b = state.Seed("d2", "B", true);
		// Adds the PvP opponents, among them Novice, which the calls below fight.
		state.EnsurePvpOpponents();
		Func<JObject, int> rc = j => (int)j["result_code"];
		Assert.Equal(9, rc(Call(state, a, "proc", "130")));                                   // PvP under team level 10
		// Both accounts are still under team level 10 here.
		Assert.Equal(3, rc(Call(state, a, "proc", "135", "enemy_id", b.Id)));
		a.TeamExperience = b.TeamExperience = 3200;
		Assert.Equal(2, rc(Call(state, a, "proc", "135", "enemy_id", a.Id)));                 // oneself
		Assert.Equal(0, rc(Call(state, b, "proc", "135", "enemy_id", state.ByNickname["Novice"].Id)));
		// While B's fight with Novice runs, A's challenge answers 4 with B's start time.
		JObject busy = Call(state, a, "proc", "135", "enemy_id", state.ByNickname["Novice"].Id);
		Assert.Equal(4, rc(busy));                                                             // B fights Novice
		Assert.NotNull(busy["pvp_time_info"]["pvp_start_time"]);
		a.BattlePoint = 0;
		// No battle points left answers 1.
		Assert.Equal(1, rc(Call(state, a, "proc", "135", "enemy_id", b.Id)));

		Assert.Equal(1, rc(Call(state, a, "proc", "601", "quest_id", "1")));                  // no such quest
		Assert.Equal(2, rc(Call(state, a, "proc", "601", "quest_id", "3000202")));            // not finished
		a.QuestStatus[3000202] = 3;
		Assert.Equal(0, rc(Call(state, a, "proc", "601", "quest_id", "3000202")));
		Assert.Equal(3, rc(Call(state, a, "proc", "601", "quest_id", "3000202")));            // taken
		Assert.Equal(1, rc(Call(state, a, "proc", "600", "quest_index", "10")));              // not done

		// Proc 54 resets an act's tries; act 1000100 has no limit to reset.
		Assert.Equal(1, rc(Call(state, a, "proc", "54", "act_id", "1000100")));               // no try limit
		Assert.Equal(2, rc(Call(state, a, "proc", "54", "act_id", "1070100")));               // tries left
		// The first entry into the daily act succeeds; the second answers 10.
		Assert.Equal(0, rc(Call(state, a, "proc", "50", "act_id", "1070100", "stage_id", "2070101", "current_deck_index", "0")));
		Assert.Equal(10, rc(Call(state, a, "proc", "50", "act_id", "1070100", "stage_id", "2070101", "current_deck_index", "0")));
		a.SoulStone = 5;
		// 5 soul stones are too few for the reset (4); 100 are enough (0).
		Assert.Equal(4, rc(Call(state, a, "proc", "54", "act_id", "1070100")));
		a.SoulStone = 100;
		Assert.Equal(0, rc(Call(state, a, "proc", "54", "act_id", "1070100")));
		a.ActTries[1070100] = 1;
		// A second reset after the day's one answers 3.
		Assert.Equal(3, rc(Call(state, a, "proc", "54", "act_id", "1070100")));               // one reset a day without VIP
		// friend_id 999 is no account the server knows; entering with it answers 8.
		Assert.Equal(8, rc(Call(state, a, "proc", "50", "act_id", "1000100", "stage_id", "2000101", "current_deck_index", "0", "friend_id", "999")));
	}
}
