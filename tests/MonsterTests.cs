// Monster management's jobs, each from the game's start (a known device past the tutorial, MenuHome) through
// the game's own classes: the player (PlayerHost) runs the scene file, the game-server stand-in runs in-process.
using System;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// The start both test classes share (GameTest: a known device past the tutorial, the server in-process on a free port).
public abstract class MenuJobTests : GameTest
{
	// Draws that always give this value (0: a reinforce succeeds, 99: it fails).
	protected class Fixed : System.Random { readonly int v; public Fixed(int v) { this.v = v; } public override int Next(int max) { return Math.Min(v, max - 1); } }

	// From the device's start to MenuHome (today's attendance popup left as it is), then the bottom Monster button.
	protected static void Start()
	{
		Home(true);
		Do("click MenuBase/Bottom/Monster", "wait 2");
	}

	// Taps the list item (under listPath) that shows this monster.
	protected static void Tap(string id, string listPath = "Inventory/MonsterBox/Monster/List")
	{
		BaseThumbObject thumb = PlayerHost.FindObject(listPath).GetComponentsInChildren<BaseThumbObject>().First(t => t.Id == id);
		Do("tap " + listPath + "/" + thumb.name);
	}

	protected static PlayerMonsterInfo Mine(string id) { return DataController.Instance.Player.Monsters[id]; }
	protected static string Label(string path) { return PlayerHost.FindObject(path).GetComponent<UILabel>().text; }
	protected static string Ok(string popup = "NormalMessagePopUp") { return Do("click MenuBase/PopUp/" + popup + "(Clone)/Buttons/First", "wait 3"); }
}

public class MonsterTests : MenuJobTests
{
	[Fact]
	public void BoxSortAndDetail()
	{
		Start();
		Do("click Monster/Main/MonsterBox", "wait 2", "click MenuBase/TopUI/Sort", "click MenuBase/TopUI/SortingPanel/Level_Level");
		PlayerMonsterInfo first = DataController.Instance.Player.Monsters.Values.First();
		Assert.Equal(me.Monsters.Where(m => me.OnDeck(m.Id)).Max(m => me.LevelOf(m)), first.Level);
		Do("tap Inventory/MonsterBox/Monster/List/item0", "wait 2");
		Assert.Equal(first.Level.ToString(), Label("MonsterDetailRootPrefab(Clone)/Detail/Info/level"));
	}

	[Fact]
	public void LevelUpWithIngredients()
	{
		string b = me.AddMonster(2, 1).Id, i1 = me.AddMonster(1, 1).Id, i2 = me.AddMonster(1, 1).Id;
		Start();
		Do("click Monster/Main/LevelUp", "wait 2");
		Tap(b);
		Do("click Monster/LevelUp/LevelUp", "wait 2");   // no ingredient: LevelUpMonster sends nothing
		Assert.Equal(55000, me.Gold);
		Do("tap Monster/LevelUp/Ingredients/0", "wait 2");
		Tap(i1); Tap(i2);
		Do("click Inventory/MonsterBox/Bottom/Right", "wait 2", "click Monster/LevelUp/LevelUp", "wait 12");
		Assert.Equal(150, me.FindMonster(b).Experience);   // 2 x 50 x 1.5 (same attribute)
		Assert.Null(me.FindMonster(i1));
		Assert.Equal(55000 - 100, me.Gold);                // level 1 x 2 x 50
		Assert.Equal(me.Gold, DataController.Instance.Player.Gold);
		Assert.Equal(Mine(b).Level.ToString(), Label("Monster/LevelUp/level"));
		Assert.False(DataController.Instance.Player.Monsters.ContainsKey(i1));
	}

	[Fact]
	public void EvolveAtMaxLevel()
	{
		Start();   // the starter's Flame Pup "3" is level 20 (max) with reinforce 5; "6" is a level-1 Flame Pup
		Do("click Monster/Main/Evolution", "wait 2");
		Tap("6");   // not at max level: refused with a popup
		Assert.Equal(LangaugeController.Instance.GetText("EolveNotReinforceAndLevel"), Label("MenuBase/PopUp/NormalMessagePopUp(Clone)/Content"));
		Ok();
		Tap("3");
		Do("tap Monster/Evolution/Ingredients/0", "wait 2");
		Tap("6");
		Do("click Inventory/MonsterBox/Bottom/Right", "wait 2", "click Monster/Evolution/EvolveButton", "wait 2", "click EvolveRoot(Clone)/Screen", "wait 20");
		Assert.False(DataController.Instance.OnWait);   // the tap on the effect waits until it ends
		Assert.Equal(2, me.FindMonster("3").Index);
		Assert.Equal(0, me.FindMonster("3").ReinforcedLevel);
		Assert.Equal(54000, me.Gold);
		Assert.Equal(2, Mine("3").Index);
		Assert.Equal("Thumb_002", PlayerHost.FindObject("MonsterDetailRootPrefab(Clone)/Detail/Thumb/thumb").GetComponent<UISprite>().spriteName);
	}
	const string Renewal = "MenuBase/PopUp/MonsterDetailRenewalPopUp(Clone)/";

