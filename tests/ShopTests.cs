// Gacha, shop, stores, VIP and paid products, from scene 0 through the game's own classes: the player
// (PlayerHost) runs Scenes.txt, the game-server stand-in runs in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test reaches a menu from scene 0, acts through the UI, then compares the server account
/// `me` with the client's Player; Ask sends some requests straight to the procs.
/// </summary>
public class ShopTests : GameTest
{
	/// <summary>
	/// First and Second are complete click commands for the message popup's two buttons, used for
	/// the confirmations below.
	/// </summary>
	const string Pop = "MenuBase/PopUp/", Message = Pop + "NormalMessagePopUp(Clone)/", First = "click " + Message + "Buttons/First", Second = "click " + Message + "Buttons/Second";

	public ShopTests() { me.LastAttend = DateTime.Now; }

	// From scene 0 (the known device) to the home menu, then to the given bottom menu.
	static void Menu(MainMenu menu)
	{
		// The bottom button's path is the enum name, so Menu(MainMenu.Shop) clicks
		// MenuBase/Bottom/Shop; Home needs no click, and Until waits until the client reports the
		// menu.
		Home();
		if (menu != MainMenu.Home)
			Do("click MenuBase/Bottom/" + menu);
		Until(() => MenuLogic.Instance.CurrentMain == menu);
	}

	static PlayerInfo Player { get { return DataController.Instance.Player; } }
	static string Text(string key) { return LangaugeController.Instance.GetText(key); }
	/// <summary>
	/// A message popup gives its content and any other popup its PopUpMenu name, so one helper
	/// serves both kinds of check.
	/// </summary>
	static string Shown() { return PopUpLogic.Instance._currentPopUp == (int)PopUpMenu.NormalMessage ? PopUpLogic.Instance.Content : ((PopUpMenu)PopUpLogic.Instance._currentPopUp).ToString(); }

	/// <summary>
	/// Unlike PvpQuestTests' Call it adds no user_id and returns the raw answer, so callers match
	/// substrings such as "\"result_code\":3".
	/// </summary>
	static string Ask(Dictionary<string, string> form)
	{
		return Procs.Answer(form, GameServer.State, GameServer.Data);
	}

	[Fact]
	public void PremiumTenDrawJoinsElevenMonstersThenTooFewSoulStonesAreRefused()
	{
		Menu(MainMenu.Gacha);
		// Second is the ten draw here; it spends every soul stone, and both sides then hold 19
		// monsters.
		Do("click Gacha/Main/PremiumGacha", Second);
		Assert.Equal(0, me.SoulStone);
		Assert.Equal(0, Player.SoulStone);
		Assert.Equal(19, me.Monsters.Count);
		Assert.Equal(19, Player.Monsters.Count);
		Until(() =>
		{
			PlayerHost.Execute("click GachaRootPrefab(Clone)/Root/Door");   // the door opens once it can be touched
			return PopUpLogic.Instance._currentPopUp == (int)PopUpMenu.MultiGachaResult;
		});
		Assert.Equal(11, PopUpLogic.Instance.GetSubMenu(PopUpMenu.MultiGachaResult).GetComponent<MultiGachaPopUpUI>().monsterIds.Count);

		Do("click " + Pop + "MultiGachaResultPopUp(Clone)/OK", "click Gacha/Main/PremiumGacha");
		// With no soul stones left the next premium draw gets the not-enough message.
		Assert.Equal(Text("NotenoughSoulStoneCharacterInventory"), Shown());
		Do("click Gacha/Main/EventGacha");
		Assert.Equal(19, me.Monsters.Count);
		// An event draw for a schedule that is not open is refused (3) and costs nothing.
		me.SoulStone = 30;
		Assert.Contains("\"result_code\":3", Ask(new Dictionary<string, string> { { "proc", "72" }, { "user_id", me.Id }, { "schedule_id", "99" } }));
		Assert.Equal(30, me.SoulStone);
	}

