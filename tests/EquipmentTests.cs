// Equipment and inventory jobs, each from the game's start (MenuJobTests in MonsterTests.cs) through the
// game's own classes; the starter account has equipment 1 (Sword, weapon), 2 (Armour), 3 (Shoe, rating 2), unworn,
// and pieces of equipment 1 (12) and 2 (6).
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class EquipmentTests : MenuJobTests
{
	const string Equip = "Inventory/FormationBox/Equip/List", Pieces = "Inventory/FormationBox/Piece/List";

	static void TapEquip(uint id)
	{
		// Items are found by EquipId, not by object name. First throws if the id is not in the
		// active list.
		EquipBoxObject item = Items<EquipBoxObject>(Equip).First(e => e.EquipId == id);
		Do("tap " + Equip + "/" + item.name, "wait 2");
	}

	// The active items of a list (under an active list object).
	static T[] Items<T>(string list) where T : Component
	{
		// GetComponentsInChildren(true) also returns inactive items, and hidden list entries must
		// not count.
		return PlayerHost.FindObject(list).GetComponentsInChildren<T>(true).Where(c => c.gameObject.activeSelf).ToArray();
	}

	static PlayerInfo Player { get { return DataController.Instance.Player; } }

	[Fact]
	public void ListEquipmentAndPieces()
	{
		Start();
		Do("click Monster/Main/SetEquip", "wait 2");   // Inventory 16
		Assert.Equal(new uint[] { 1, 2, 3 }, Items<EquipBoxObject>(Equip).Select(e => e.EquipId));
		Do("click Inventory/FormationBox/Tabs/SetEquipPiece", "wait 2");
		EquipPieceBoxThumbObject[] pieces = Items<EquipPieceBoxThumbObject>(Pieces);
		Assert.Equal(DataController.Instance.EquipmentInfos.Count, pieces.Length);
		Assert.Equal("12", pieces.First(p => p.equipIndex == 1).have.text);   // sorted: makeable first
		Assert.Equal("2", pieces.First(p => p.equipIndex == 1).canGet.text);
	}

	[Fact]
	public void EquipOnAMonsterFromItsDetail()
	{
		Start();
		Do("click Monster/Main/MonsterBox", "wait 2");
		Tap("3");   // Flame Pup, a Dealer like all the starter's equipment
		int hp = Mine("3").TotalHp;
		Do("click MonsterDetailRootPrefab(Clone)/Detail/MonsterDetail/Tabs/4", "click MonsterDetailRootPrefab(Clone)/Detail/Equip/Armour/Slot/Empty", "wait 2");   // the equipment tab; Inventory 16, IsEquipChange
		TapEquip(2);   // the armour: popup 35
		Do("click MenuBase/PopUp/EquipChangeItemPopUp(Clone)/Equip", "wait 3");
		Assert.Equal("3", me.Equipments.First(e => e.Id == 2).CharacterId);
		// Only one slot is filled, and it is the armour slot.
		Assert.Same(Mine("3").Equipments[EquipmentType.Armour], Mine("3").Equipments.Values.Single());
		// Worn equipment leaves the player's list of unworn equipment.
		Assert.False(Player.Equipments.ContainsKey(2));
		Do("click MonsterDetailRootPrefab(Clone)/Detail/MonsterDetail/Tabs/0");   // the info tab again
		Assert.Equal((hp + 100).ToString(), Label("MonsterDetailRootPrefab(Clone)/Detail/Info/hp"));   // +100: the armour's hp
		Assert.Equal("(+370)", Label("MonsterDetailRootPrefab(Clone)/Detail/Info/plusHp"));
	}

	[Fact]
	public void EquipFromTheEquipmentBoxOnAMonsterInTheBox()
	{
		Start();
		Do("click Monster/Main/SetEquip", "wait 2");
		TapEquip(1);   // popup 34: Equip chooses the monster in the box (Inventory 15)
		Do("click MenuBase/PopUp/EquipItemInfoPopUp(Clone)/EquipButtons/Equip", "wait 2");
		Tap("3");   // Flame Pup: "... 장착하시겠습니까?"
		Ok();   // 161
		Assert.Equal("3", me.Equipments.First(e => e.Id == 1).CharacterId);
		Assert.Same(Mine("3").Equipments[EquipmentType.Weapon], Mine("3").Equipments.Values.Single());
	}

	[Fact]
	public void MakeFromPiecesThenUpgrade()
	{
		// 20 pieces: making costs 5 (20 → 15) and the first upgrade 10 (15 → 5). The 5 left are
		// fewer than the next upgrade needs.
		me.EquipmentPieces[1] = 20;
		Start();
		Do("click Monster/Main/SetEquip", "wait 2", "click Inventory/FormationBox/Tabs/SetEquipPiece", "wait 2");
		EquipPieceBoxThumbObject sword = Items<EquipPieceBoxThumbObject>(Pieces).First(p => p.equipIndex == 1);
		Do("tap " + Pieces + "/" + sword.name, "wait 2", "click MenuBase/PopUp/EquipItemInfoPopUp(Clone)/Make", "wait 1");
		Ok();   // EquipMentMake: equip_index
		// Made equipment is appended, so it is the last one.
		Equipment made = me.Equipments.Last();
		Assert.Equal(1, made.Index);
		Assert.Equal(15, me.EquipmentPieces[1]);
		Assert.Equal(15, Player.GetEquipPieceCount(1));
		Assert.True(Player.Equipments.ContainsKey(made.Id));
		Do("click Inventory/FormationBox/Tabs/SetEquip", "wait 2");
		TapEquip(made.Id);   // popup 34 (Equip): Upgrade sends equip_id
		Do("click MenuBase/PopUp/EquipItemInfoPopUp(Clone)/Upgrade", "wait 3");
		Assert.Equal(2, made.Rating);
		Assert.Equal(5, me.EquipmentPieces[1]);
		Assert.Equal(2, Player.Equipments[made.Id].Raiting);
		Do("click MenuBase/PopUp/EquipItemInfoPopUp(Clone)/Upgrade", "wait 3");   // 5 pieces < 15: refused by the client
		Assert.Equal(2, made.Rating);
	}

	[Fact]
	public void SellThenCompose()
	{
		// After the starter's 1, 2 and 3, this one gets id 4, which is the one sold below.
		me.AddEquipment(1, 1);
		Start();
		Do("click Monster/Main/SetEquip", "wait 2");
		MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SellEquip);   // keeps the equipment list
		Do("wait 2");
		TapEquip(4);
		Do("click Inventory/FormationBox/Bottom/Right", "wait 1");
		Ok();
		// 55000 at the start, plus 200 for the sale.
		Assert.Equal(55000 + 200, me.Gold);
		Assert.Equal(me.Gold, Player.Gold);
		Assert.False(Player.Equipments.ContainsKey(4));

		// The draw is always 0, so the compose roll below always succeeds.
		GameServer.State.MonsterRandom = new Fixed(0);
		Do("click MenuBase/Bottom/Monster", "wait 2", "click Monster/Main/SetEquip", "wait 2");
		TapEquip(1);   // popup 34: Compose takes it to the equipment menu, which opens popup 56
		Do("click MenuBase/PopUp/EquipItemInfoPopUp(Clone)/Compose", "wait 4");
		Do("click MenuBase/PopUp/EquipmentCraftComposePopUp(Clone)/Compose", "wait 2");   // one piece: the button is off
		Assert.Equal(3, me.Equipments.Count);
		// A slot: Inventory 21 under the still open popup, which must be closed first (reopening it would clear the choice).
		Do("send MenuBase/PopUp/EquipmentCraftComposePopUp(Clone)/Slots/1 EquipComposeClick", "wait 4", "send MenuBase/PopUp/EquipmentCraftComposePopUp(Clone) ClosePopUp");
		// The two equipment given to the compose are 1 and 2. 3 stays and 4 was sold.
		TapEquip(1); TapEquip(2);
		Do("click Inventory/FormationBox/Bottom/Right", "wait 4");   // back to the equipment menu and popup 56
		Do("click MenuBase/PopUp/EquipmentCraftComposePopUp(Clone)/Compose", "wait 8");
		Equipment made = me.Equipments.Single(e => e.Id > 4);
		Assert.Equal(2, made.Rating);   // mean rating 1, +1 (draw 0 < 20)
		Assert.Equal(new uint[] { 3, made.Id }, me.Equipments.Select(e => e.Id));
		Assert.True(Player.Equipments.ContainsKey(made.Id));
		Assert.False(Player.Equipments.ContainsKey(1));
	}

	[Fact]
	public void CollectFreePieces()
	{
		// A draw of 0 picks the first equip_index.
		GameServer.State.MonsterRandom = new Fixed(0);
		Start();
		MenuLogic.Instance.SetMenu(MainMenu.Equipment, 0);
		Do("wait 4", "click Equipment/Main/Collect", "wait 2", "click MenuBase/PopUp/EquipmentCraftHomePopUp(Clone)/Collect", "wait 3");
		// 12 at the start, plus 1.
		Assert.Equal(13, me.EquipmentPieces[1]);   // the first equip_index, 1 piece
		Assert.Equal(13, Player.GetEquipPieceCount(1));
		Assert.Equal(1, Player.FreeEquipmentPieceTriedCount);
		// The tried count and the time check both block a second free collect.
		Assert.False(Player.CanTakeFreeEquipmentPiece());   // an hour apart
	}

	[Fact]
	public void LegacyItemBox()
	{
		Start();
		Do("click Monster/Main/MonsterBox", "wait 2");
		Tap("3");
		MonsterDetailLogic.Instance.OpenItemBox(SlotRequirement.Body);
		Assert.Equal(MonsterDetailMenu.ItemBox, MonsterDetailLogic.CurrentMonsterDetailMenu);
		Assert.True(MonsterDetailLogic.Instance.subMenus[1].gameObject.activeSelf);
		Assert.Empty(Player.Items);   // nothing in the start fills the legacy items
		MonsterDetailLogic.Instance.BackMenu();
		Assert.Equal(MonsterDetailMenu.Main, MonsterDetailLogic.CurrentMonsterDetailMenu);
	}
}