	[Fact]
	public void RenewalOfAMaxedMonster()
	{
		Monster b = me.AddMonster(3, 40);
		b.ReinforcedLevel = 5;
		me.AddMonster(4, 1);
		Start();
		Do("click Monster/Main/Evolution", "wait 2");
		Tap(b.Id);   // IsRenewal: MonsterEvolutionUI in Renewal mode fills the ingredients (Player.CanRenewalMonster)
		Assert.Equal(2, MonsterMenuLogic.Ingredients.Count);
		Do("click Monster/Evolution/RenewalButton", "wait 1");   // popup 62 shows the base's renewals
		Assert.Equal("5,000", Label(Renewal + "Inherit/_needGold"));
		Do("click " + Renewal + "Inherit/Button", "wait 1");
		Ok();
		Do("wait 20");
		Assert.Equal(14, me.FindMonster(b.Id).Index);
		Assert.Equal(50000, me.Gold);
		Assert.Equal(50000, DataController.Instance.Player.Gold);   // CHARACTER_RENEWAL's gold is what is left
		Assert.Equal(14, Mine(b.Id).Index);
	}

	[Fact]
	public void RenewalShortOfGoldShowsItsResultCode()
	{
		Monster b = me.AddMonster(3, 40);
		b.ReinforcedLevel = 5;
		me.AddMonster(4, 1);
		me.Gold = 1000;
		Start();
		Do("click Monster/Main/Evolution", "wait 2");
		Tap(b.Id);
		Do("click Monster/Evolution/RenewalButton", "wait 1", "click " + Renewal + "NewSkill/Button", "wait 1");
		Ok();   // CHARACTER_RENEWAL answers 6: short of gold
		Assert.Equal(LangaugeController.Instance.GetText("NotenoughGold"), Label("MenuBase/PopUp/NormalMessagePopUp(Clone)/Content"));
		Assert.Equal(3, me.FindMonster(b.Id).Index);
		Assert.Equal(6000, DataController.Instance.Player.Gold);   // 1000 + the day's attendance gold
	}

	// Picks base, then ingredient, then presses the reinforce button, with the server's draw fixed.
	void Reinforce(string baseId, string ingredientId, int draw)
	{
		GameServer.State.MonsterRandom = new Fixed(draw);
		Do("click MenuBase/Bottom/Monster", "wait 2", "click Monster/Main/Reinforce", "wait 2");
		Tap(baseId);
		Do("click Monster/Reinforce/Ingredient", "wait 2");
		Tap(ingredientId);
		Do("click Inventory/MonsterBox/Bottom/Right", "wait 2", "click Monster/Reinforce/Reinforce", "wait 8");
	}

	[Fact]
	public void ReinforceAndTranscend()
	{
		string m1 = me.AddMonster(16, 1).Id, m2 = me.AddMonster(16, 1).Id, same = me.AddMonster(8, 1).Id;
		Start();
		Reinforce("1", m1, 0);     // Rookie (rating 2) with a rating-1 material: 50 in 100
		Assert.Equal(1, me.FindMonster("1").ReinforcedLevel);
		Assert.Equal(55000 - 200, me.Gold);
		Assert.Equal(1, Mine("1").ReinforceLevel);
		Reinforce("1", m2, 99);    // fails: the bonus grows
		Assert.Equal(1, me.FindMonster("1").ReinforcedLevel);
		Assert.Equal(5, Mine("1").AdditionalReinforceProbability);
		Assert.Null(me.FindMonster(m2));
		Reinforce("1", same, 0);   // the same monster: transcendence, grade 0 of rating 2
		Assert.Equal("000000010000000000000000000000000000", me.FindMonster("1").Transcendence);
		Assert.Equal(me.FindMonster("1").Transcendence, Mine("1").Transcedence);
		Assert.Equal(55000 - 200 - 800 - 10000, DataController.Instance.Player.Gold);
	}