	[Fact]
	public void SoulPointDrawIsFirstTheFreeQuestDrawThenCostsSoulPointsAndGoldDrawCostsGold()
	{
		Menu(MainMenu.Gacha);
		// The first soul point draw is free and completes quest 3000110 (status 3, HaveReward on
		// the client); the next costs 200, taking 2000 to 1800.
		Do("click Gacha/Main/SoulPointGacha", First);
		Assert.Equal(2000, me.SoulPoint);
		Assert.Equal(3, me.QuestStatus[3000110]);
		Assert.Equal(CommonValue.QuestStatus.HaveReward, DataController.Instance.Quests[3000110].Status);
		Assert.Equal(9, me.Monsters.Last().Index);

		Do("click Gacha/Main/SoulPointGacha", First);
		Assert.Equal(1800, me.SoulPoint);
		Assert.Equal(1800, Player.SoulPoint);

		// One gold draw leaves 40000 on both sides; the ten draw is then refused and the gold is
		// unchanged.
		Do("click Gacha/Main/GoldGacha", "click " + Pop + "GoldGachaPopUp(Clone)/One");
		Assert.Equal(40000, me.Gold);
		Assert.Equal(40000, Player.Gold);
		Assert.Equal(11, Player.Monsters.Count);
		Do("click Gacha/Main/GoldGacha", "click " + Pop + "GoldGachaPopUp(Clone)/Multy");
		Assert.Equal(Text("NotenoughGold"), Shown());
		Assert.Equal(40000, me.Gold);
	}

	[Fact]
	public void ClaimingQuest3000110OpensQuest3000114WhosePremiumDrawGivesItsMonster()
	{
		// Status 3 lets bar 1 claim quest 3000110, and the claim makes quest 3000114 New.
		me.QuestStatus[3000110] = 3;
		Menu(MainMenu.Quest);
		Do("click Quest/Main/MainQuestsRoot/Root/StageBar_1", "wait 1", "click CutInDialogController/JsonDialogPrefab(Clone)");
		Assert.Equal(CommonValue.QuestStatus.New, DataController.Instance.Quests[3000114].Status);
		Do("click MenuBase/Bottom/Gacha");
		Until(() => MenuLogic.Instance.CurrentMain == MainMenu.Gacha);
		// A single premium draw gives monster index 14 and puts quest 3000114's reward up.
		Do("click Gacha/Main/PremiumGacha", First);
		Assert.Equal(270, me.SoulStone);
		Assert.Equal(14, me.Monsters.Last().Index);
		Assert.Equal(CommonValue.QuestStatus.HaveReward, DataController.Instance.Quests[3000114].Status);
	}

	[Fact]
	public void GoldForSoulStonesCostsTheDiscountedPriceOnBothSides()
	{
		Menu(MainMenu.Shop);
		Do("click Shop/Main/GoldShop", "click " + Pop + "GoldShopPopUp(Clone)/G1/Button", First);
		Assert.Equal(Text("ContentBuyGold"), Shown());
		Assert.Equal(255, me.SoulStone);
		Assert.Equal(255, Player.SoulStone);
		Assert.Equal(110000, Player.Gold);
	}

	[Fact]
	public void StaminaTeamCostAndMonsterBoxAreBoughtAndFullBattlePointsRefused()
	{
		me.Stamina = 10;
		Menu(MainMenu.Shop);
		// Each purchase is its button and two First clicks; the stones spent agree on both sides.
		Do("click Shop/Main/RecoverStamina", First, First, "click Shop/Main/AddTeamCost", First, First, "click Shop/Main/AddInventory", First, First);
		Assert.Equal(50, me.Stamina);
		Assert.Equal(41, me.MaxTeamCost);
		Assert.Equal(55, me.MaxCharacterBox);
		Assert.Equal(270, me.SoulStone);
		Assert.Equal(270, Player.SoulStone);
		Assert.Equal(55, Player.MaxMonsterBox);
		// Battle points are already full, so the purchase is refused and no soul stones are spent.
		Do("click Shop/Main/RecoverBp");
		Assert.Equal(Text("AlreadyMaxBP"), Shown());
		Assert.Equal(270, me.SoulStone);
	}

