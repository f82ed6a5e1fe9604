// The battle's jobs, each from the game's start through the game's own classes: the engine stand-in's
// player (PlayerHost) runs the scene file, the game-server stand-in runs in-process.
using System;
using System.Collections;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts from what the constructor leaves. Tests that need another account state call
/// PlayerHost.Reset, change `me`, then call Load again before entering a battle.
/// </summary>
public class BattleTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each fact, so each test begins with Load having brought the
	/// game to the start banner.
	/// </summary>
	public BattleTests() { Load(); }

	// Scene 0 until the start shows its banner after the login (not closed, no tap); the developer panel enters the battles.
	static void Load() { Intro(() => PlugInManager.Instance != null && PlugInManager.Instance.isShowPopUp); }

	// In battle the frames are counted (turns, timers): each command runs only its own frames, not GameTest's wait for the network.
	static new string Do(params string[] commands) { return string.Concat(commands.Select(PlayerHost.Execute)); }

	// STAGE_ENTER through the developer panel (DevelopController.EnterBattle), then the battle's first turn.
	static void Enter(string actId, string stageId)
	{
		// The two ids are typed into the panel's fields before EnterBattle is sent, so the panel
		// reads both. The tests pair them as 1000100 with 2000101, 1000200 with 2000202 and
		// 1040100 with 2040101.
		Do("type DevelopController/StageTest/ActId " + actId, "type DevelopController/StageTest/StageId " + stageId, "send DevelopController EnterBattle", "wait 10");
	}

	// A PvP battle against a seeded rival through the developer panel (DevelopController.EnterPvpBattle), at that team experience.
	void EnterPvp(int teamExperience)
	{
		// The player is reset before `me` is changed and Load runs after it, so the restarted game
		// logs in with the new team experience.
		PlayerHost.Reset();
		me.TeamExperience = teamExperience;
		Account rival = GameServer.State.Seed("rival-device", "Rival", true);
		Load();
		Do("type DevelopController/pvpId " + rival.Id, "send DevelopController EnterPvpBattle", "wait 10");
	}

	/// <summary>
	/// Slots can hold actors without a MonsterInfo, which is why the tests filter on MonsterInfo !=
	/// null before reading hit points.
	/// </summary>
	static BaseActorObject Player(int i) { return BattleLogic.Instance._playerActors[i]; }
	static BaseActorObject Enemy(int i) { return BattleLogic.Instance._enemyActors[i]; }

	static BattleLogic B { get { return BattleLogic.Instance; } }
	static string Label(string path) { return PlayerHost.FindObject(path).GetComponent<UILabel>().text; }
	/// <summary>
	/// The value is -2 when no PopUpLogic exists. The loops test PopUp &lt; 0, so a missing popup
	/// logic counts the same as no popup open.
	/// </summary>
	static int PopUp { get { return PopUpLogic.Instance == null ? -2 : PopUpLogic.Instance._currentPopUp; } }

	// Taps every ready monster's button each player turn (after aiming at the first living enemy) until a popup opens.
	static void FightByTaps(int maxTurns)
	{
		// The loop stops after maxTurns, when BattleLogic is gone (the scene was left) or when any
		// popup opens: stage clear, GoOrStop, continue or a result.
		for (int t = 0; t < maxTurns && B != null && PopUp < 0; t++)
		{
			// The target is the first enemy slot that holds a monster with hit points left; null
			// when all are down.
			BaseActorObject target = B._enemyActors.FirstOrDefault(e => e.MonsterInfo != null && e.CurrentHp > 0);
			// Aiming is skipped once a target is set, so a target kept from an earlier turn is not
			// clicked again.
			if (B.WhoHasTurn == ActorType.Player && target != null && B.AimedTarget == null) Do("click " + target.name);
			// Only the first five buttons (0 to 4) are tapped. The turn is rechecked before each
			// tap because a tap can end the player's turn.
			for (int i = 0; i < 5; i++)
				if (B.WhoHasTurn == ActorType.Player && Player(i).EnableAction) Do("tap PlayerActorButton_" + i);
			// This gives the enemies' turn time to play out before the next round of taps.
			Do("wait 3");
		}
	}

	// Defends (the skip button: ClickAllDefence) until the player's turn comes back `turns` times.
	static void Defend(int turns)
	{
		// Defend(0) does nothing, which lets the tests pass a skill's ElapsedTurn when it is
		// already 0.
		for (int t = 0; t < turns; t++)
		{
			Do("click Battle/UI/SkipButton");
			// The wait for the player's turn is capped at 20 waits. If the turn has not come back
			// by then, the next skip is clicked anyway.
			for (int w = 0; w < 20 && B.WhoHasTurn != ActorType.Player; w++) Do("wait 1");
		}
	}

	[Fact]
	public void StageBattleIsWonByTapsAndTheVictoryGivesTheRewards()
	{
		Enter("1000100", "2000101");
		// A fresh stage battle shows its first round on the round label.
		Assert.Equal("ROUND 1", B.BattleUI.round.text);
		// Clicking an enemy actor aims at it; FightByTaps then leaves that aim alone.
		Do("click EnemyActor_0");
		Assert.Same(Enemy(0), B.AimedTarget);
		int hp = Enemy(0).CurrentHp;
		Do("tap PlayerActorButton_0", "wait 1");
		// After one wait the shown hit points (UIHp) have caught up with the real ones.
		Assert.True(Enemy(0).CurrentHp < hp && Enemy(0).UIHp == Enemy(0).CurrentHp);
		FightByTaps(30);
		Assert.Equal((int)PopUpMenu.StageClear, PopUp);
		Do("wait 10");
		Assert.Equal(me.Gold, DataController.Instance.Player.Gold);
		Assert.Equal(me.TeamExperience, DataController.Instance.Player.Experience);
		Assert.Equal(1, me.Stages["2000101"].ClearCount);
		// Clearing 2000101 adds the next stage 2000102 to the account and clears the battle in
		// progress.
		Assert.True(me.Stages.ContainsKey("2000102") && me.BattleStageId == null);
		// The clear popup's Next button appears only after up to 20 taps on Touch. Next is clicked
		// once it exists.
		for (int i = 0; i < 20 && PlayerHost.FindObject("Battle/PopUp/StageClearPopUp(Clone)/Next") == null; i++) Do("click Battle/PopUp/StageClearPopUp(Clone)/Touch");
		Do("click Battle/PopUp/StageClearPopUp(Clone)/Next", "wait 10");
		Assert.Equal(Scene.Menu, SceneController.Instance.CurrentScene);
		Assert.Null(BattleLogic.Instance);
		me.Stage("2000202");   // the last stage of the last normal act: Next has no act to go on to
		Enter("1000200", "2000202");
		// Key V is the developer hotkey that wins the battle at once, as
		// DeveloperHotkeysDefendAndWin checks.
		Do("key V", "wait 10");
		for (int i = 0; i < 20 && PlayerHost.FindObject("Battle/PopUp/StageClearPopUp(Clone)/Next") == null; i++) Do("click Battle/PopUp/StageClearPopUp(Clone)/Touch");
		Do("click Battle/PopUp/StageClearPopUp(Clone)/Next", "wait 10");
		Assert.Equal((int)PopUpMenu.StageList, PopUp);   // the act's stage list
	}

	[Fact]
	public void SwipeUpCastsTheActiveSkillWhenItsCooldownIsOverAndRestartsIt()
	{
		Enter("1000100", "2000101");
		// Slot 3's active skill is the one the swipe-up on PlayerActorButton_3 casts.
		BaseSkill breath = Player(3).ActiveSkill;   // Tidal Wave (105001001): a Breath on up to 5 enemies
		Assert.IsType<Breath>(breath);
		Do("send PlayerActorButton_3 OnSwipeUpButton", "wait 3");
		// An enemy at full hit points shows the cast did nothing.
		Assert.Equal(Enemy(0).MaxHp, Enemy(0).CurrentHp);   // refused: still cooling down
		// Each defended turn counts ElapsedTurn down; defending exactly that many turns brings it
		// to 0, as the next assert checks.
		Defend(breath.ElapsedTurn);
		Assert.Equal(0, breath.ElapsedTurn);
		Do("send PlayerActorButton_3 OnSwipeUpButton", "wait 6");
		Assert.True(B._enemyActors.Where(e => e.MonsterInfo != null).All(e => e.CurrentHp < e.MaxHp));
		// Casting restarts the count at the cooldown the skill info gives for the skill's level.
		Assert.Equal(breath.SkillInfo.GetCooltime(breath.Level), breath.ElapsedTurn);
	}

	[Fact]
	public void EachSkillFamilyDoesWhatItsClassComputes()
	{
		Enter("1000100", "2000101");
		BaseActorObject caster = Player(2), wounded = Player(1), enemy = Enemy(0);
		Func<int, BaseSkill> make = index =>
		{
			// Only the index changes from one skill to the next, so the index alone picks both the
			// class InitActorSkill makes and the effect it has.
			SkillInfo info = new SkillInfo(index, 130, 130, 3, 1, "s", "e", 0, false, 0, 0, 0, 0, 0, 0, AttackMoveType.InPlace);
			BaseSkill skill = caster.InitActorSkill(info);
			skill.InitSkill(info, 1, caster);
			return skill;
		};
		// The skill's coroutine runs on BattleLogic and the player runs 3 seconds, so each effect
		// is done before the asserts.
		Action<BaseSkill> run = skill => { Assert.True(skill.CanDoSkillNow()); B.StartCoroutine(skill.DoSkill()); PlayerHost.RunSeconds(3); };
		// damage: a Breath on one enemy
		BaseSkill breath = make(101000001);
		run(breath);
		Assert.Equal(enemy.MaxHp - 195, enemy.CurrentHp);   // 130, Red on a Green monster: x1.5
		// heal
		wounded.CurrentHp = 10;
		run(make(300010310));   // all (0), fixed (0), at once (1), allies (0), every attribute (31)
		// The heal adds 130 to the 10 left: 140.
		Assert.Equal(10 + 130, wounded.CurrentHp);
		// buff: Enhance (all attributes, attack, 3 turns) multiplies the damage factor by 130%
		float factor = caster.EnhanceDamageFactor;
		run(make(410031030));
		// The float comparison uses 3 decimal places. For example, a factor of 1.0 must become
		// 1.3.
		Assert.Equal(factor * 1.3f, caster.EnhanceDamageFactor, 3);
		Assert.Contains(caster.Buffs, b => b.skillType == SkillType.Enhance);
		// debuff: Poison on an enemy
		run(make(531100000));
		Assert.Contains(B._enemyActors.SelectMany(e => e.Buffs), b => b.skillType == SkillType.Poison);
		// the factory's classes, MultiHit included
		Assert.IsType<MultiHit>(make(120000000));
		// A freshly made MultiHit can be used at once.
		Assert.True(make(120000000).CanDoSkillNow());
		Assert.IsType<TouchAttack>(make(110000000));
		Assert.IsType<DiceAttack>(make(110100000));
		Assert.IsType<Revive>(make(611000000));
		Assert.IsType<Nothing>(make(900000000));
	}

	[Fact]
	public void DefendSkipsTheTurnDetailsShowOnLongPressAndAutoIsLockedBelowLevelFive()
	{
		Enter("1000100", "2000101");
		Assert.Equal(PlayType.Manual, B.CurrentPlayType);
		// Below team level five the lock icon is shown and the auto button's collider is off, so
		// it cannot be clicked.
		Assert.True(B.autoButton.lockIcon.gameObject.activeSelf);
		Assert.False(B.autoButton.GetComponent<BoxCollider>().enabled);
		// OnPress true is the long press: the actor joins DetailTarget and the skill detail shows
		// its active skill's name.
		Do("send PlayerActorButton_1 OnPress true");
		Assert.Contains(Player(1), B.DetailTarget);
		Assert.Equal(Player(1).ActiveSkill.SkillInfo.Name, B.skillDetailObject.name.text);
		// Releasing the press empties DetailTarget. Swiping down puts actor 0 in defence mode and
		// uses up its action.
		Do("send PlayerActorButton_1 OnPress false", "send PlayerActorButton_0 OnSwipeDownButton");
		Assert.True(Player(0).IsDefenceMode && !Player(0).EnableAction);
		Assert.Empty(B.DetailTarget);
		Do("click Battle/UI/SkipButton");
		// With every actor defending, the skip hands the turn to the enemies and back, so the
		// total turn count reaches 2.
		Assert.Equal(2, B.TotalTurnCount);   // everyone defended: the enemies' turn came and went
	}

	[Fact]
	public void AutoButtonPlaysTheBattleFromTeamLevelFive()
	{
		PlayerHost.Reset();
		// A team experience of 10000 puts the team at level five or above, so the auto button is
		// unlocked.
		me.TeamExperience = 10000;
		Load();
		Enter("1000100", "2000101");
		Assert.False(B.autoButton.lockIcon.gameObject.activeSelf);
		Do("click Battle/UI/AutoButton");
		Assert.Equal(PlayType.AutoForCommon, B.CurrentPlayType);
		// Auto play is given up to 60 waits to clear the stage.
		for (int i = 0; i < 60 && PopUp < 0; i++) Do("wait 1");
		Assert.Equal((int)PopUpMenu.StageClear, PopUp);
	}

	[Fact]
	public void DefeatOffersContinueForTenSoulStonesOrGivingUp()
	{
		Enter("1000100", "2000101");
		// With every monster at 1 hit point, the enemies' next hits end the battle in a loss.
		foreach (BaseActorObject a in B._playerActors.Where(a => a.MonsterInfo != null)) a.CurrentHp = 1;
		// Each pass defends one turn, up to 30, until the continue popup opens.
		for (int i = 0; i < 30 && PopUp < 0; i++) Defend(1);
		Assert.Equal((int)PopUpMenu.StageContinue, PopUp);
		int stones = me.SoulStone;
		Do("click Battle/PopUp/StageContinuePopUp(Clone)/Continue", "wait 3");
		Assert.Equal(stones - 10, me.SoulStone);
		Assert.Equal(me.SoulStone, DataController.Instance.Player.SoulStone);
		// Continuing brings every monster back to full hit points.
		Assert.True(B._playerActors.Where(a => a.MonsterInfo != null).All(a => a.CurrentHp == a.MaxHp));
		foreach (BaseActorObject a in B._playerActors.Where(a => a.MonsterInfo != null)) a.CurrentHp = 1;
		for (int i = 0; i < 30 && PopUp < 0; i++) Defend(1);
		Do("click Battle/PopUp/StageContinuePopUp(Clone)/Leave", "wait 10");
		Assert.Null(me.BattleStageId);
		Assert.Equal(Scene.Menu, SceneController.Instance.CurrentScene);
	}

	[Fact]
	public void PauseStopsTimeAndAbandonLeavesForTheMenu()
	{
		Enter("1000100", "2000101");
		Do("click Battle/UI/MenuButton");
		Assert.Equal((int)PopUpMenu.CommonPause, PopUp);
		// Pausing stops game time (timeScale 0), and Back sets it to 1 again.
		Assert.Equal(0f, Time.timeScale);
		Do("click Battle/PopUp/CommonPausePopUp(Clone)/Back");
		Assert.Equal(1f, Time.timeScale);
		// Escape opens the pause popup again, this time to abandon.
		Do("key Escape", "click Battle/PopUp/CommonPausePopUp(Clone)/Abandon", "wait 10");
		Assert.Equal(Scene.Menu, SceneController.Instance.CurrentScene);
	}

	[Fact]
	public void TouchAttackMiniGameHitsTheTappedEnemyForFiveSecondsThenTheCooldownRestarts()
	{
		Enter("1000100", "2000101");
		MiniGame touch = (MiniGame)Player(0).ActiveSkill;   // Touch Attack (110000000)
		Assert.IsType<TouchAttack>(touch);
		Defend(touch.ElapsedTurn);
		Do("send PlayerActorButton_0 OnSwipeUpButton", "wait 2");
		// While the mini game runs, its timer label has text; it is emptied when the game ends.
		Assert.True(touch.OnMiniGame);
		Assert.NotEqual("", B.BattleUI.miniGameTimer.text);
		int hp = Enemy(0).CurrentHp;
		Do("touch 760 480", "touch");   // a tap on EnemyActor_0 (its collider at 120,120; the screen's centre is 0,0)
		Assert.True(Enemy(0).CurrentHp < hp);
		Do("wait 5");
		Assert.False(touch.OnMiniGame);
		Assert.Equal("", B.BattleUI.miniGameTimer.text);
		// If the battle has passed turn 7 during the waits, the test expects ElapsedTurn one below
		// the restarted cooldown.
		Assert.Equal(touch.SkillInfo.GetCooltime(touch.Level), touch.ElapsedTurn + (B.TotalTurnCount > 7 ? 1 : 0));
	}

	[Fact]
	public void DiceAttackRollsAndHitsTheEnemies()
	{
		Enter("1000100", "2000101");
		MiniGame dice = (MiniGame)Player(4).ActiveSkill;   // Leaf Imp's Dice Attack (110100000)
		Assert.IsType<DiceAttack>(dice);
		Defend(dice.ElapsedTurn);
		int hp = B._enemyActors.Sum(e => e.CurrentHp);
		// Fifteen waits cover the roll and the hits; the mini game is over by then.
		Do("send PlayerActorButton_4 OnSwipeUpButton", "wait 15");
		Assert.True(B._enemyActors.Sum(e => e.CurrentHp) < hp);
		Assert.False(dice.OnMiniGame);
	}

	[Fact]
	public void RelationSkillOfTheStarterDeckFiresWhenItsPointsAreFull()
	{
		Enter("1000100", "2000101");
		Assert.Equal(new[] { 1, 2 }, B.PlayerDeck.MatchedRelations);   // Flame Pup + Aqua Sprite, Rookie + Healer
		Assert.False(B.CanRelationSkill(ActorType.Player));
		// Before the key, the relation points are not enough to fire; key R fills them.
		Do("key R");   // +1000 relation points
		Assert.True(B.CanRelationSkill(ActorType.Player));
		Do("send Battle/UI/RelationSkillBox ClickSkillButton", "wait 8");
		// Firing spends every relation point.
		Assert.Equal(0, B.PlayerRelationSkillPoint);
		Assert.True(Enemy(0).CurrentHp < Enemy(0).MaxHp);
	}

	[Fact]
	public void GoAndStopCostsBattlePointsGoesOnByItselfAfterFiveSecondsStopTakesTheRewards()
	{
		Enter("1040100", "2040101");
		Assert.Equal(5, me.BattlePoint);   // 10 - the stage's 5
		Assert.Equal(5, DataController.Instance.Player.Bp);
		// On this stage, winning a round opens the GoOrStop popup instead of the stage clear.
		FightByTaps(20);
		Assert.Equal((int)PopUpMenu.GoOrStop, PopUp);
		Assert.Equal("100", Label("Battle/PopUp/GoOrStopPopUp(Clone)/Gold"));   // round 1's set 2 (50 a set code)
		Assert.Equal("200", Label("Battle/PopUp/GoOrStopPopUp(Clone)/ExpectedGold"));   // round 2's set 4
		Do("wait 6");   // no touch: Go after 5 seconds
		Assert.Equal("ROUND 2", B.BattleUI.round.text);
		FightByTaps(20);
		int gold = me.Gold;
		Do("click Battle/PopUp/GoOrStopPopUp(Clone)/Stop", "wait 5");   // Stop: STAGE_CLEAR type 3
		Assert.Null(me.BattleStageId);
		Assert.Equal(1, me.Stages["2040101"].ClearCount);
		Assert.True(me.Gold > gold);
		Assert.Equal(me.Gold, DataController.Instance.Player.Gold);
	}

	[Fact]
	public void TutorialBattleEndsWithStageLoseAndTheMenu()
	{
		// The tutorial battle is entered through TutorialController, and there the auto button is
		// hidden.
		Do("send TutorialController EnterTutorialBattle 1", "wait 10");
		Assert.Equal(PlayType.Tutorial, B.CurrentPlayType);
		Assert.False(B.autoButton.gameObject.activeSelf);
		FightByTaps(40);
		// The wait ends as soon as BattleLogic is gone, at most 15 waits after the fight.
		for (int i = 0; i < 15 && BattleLogic.Instance != null; i++) Do("wait 1");
		Assert.Null(me.BattleStageId);
		Assert.Equal(Scene.Menu, SceneController.Instance.CurrentScene);
		Do("send TutorialController EnterTutorialBattle 2", "wait 10");   // the third tutorial stage is the one marked visited
		Assert.Equal(Status.Visited, DataController.Instance.GetActInfo("1000000").Stages[2].StageStatus);
	}

	[Fact]
	public void PvpBattlePlaysItselfToItsResultFromTheDeveloperPanel()
	{
		// The team experience is set high before the PvP battle is entered.
		EnterPvp(100000);
		Assert.Equal(PlayType.AutoForPvp, B.CurrentPlayType);
		// After the entry waits, the timer reads a little under 5 minutes, so only its first 7
		// characters are compared.
		Assert.Equal("00:04:5", B.BattleUI.round.text.Substring(0, 7));   // the 5-minute timer
		// Up to 330 waits are allowed, which is past the 5-minute timer, so the loop ends with a
		// result popup either way.
		for (int i = 0; i < 330 && PopUp < 0; i++) Do("wait 1");   // won, lost, or out of time
		Do("wait 2");
		// Exactly one result, a win or a loss, is recorded for the battle.
		Assert.Equal(1, me.PvpWins + me.PvpLosses);
		Assert.Equal(me.PvpPoint, DataController.Instance.Player.PvpPoint);
	}

	[Fact]
	public void PvpDefeatSendsTheResultAndLeaveGoesBackToThePvpMenu()
	{
		EnterPvp(3200);
		foreach (BaseActorObject a in B._playerActors.Where(a => a.MonsterInfo != null)) a.CurrentHp = 1;
		for (int i = 0; i < 60 && PopUp < 0; i++) Do("wait 1");
		Assert.Equal((int)PopUpMenu.PvpLose, PopUp);
		// PvpLose is shown by its own popup class.
		Assert.IsType<PvpLosePopUpUI>(PopUpLogic.Instance.GetSubMenu(PopUpMenu.PvpLose));
		Do("wait 2");
		Assert.Equal(1, me.PvpLosses);
		Do("click Battle/PopUp/PvpLosePopUp(Clone)/Leave", "wait 10");
		Assert.Equal(Scene.Menu, SceneController.Instance.CurrentScene);
		Assert.Equal(MainMenu.Pvp, MenuLogic.Instance.CurrentMain);
	}

	[Fact]
	public void PvpVictoryShowsBothDecksSwapsTheRanksAndConfirmGoesBackToThePvpMenu()
	{
		PlayerHost.Reset();
		me.TeamExperience = 3200;
		Home();
		// This is the PvP entry a player uses: the battle menu, the PvP icon, the first rival's
		// deck, then Challenge.
		Do("click MenuBase/Bottom/Battle", "wait 3", "click Battle/Main/Icons/5/Button", "wait 2", "click Pvp/Main/Enemies/0/Info", "wait 1", "click MenuBase/PopUp/PvpEnemyDeckPopUp(Clone)/Challenge");
		Until(() => B != null && B.CurrentPlayType == PlayType.AutoForPvp);
		Do("wait 10");
		// The rival's data is read before the battle ends, to compare with the result popup.
		EnemyPlayerInfo enemy = DataController.Instance.EnemyLeaderDeck;
		foreach (BaseActorObject e in B._enemyActors.Where(e => e.MonsterInfo != null)) e.CurrentHp = 1;
		for (int i = 0; i < 60 && PopUp < 0; i++) Do("wait 1");
		Assert.Equal((int)PopUpMenu.PvpResult, PopUp);
		Assert.IsType<PvpVictoryPopUpUI>(PopUpLogic.Instance.GetSubMenu(PopUpMenu.PvpResult));
		Assert.Equal(1, me.PvpWins);
		Assert.Equal(enemy.Nickname, Label("Battle/PopUp/PvpResultPopUp(Clone)/EnemyDeck/Name"));
		Do("wait 4");
		// After the wait, the player's deck shows the rival's old rank: the ranks have been
		// swapped.
		Assert.Equal(enemy.PvpRank.ToString(), Label("Battle/PopUp/PvpResultPopUp(Clone)/MyDeck/Rank"));
		Do("click Battle/PopUp/PvpResultPopUp(Clone)/Confirm", "wait 10");
		Assert.Equal(MainMenu.Pvp, MenuLogic.Instance.CurrentMain);
		Assert.Equal("1", Label("Pvp/Main/_pvpRank"));   // Brawler's rank, as the popup showed; 4 was the player's
		Do("click Pvp/Main/Record", "wait 2");
		// The newest record entry shows a change of +3.
		Assert.Equal("+3", Label("MenuBase/PopUp/PVPRecordPopUp(Clone)/List/item0/Variation"));
	}

	[Fact]
	public void ANewPlayersFirstTutorialBattleTalksGuidesTheTouchAndGoesOnToTheStory()
	{
		PlayerHost.Reset();
		// The account is seeded for this device's own id, so Load logs into it instead of the
		// default test account.
		GameServer.State.Seed(SystemInfo.deviceUniqueIdentifier, "Hero", false);   // this device, before the tutorial
		Load();
		// The banner is closed and the character tapped, which starts the first tutorial battle
		// for this account.
		Do("send PlugInManager OnCloseEvent closed", "click UI/Character");
		Until(() => B != null && PopUp == (int)PopUpMenu.TutorialTalk);
		Assert.Equal(new[] { 3, 6, 12, 31, 18, 47 }, B._playerActors.Select(a => a.MonsterInfo.Index));   // the fixed deck
		Assert.Equal(LangaugeController.Instance.GetText("BattleTutorialSpeech_0"), Label("Battle/PopUp/TutorialTalkPopUp(Clone)/Panels/0/Content"));
		Do("click Battle/PopUp/TutorialTalkPopUp(Clone)/Next", "click Battle/PopUp/TutorialBattlePopUp(Clone)/Close", "wait 1");
		Assert.True(TutorialController.Instance.OnTutorial);
		Do("touch 1140 60", "tap SceneController/ScreenBlock", "touch");   // the finger on PlayerActorButton_5, through the screen block
		// The test passes once the client's current battle is the next tutorial stage, 2000002.
		Until(() => DataController.Instance.CurrentBattleInfo.StageId == "2000002");   // STAGE_LOSE, the story 165, the next tutorial battle
	}

	[Fact]
	public void DeveloperHotkeysDefendAndWin()
	{
		Enter("1000100", "2000101");
		// Key W makes every actor defend, so the enemies' turn passes and the total reaches 2.
		Do("key W");
		Assert.Equal(2, B.TotalTurnCount);
		Do("key V", "wait 10");
		Assert.Equal((int)PopUpMenu.StageClear, PopUp);
		Assert.Equal(1, me.Stages["2000101"].ClearCount);
	}

	[Fact] // server
	public void StageClearAndContinueRefuseWithoutABattleAndContinueNeedsTenSoulStones()
	{
		// Forms are split on & and = into a dictionary and answered by Procs.Answer directly, with
		// no HTTP in between.
		Func<string, string> post = form => Procs.Answer(form.Split('&').Select(kv => kv.Split('=')).ToDictionary(kv => kv[0], kv => kv[1]), GameServer.State, GameServer.Data);
		// With no battle in progress (BattleStageId null), both the stage clear (51) and the
		// continue (53) answer result_code 2.
		Assert.Contains("\"result_code\":2", post("proc=51&type=0&stage_round=0&user_id=" + me.Id));
		Assert.Contains("\"result_code\":2", post("proc=53&stage_round=0&user_id=" + me.Id));
		me.BattleStageId = "2000101";
		me.SoulStone = 9;
		// Nine soul stones are one short of ten: the continue is refused with result_code 1, and
		// none are taken.
		Assert.Contains("\"result_code\":1", post("proc=53&stage_round=0&user_id=" + me.Id));
		Assert.Equal(9, me.SoulStone);
		// Type 1 clears a round and stores stage_round on the account.
		Assert.Contains("\"result_code\":0", post("proc=51&type=1&stage_round=1&user_id=" + me.Id));
		Assert.Equal(1, me.BattleRound);
		// Type 3 finishes the stage and answers with its grade, here 5.
		Assert.Contains("\"stage_grade\":5", post("proc=51&type=3&stage_round=0&progress_turn=3&alive_all=0&user_id=" + me.Id));
	}
}