	[Fact]
	public void SkillLevelUpBothWays()
	{
		Start();
		Do("click Monster/Main/MonsterBox", "wait 2");
		Tap("3");
		Do("send MonsterDetailRootPrefab(Clone) OpenSkillLevelUp", "click MonsterDetailRootPrefab(Clone)/SkillUp/Confirm", "wait 3");
		Assert.Equal(2, me.FindMonster("3").SkillLevel);
		Assert.Equal(55000 - 1000, me.Gold);
		Assert.Equal("LEVEL.2", Label("MonsterDetailRootPrefab(Clone)/SkillUp/currentLevel"));   // SkillLevelUpUI shows the new level
		Do("click MonsterDetailRootPrefab(Clone)/SkillUp/Close", "click MonsterDetailRootPrefab(Clone)/Detail/MonsterDetail/Tabs/1", "click MonsterDetailRootPrefab(Clone)/Detail/Skill/LevelUp", "wait 3");   // the skill tab
		Assert.Equal(3, Mine("3").SkillLevel);
		Assert.Equal(55000 - 1000 - 2000, DataController.Instance.Player.Gold);
	}

	[Fact]
	public void SellMonsters()
	{
		string a = me.AddMonster(16, 1).Id, b = me.AddMonster(2, 3).Id;
		Start();
		MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SellMonster);   // the full-box popup's Sell button
		Do("wait 2");
		Tap("1");   // on a deck: not chosen
		Tap(a); Tap(b);
		Assert.Equal(new[] { a, b }, MonsterMenuLogic.Ingredients);
		Do("click Inventory/MonsterBox/Bottom/Right", "wait 3");
		Assert.Equal(55000 + 100 + 200 * 3, me.Gold);
		Assert.Null(me.FindMonster(b));
		Assert.Equal(me.Gold, DataController.Instance.Player.Gold);
		Assert.False(DataController.Instance.Player.Monsters.ContainsKey(a));
	}

	[Fact]
	public void DeckSlotLeaderAndLeaving()
	{
		string m = me.AddMonster(2, 1).Id;
		Start();
		Do("click Monster/Main/Deck", "wait 2", "tap Monster/Deck/Decks/Deck_0/Slots/4", "wait 2");
		Tap(m);
		Do("click MenuBase/PopUp/SetMonsterCheckPopUp(Clone)/Buttons/FirstButton", "wait 2");
		Assert.Equal(m, DataController.Instance.Player.Decks[0].Monsters[4]);
		Do("click Monster/Deck/LeaderChange", "tap Monster/Deck/Decks/Deck_0/Slots/2", "wait 1");
		Assert.Equal("5", me.Decks[0].Positions[4]);   // nothing sent yet
		Do("click MenuBase/Bottom/Home", "wait 4");          // CHARACTER_SET_DECK after leaving the screen
		Assert.Equal(m, me.Decks[0].Positions[4]);
		Assert.Equal(2, me.Decks[0].LeaderPosition);
	}

	[Fact]
	public void AttackOrderSwapIsSentWithTheDeck()
	{
		const string popup = "MenuBase/PopUp/ChangeAttackOrderPopUp(Clone)/";
		Start();
		int leader = me.Decks[0].LeaderPosition;
		Do("click Monster/Main/Deck", "wait 2", "click Monster/Deck/AttackOrder", "tap " + popup + "Slots/0", "tap " + popup + "Slots/2", "click " + popup + "OK", "wait 1");
		Assert.Equal("3", Label("Monster/Deck/Decks/Deck_0/Monsters/0/attackOrder"));
		// the deck's own slot and formation, tapped while choosing, swap the order too
		Do("click Monster/Deck/AttackOrder", "tap Monster/Deck/Decks/Deck_0/Slots/1", "tap Monster/Deck/Decks/Deck_0/Slots/0/Formation", "click " + popup + "OK", "wait 1");
		Do("click MenuBase/Bottom/Home", "wait 4");          // CHARACTER_SET_DECK after leaving the screen
		Assert.Equal("120345", me.Decks[0].AttackOrder);
		Assert.Equal(leader, me.Decks[0].LeaderPosition);
	}

	[Fact]
	public void FormationSetLevelUpAndSell()
	{
		Start();   // an empty formation slot opens the formation box (InventoryLogic.subMenus[3]); Second equips
		Do("click Monster/Main/Deck", "wait 2", "tap Monster/Deck/Decks/Deck_0/Slots/0/Formation", "wait 2", "tap Inventory/FormationBox/Formation/List/item0", "click MenuBase/PopUp/FormationInfoPopUp(Clone)/Second", "wait 2");
		Do("tap Monster/Deck/Decks/Deck_0/Slots/0/Formation", "wait 1", "click Monster/Deck/FormationLevelUp/LevelUp", "wait 3");
		Assert.Equal(2, me.Formations[0].Level);
		Assert.Equal(2, DataController.Instance.Player.Formations[me.Formations[0].Id].Level);
		Assert.Equal(55000 - 1000, DataController.Instance.Player.Gold);
		MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.FormationBox);
		Do("wait 2", "click Inventory/FormationBox/Bottom/Right", "wait 2");   // FormationBox -> SellFormation
		Do("tap Inventory/FormationBox/Formation/List/item1", "click Inventory/FormationBox/Bottom/Left");   // Left drops the choice
		Assert.Equal("0/10", Label("Inventory/FormationBox/Bottom/SellFormation/howManyFormationSelected"));
		Do("tap Inventory/FormationBox/Formation/List/item1", "click Inventory/FormationBox/Bottom/Right", "wait 3");
		Assert.Single(me.Formations);
		Assert.Equal(55000 - 1000 + 1000, me.Gold);
	}

	[Fact]
	public void TrainingStartEndAndExp()
	{
		me.TeamExperience = (int)((Newtonsoft.Json.Linq.JArray)GameServer.Data.Server["team_level_exp"])[11];   // team level 12
		string m = me.AddMonster(2, 1).Id;
		Start();
		Do("click MenuBase/Bottom/Home", "wait 3", "send MenuHome/HomeMain/TrainingRoom SetTrainingTarget", "wait 3");
		Tap(m);
		Do("click MenuBase/PopUp/SetMonsterCheckPopUp(Clone)/Buttons/FirstButton", "wait 3", "send MenuHome SetTraining 1", "wait 2");
		Assert.Equal(m, me.TrainingId);
		Assert.Equal(m, DataController.Instance.Player.TrainingInfo.Id);
		PlayerHost.Reset();
		Start();   // a new login: LOGIN gives the running training back
		Do("click MenuBase/Bottom/Home", "wait 3");
		Assert.Equal(m, DataController.Instance.Player.TrainingInfo.Id);
		me.TrainingStart = me.TrainingStart.AddHours(-1.5);   // an hour and a half later
		DataController.Instance.Player.TrainingInfo.StartAt = DataController.Instance.Player.TrainingInfo.StartAt.AddHours(-1.5);
		Do("send MenuHome CheckWantToEndTraining", "wait 10");
		Assert.Null(me.TrainingId);
		Assert.Equal(200, me.FindMonster(m).Experience);
		Assert.Equal(200, Mine(m).CurrentExperience);
	}

	[Fact]
	public void PuzzleCompletesAMonster()
	{
		me.CharacterPieces[10] = 10;
		Start();
		Do("click Monster/Main/MonsterPuzzleBox", "wait 2", "tap Inventory/MonsterPuzzleBox/List/item0", "wait 1");
		Ok();
		Assert.Equal(0, me.CharacterPieces[10]);
		Assert.Contains(me.Monsters, x => x.Index == 10);
		Assert.Equal(0, DataController.Instance.Player.MonsterPuzzles[10].HowManyHave);
		Assert.Contains(DataController.Instance.Player.Monsters.Values, x => x.Index == 10);
	}

	[Fact]
	public void BookAndRelations()
	{
		Start();
		Do("click Monster/Main/Book", "wait 2");
		int book = DataController.Instance.Monsters.Values.Count(x => x.OrderIndex > 0 && x.IsTrash == 0);
		Assert.Equal(book, PlayerHost.FindObject("Inventory/MonsterBook/List").GetComponentsInChildren<MonsterBookThumbObject>().Length);
		Do("click MenuBase/Bottom/Monster", "wait 2", "click Monster/Main/Relation", "wait 2");
		Assert.Equal(DataController.Instance.Relations.Count, PlayerHost.FindObject("Monster/Relation/List").GetComponentsInChildren<RelationBarObject>().Count(b => b.explanation.text != ""));
	}
}