	[Fact]
	public void RandomStoreOpensRefreshesAndSellsAFormationOnce()
	{
		Menu(MainMenu.Shop);
		Do("click Shop/Main/RandomShop");
		Assert.Equal(PopUpMenu.InGame_MysteryShop.ToString(), Shown());
		Do("click " + Pop + "InGame_MysteryShopPopUp(Clone)/Refresh", First);
		Assert.Equal(290, me.SoulStone);
		// The formation's num picks the Items child whose Buy button buys it.
		StoreInfo formation = DataController.Instance.RandomStoreInfos.First(s => s.rewardType == RewardType.Formation);
		int formations = me.Formations.Count;
		string buy = "click " + Pop + "InGame_MysteryShopPopUp(Clone)/Items/" + formation.num + "/Buy";
		Do(buy, "click " + Pop + "SetFormationCheckPopUp(Clone)/Buy");
		Assert.Equal(formations + 1, me.Formations.Count);
		Assert.True(Player.Formations.ContainsKey(me.Formations.Last().Id));
		// The entry taken before buying reads sold out afterwards, so the client changed that same
		// object.
		Assert.Equal(1, formation.isSoldOut);
		Do(buy);
		Assert.Equal(Text("ShopIsSoldOut"), Shown());
		Assert.Equal(formations + 1, me.Formations.Count);
	}

	[Fact]
	public void RandomStoreMonsterPieceShowsItsDetailOutsideTheMonsterMenuAndItsBuyButtonBuysIt()
	{
		Menu(MainMenu.Shop);
		Do("click Shop/Main/RandomShop");
		StoreInfo piece = DataController.Instance.RandomStoreInfos.First(s => s.rewardType == RewardType.MonsterPuzzle);
		// Buy on a monster piece opens the monster detail instead of buying; the detail's own Buy
		// spends the 3000 gold and returns to the store.
		Do("click " + Pop + "InGame_MysteryShopPopUp(Clone)/Items/" + piece.num + "/Buy");
		Assert.Equal("Thumb_010", PlayerHost.FindObject("MonsterDetailRootPrefab(Clone)/Detail/Thumb/thumb").GetComponent<UISprite>().spriteName);
		Do("click MonsterDetailRootPrefab(Clone)/Buy");
		Assert.Equal(50000 - 3000, me.Gold);
		Assert.Equal(1, piece.isSoldOut);
		Assert.Equal(PopUpMenu.InGame_MysteryShop.ToString(), Shown());
	}

	[Fact]
	public void CouponLeavesAMailOnceAndCandyCostsSoulStones()
	{
		Menu(MainMenu.Shop);
		PopUpLogic.Instance.OpenPopUp(PopUpMenu.Coupon);   // what the coupon banner does
		Do("type " + Pop + "CouponPopUp(Clone)/Code welcome", "click " + Pop + "CouponPopUp(Clone)/OK");
		Assert.Equal(Text("CouponCheckMail"), Shown());
		// The code was typed in lower case, and the mail title carries it in capitals.
		Assert.Contains(Player.Mails.Values, m => m.Title == "Coupon WELCOME");
		PopUpLogic.Instance.OpenPopUp(PopUpMenu.Coupon);
		Do("type " + Pop + "CouponPopUp(Clone)/Code WELCOMEBACK", "click " + Pop + "CouponPopUp(Clone)/OK");
		Assert.Equal(Text("SameGroupCouponCode"), Shown());

		Do("click Shop/Main/CandyShop", "click " + Pop + "CandyShopPopUp(Clone)/Candy_2");
		// Candy 2 is paid in soul stones, and one candy arrives on the client.
		Assert.Equal(294, me.SoulStone);
		Assert.Equal(294, Player.SoulStone);
		Assert.Single(Player.Candies);
	}

	[Fact]
	public void PaidProductsArriveOnlyWhenTheBillingSaysPaid()
	{
		Menu(MainMenu.Shop);
		int mails = me.Mails.Count;
		Do("click Shop/Main/PackageShop", "click " + Pop + "PackageShopPopUp(Clone)/Package1");
		Assert.Equal(mails, me.Mails.Count);   // the app store's billing never answers here

		// What the native billing would send back after a payment: the server checks the receipt (unpaid here).
		PlugInManager.Instance.RecivePurchaseItem("1,auth,order-1,soulstone_60");
		Until(() => !NetworkController.Instance.OnNetwork);
		// order-1 is not in PaidOrders, so no soul stones arrive and the client shows the billing
		// error.
		Assert.Equal(300, me.SoulStone);
		Assert.StartsWith(Text("CriticalBillingError"), Shown());

		// Paid, soulstone_60 takes 300 to 360 on both sides and the VIP grade becomes 13.
		GameServer.State.PaidOrders.Add("order-2");
		PlugInManager.Instance.RecivePurchaseItem("1,auth,order-2,soulstone_60");
		Until(() => PopUpLogic.Instance._currentPopUp == (int)PopUpMenu.PayComplete);
		Assert.Equal(360, me.SoulStone);
		Assert.Equal(360, Player.SoulStone);
		Assert.Equal(13, Player.VipInfo.Grade);

		GameServer.State.PaidOrders.Add("order-3");
		// The package arrives as mail and is marked sold out; repeating the same order adds no
		// second mail.
		PlugInManager.Instance.RecivePurchaseItem("2,auth,order-3,package_starter");
		Until(() => Player.Mails.Values.Any(m => m.Title == "Package"));
		Assert.True(DataController.Instance.ProductInfos["package_starter"].IsSoldOut);
		PlugInManager.Instance.RecivePurchaseItem("2,auth,order-3,package_starter");
		Until(() => !NetworkController.Instance.OnNetwork);
		Assert.Equal(1, me.Mails.Count(m => m.Title == "Package"));
	}

	[Fact]
	public void VipMenuOpensForAVipWithItsStoresGuideAndCover()
	{
		Menu(MainMenu.Home);
		Do("click MenuBase/TopUI/Profile/VipBadge");
		Assert.Equal(MainMenu.Home, MenuLogic.Instance.CurrentMain);   // grade 14: no VIP yet
		// Resets the player so the next Menu starts from scene 0 again and the client loads the
		// new grade.
		PlayerHost.Reset();
		me.VipGrade = 4;
		Menu(MainMenu.Home);
		Do("click MenuBase/TopUI/Profile/VipBadge");
		Until(() => MenuLogic.Instance.CurrentMain == MainMenu.Vip);
		Do("click Vip/Main/Honor/Button");
		// The honor button loads 4 honor infos and opens the EquipmentHonorStore popup.
		Assert.Equal(4, DataController.Instance.VipHonorInfos.Count);
		Assert.Equal(PopUpMenu.EquipmentHonorStore.ToString(), Shown());
		Do("click Vip/Main/Tip");
		Assert.Equal("VIP 4 benefits", PopUpLogic.Instance.GetSubMenu(PopUpMenu.VipGuide).GetComponent<VipGuidePopUpUI>()._vipGuideInfo.text);
		// The client flag is awaited first, then the server flag is checked.
		ShopNetwork.VipCoverOnOff(0);
		Until(() => !Player.IsShowVipCover);
		Assert.False(me.ShowVipCover);
		me.VipGrade = 5;
		// With grade 5 this store request is refused with 1.
		Assert.Contains("\"result_code\":1", Ask(new Dictionary<string, string> { { "proc", "140" }, { "user_id", me.Id }, { "store_type", "6" } }));
	}
}
