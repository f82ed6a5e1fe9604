// The game-server stand-in: the procs of gacha, the shop, the stores, VIP, coupons and paid products
// (GachaMenuLogic, PopUpLogic, ShopNetwork, PlugInManager.RecivePurchaseItem). Tables: data/shop.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static partial class Procs
	{
		// The candy page (shop/shop.buy_candy.php) is no Server.php proc; GameServer hands it here under this number.
		public const int CandyPage = -65;

		// ---- gacha ----

		[Proc(60)] static JObject GachaPremium(ProcRequest r) { return Gacha(r, 60, -1); }
		[Proc(62)] static JObject GachaPremiumX(ProcRequest r) { return Gacha(r, 62, -1); }
		[Proc(61)] static JObject GachaSoulPoint(ProcRequest r) { return Gacha(r, 61, -1); }
		[Proc(63)] static JObject GachaSoulPointX(ProcRequest r) { return Gacha(r, 63, -1); }
		[Proc(70)] static JObject GachaGold(ProcRequest r) { return Gacha(r, 70, -1); }
		[Proc(71)] static JObject GachaGoldX(ProcRequest r) { return Gacha(r, 71, -1); }
		[Proc(72)] static JObject GachaEvent(ProcRequest r) { return Gacha(r, 72, -1); }
		[Proc(73)] static JObject GachaEventX(ProcRequest r) { return Gacha(r, 73, -1); }

		// SHOP_GACHA_PARTICULAR: the tutorial quest's draw, particular_type 1 as a premium draw (quest 3000114),
		// 0 as a soul-point draw (quest 3000110); it gives that quest's set monster and clears the quest.
		[Proc(64)]
		static JObject GachaParticular(ProcRequest r)
		{
			int type = r.Int("particular_type", -1);
			return type == 0 || type == 1 ? Gacha(r, type == 1 ? 60 : 61, type) : Result(4);
		}

		// One draw or a multi draw (shop.json gacha[proc]: currency, price, draws, pool). 0 with product_type/_id/_index/_value
		// (or gacha[] of them for a multi draw), completed_quests and opened_quests; soul-point draws add check_daily and
		// quest_daily. 1 short of the price; 2 the monster box has no room for the draws; 3 (event) the schedule is closed.
		static JObject Gacha(ProcRequest r, int proc, int particular)
		{
			Account a = r.Account;
			JObject shop = r.Data.Shop;
			JObject g = (JObject)shop["gacha"][proc.ToString()];
			int draws = (int)g["draws"];
			if ((proc == 72 || proc == 73) && !shop["event_schedule_ids"].Any(id => (int)id == r.Int("schedule_id", -1)))
				return Result(3);
			if (a.Monsters.Count + draws > a.MaxCharacterBox)
				return Result(2);

			// The daily free soul-point draw: per_day a day (from 04:00), minutes_between apart.
			bool soulPoint = proc == 61;
			bool free = false;
			if (soulPoint)
			{
				JObject rule = (JObject)shop["free_soul_point_gacha"];
				if (a.FreeGachaAt.AddHours(-4).Date < DateTime.Now.AddHours(-4).Date)
					a.FreeGachaCount = 0;
				free = a.FreeGachaCount < (int)rule["per_day"] && DateTime.Now - a.FreeGachaAt >= TimeSpan.FromMinutes((int)rule["minutes_between"]);
			}
			int price = free ? 0 : (int)g["price"];
			int currency = (int)g["currency"];
			if (Balance(a, currency) < price)
				return Result(1);
			Pay(a, currency, price);
			if (free)
			{
				a.FreeGachaCount++;
				a.FreeGachaAt = DateTime.Now;
			}

			JArray pool = (JArray)g["pool"];
			JArray drawn = new JArray();
			for (int i = 0; i < draws; i++)
			{
				int index = particular >= 0 ? (int)shop["particular"][particular.ToString()]["character_index"] : (int)pool[r.State.ShopRandom.Next(pool.Count)];
				Monster monster = a.AddMonster(index, 1);
				monster.ReinforcedLevel = 1;   // as RewardInfo.GetGachaResult makes it on the client
				drawn.Add(new JObject { { "product_type", 4 }, { "product_id", monster.Id }, { "product_index", index }, { "product_value", monster.Experience } });
			}

			JObject c = draws == 1 ? (JObject)drawn[0] : new JObject { { "gacha", drawn } };
			c.AddFirst(new JProperty("result_code", 0));
			JArray completed = new JArray();
			if (particular >= 0)
			{
				int quest = (int)shop["particular"][particular.ToString()]["quest_id"];
				int status;
				if (a.QuestStatus.TryGetValue(quest, out status) && (status == 1 || status == 2))
				{
					a.QuestStatus[quest] = 3;
					completed.Add(quest);
				}
			}
			c["completed_quests"] = completed;
			c["opened_quests"] = new JArray();
			if (proc == 61 || proc == 63)
			{
				c["check_daily"] = new JArray(new JObject
				{
					{ "check_index", 1 }, { "free", free ? 1 : 0 }, { "check_progress", a.FreeGachaCount }, { "check_datetime", Account.Format(a.FreeGachaAt) },
				});
				for (int i = 0; i < draws; i++)
					a.AddDailyQuestProgress(2);
				c["quest_daily"] = a.DailyQuestJson(2);
			}
			return c;
		}

		// CurrencyType: 0 gold, 2 soul stone, 3 soul point, 21 PvP point.
		static int Balance(Account a, int currency)
		{
			switch (currency)
			{
				case 0: return a.Gold;
				case 2: return a.SoulStone;
				case 3: return a.SoulPoint;
				case 21: return a.PvpPoint;
			}
			return 0;
		}

		static void Pay(Account a, int currency, int price)
		{
			switch (currency)
			{
				case 0: a.Gold -= price; break;
				case 2: a.SoulStone -= price; break;
				case 3: a.SoulPoint -= price; break;
				case 21: a.PvpPoint -= price; break;
			}
		}

		// ---- soul stones for gold, stamina, BP, monster box, team cost, VIP cover ----

		// SHOP_GOLD: buy_type, the row of data_5 goldShop. Costs its soul_stone less sale_rate percent; gives gold + bonus_gold.
		// 1 short of soul stones; 4 no such row.
		[Proc(65)]
		static JObject ShopGold(ProcRequest r)
		{
			JArray rows = (JArray)r.Data.Tables[5]["goldShop"][0];
			int type = r.Int("buy_type", -1);
			if (type < 0 || type >= rows.Count)
				return Result(4);
			JToken row = rows[type];
			int price = (int)Math.Round((100 - (int)row["sale_rate"]) / 100.0 * (int)row["soul_stone"], MidpointRounding.AwayFromZero);
			Account a = r.Account;
			if (a.SoulStone < price)
				return Result(1);
			a.SoulStone -= price;
			a.Gold += (int)row["gold"] + (int)row["bonus_gold"];
			return new JObject { { "result_code", 0 }, { "current_gold", a.Gold }, { "quest_daily", new JArray() } };
		}

		// ACCOUNT_RECOVER_STAMINA: 5 soul stones fill the stamina. 1 short; 2 already full.
		[Proc(11)]
		static JObject RecoverStamina(ProcRequest r)
		{
			Account a = r.Account;
			if (a.Stamina >= a.MaxStamina)
				return Result(2);
			if (a.SoulStone < 5)
				return Result(1);
			a.SoulStone -= 5;
			a.Stamina = a.MaxStamina;
			return Result(0);
		}

		// ACCOUNT_RECOVER_BATTLE_POINT: 20 soul stones fill the battle points. 1 short; 2 already full.
		[Proc(12)]
		static JObject RecoverBattlePoint(ProcRequest r)
		{
			Account a = r.Account;
			if (a.BattlePoint >= a.MaxBattlePoint)
				return Result(2);
			if (a.SoulStone < 20)
				return Result(1);
			a.SoulStone -= 20;
			a.BattlePoint = a.MaxBattlePoint;
			return Result(0);
		}

		// ACCOUNT_ADD_TEAMCOST: 20 soul stones for one more team cost. 1 short.
		[Proc(14)]
		static JObject AddTeamCost(ProcRequest r)
		{
			Account a = r.Account;
			if (a.SoulStone < 20)
				return Result(1);
			a.SoulStone -= 20;
			a.MaxTeamCost++;
			return Result(0);
		}

		// ACCOUNT_EXTEND_INVENTORY: inventory_type 0, 5 soul stones for 5 more monster places. 1 short; 2 at the limit (200).
		[Proc(15)]
		static JObject ExtendInventory(ProcRequest r)
		{
			Account a = r.Account;
			if (r.Int("inventory_type") != 0)
				return Result(4);
			if (a.MaxCharacterBox + 5 > 200)
				return Result(2);
			if (a.SoulStone < 5)
				return Result(1);
			a.SoulStone -= 5;
			a.MaxCharacterBox += 5;
			return Result(0);
		}

		// ACCOUNT_ON_OFF_VIP_GRADE: is_show_vip_cover 0/1.
		[Proc(16)]
		static JObject VipCover(ProcRequest r)
		{
			int on = r.Int("is_show_vip_cover", -1);
			if (on != 0 && on != 1)
				return Result(4);
			r.Account.ShowVipCover = on == 1;
			return Result(0);
		}

		// ---- stores ----

		// The account's store of store_type, its goods picked anew when the day's refresh time (data_5 refreshTime) has passed.
		static Store CurrentStore(ProcRequest r, int type)
		{
			JObject spec = (JObject)r.Data.Shop["stores"][type.ToString()];
			TimeSpan reset = TimeSpan.Parse((string)r.Data.Tables[5]["refreshTime"][0][(string)spec["reset"]], CultureInfo.InvariantCulture);
			DateTime period = (DateTime.Now - reset).Date;
			Store store;
			if (!r.Account.Stores.TryGetValue(type, out store) || store.Period != period)
			{
				store = new Store { Period = period };
				PickGoods(r, spec, store);
				r.Account.Stores[type] = store;
			}
			return store;
		}

		static void PickGoods(ProcRequest r, JObject spec, Store store)
		{
			List<JToken> goods = spec["goods"].ToList();
			store.Goods.Clear();
			for (int num = 0; num < (int)spec["slots"] && goods.Count > 0; num++)
			{
				JToken pick = goods[r.State.ShopRandom.Next(goods.Count)];
				goods.Remove(pick);
				JObject item = (JObject)pick.DeepClone();
				item.AddFirst(new JProperty("product_num", num));
				item["random_type"] = 0;
				item["is_sold_out"] = 0;
				item["badge_index"] = 0;
				store.Goods.Add(item);
			}
		}

		static JObject StoreSpec(ProcRequest r, int type)
		{
			return type >= 3 && type <= 7 ? (JObject)r.Data.Shop["stores"][type.ToString()] : null;
		}

		// The refresh cost (data_5 storeRefreshInfo): the tier whose refresh_cnt the count has not reached, else cost.
		static int RefreshCost(JObject info, int count)
		{
			foreach (JToken tier in info["refresh_info"])
			{
				if (count < (int)tier["refresh_cnt"])
					return (int)tier["cost"];
			}
			return (int)info["cost"];
		}

		// GET_SOTRE_ITEM: store_type (3 PvP, 4 random, 5 VIP normal, 6 VIP honor, 7 equipment). 0 with store_info[],
		// refresh_cnt, possible_grade and refresh_cost[] (refresh_cnt, point); 1 the VIP grade may not use the store; 4 no such store.
		[Proc(140)]
		static JObject GetStoreItem(ProcRequest r)
		{
			int type = r.Int("store_type", -1);
			JObject spec = StoreSpec(r, type);
			if (spec == null)
				return Result(4);
			if (spec["max_grade"] != null && r.Account.VipGrade > (int)spec["max_grade"])
				return Result(1);
			Store store = CurrentStore(r, type);
			JObject info = (JObject)r.Data.Tables[5]["storeRefreshInfo"][0][(string)spec["refresh"]];
			return new JObject
			{
				{ "result_code", 0 }, { "store_info", new JArray(store.Goods.Select(g => g.DeepClone())) }, { "refresh_cnt", store.RefreshCount },
				{ "possible_grade", (int?)spec["max_grade"] ?? 14 },
				{ "refresh_cost", new JArray(info["refresh_info"].Select(t => new JObject { { "refresh_cnt", t["refresh_cnt"] }, { "point", t["cost"] } })) },
			};
		}

		// STORE_REFRESH: store_type. Takes the refresh cost (PvP points for the PvP store, soul stones otherwise) and picks
		// new goods. 1 short of the cost; 2 refresh_max_cnt reached today; 4 no such store.
		[Proc(141)]
		static JObject StoreRefresh(ProcRequest r)
		{
			int type = r.Int("store_type", -1);
			JObject spec = StoreSpec(r, type);
			if (spec == null)
				return Result(4);
			Store store = CurrentStore(r, type);
			JObject info = (JObject)r.Data.Tables[5]["storeRefreshInfo"][0][(string)spec["refresh"]];
			if (store.RefreshCount >= (int)info["refresh_max_cnt"])
				return Result(2);
			int cost = RefreshCost(info, store.RefreshCount);
			int currency = (int)info["goodscode"];
			if (Balance(r.Account, currency) < cost)
				return Result(1);
			Pay(r.Account, currency, cost);
			store.RefreshCount++;
			PickGoods(r, spec, store);
			return new JObject { { "result_code", 0 }, { "store_info", new JArray(store.Goods.Select(g => g.DeepClone())) }, { "refresh_cnt", store.RefreshCount } };
		}

		// BUY_STORE_ITEM: product_num, store_type. Takes the price and gives the goods; product_info{new_id, level, goods_index,
		// rating} names what was made. 2 short of the price; 3 sold out; 4 the VIP grade may not buy here; 5 no such item.
		[Proc(142)]
		static JObject BuyStoreItem(ProcRequest r)
		{
			Account a = r.Account;
			int type = r.Int("store_type", -1);
			JObject spec = StoreSpec(r, type);
			if (spec == null)
				return Result(5);
			Store store = CurrentStore(r, type);
			JObject item = store.Goods.FirstOrDefault(g => (int)g["product_num"] == r.Int("product_num", -1));
			if (item == null)
				return Result(5);
			if ((int)item["is_sold_out"] != 0)
				return Result(3);
			if (spec["max_grade"] != null && a.VipGrade > (int)spec["max_grade"])
				return Result(4);
			int price = (int)item["goods_price"], currency = (int)item["currency_type"];
			if (Balance(a, currency) < price)
				return Result(2);
			Pay(a, currency, price);
			item["is_sold_out"] = 1;

			int index = (int)item["goods_index"], count = (int)item["goods_cnt"];
			JObject product = new JObject { { "new_id", "0" }, { "level", 1 }, { "goods_index", index }, { "rating", 1 } };
			switch ((int)item["goods_type"])
			{
				case 4:
					product["new_id"] = a.AddMonster(index, 1).Id;
					break;
				case 8:
					Formation formation = new Formation { Id = r.State.NewFormationId(), Index = index };
					a.Formations.Add(formation);
					product["new_id"] = formation.Id;
					break;
				case 20:
					product["new_id"] = a.AddEquipment(index, 1).Id;
					break;
				default:
					a.Give((int)item["goods_type"], index, count);
					break;
			}
			return new JObject { { "result_code", 0 }, { "product_info", product } };
		}

		// ---- coupon and candy ----

		// COUPON: coupon_code (shop.json coupons). 0 leaves a mail with its rewards; 1 expired; 2 already used;
		// 3 a coupon of the same group was used; 4 no such coupon.
		[Proc(900)]
		static JObject Coupon(ProcRequest r)
		{
			Account a = r.Account;
			string code = (r.Str("coupon_code") ?? string.Empty).Trim().ToUpperInvariant();
			JObject coupons = (JObject)r.Data.Shop["coupons"];
			JObject coupon = coupons[code] as JObject;
			if (coupon == null)
				return Result(4);
			if ((bool?)coupon["expired"] == true)
				return Result(1);
			if (a.UsedCoupons.Contains(code))
				return Result(2);
			if (a.UsedCoupons.Any(c => (int)coupons[c]["group"] == (int)coupon["group"]))
				return Result(3);
			a.UsedCoupons.Add(code);
			a.AddMail("Coupon " + code, "Your coupon reward.", 2, (JArray)coupon["rewards"].DeepClone());
			return Result(0);
		}

		// shop/shop.buy_candy.php: candy_type, candy_tier (0 for gold, 1 and 2 for soul stones: shop.json candy_prices).
		// 0 with the new candy's id; 1 short of the price; 4 no such tier.
		[Proc(CandyPage)]
		static JObject BuyCandy(ProcRequest r)
		{
			JArray prices = (JArray)r.Data.Shop["candy_prices"];
			int tier = r.Int("candy_tier", -1);
			if (tier < 0 || tier >= prices.Count)
				return Result(4);
			int currency = (int)prices[tier]["currency"], price = (int)prices[tier]["price"];
			if (Balance(r.Account, currency) < price)
				return Result(1);
			Pay(r.Account, currency, price);
			string id = "candy" + (r.Account.Candies.Count + 1);
			r.Account.Candies.Add(id);
			return new JObject { { "result_code", 0 }, { "id", id } };
		}

		// ---- paid products ----

		// SHOP_SOUL_STONE (66), SHOP_SOUL_STONE_MONTHLY (68), SHOP_PACKAGE (69): product_code, game_code, auth_key, order_id
		// as PlugInManager.RecivePurchaseItem sends them after the store's payment. The receipt is checked with the billing
		// stand-in (ServerState.PaidOrders): unpaid gives result 2 with billInfo.status "402". Paid: 0 with billInfo.status
		// "200", vip_info, is_gift 0, mon_fday_bonus (monthly) and vip_*_reward; the goods are given (soul stones at once,
		// a package's by mail, a monthly product's first-day bonus at once). 1 no such product (or not of this proc);
		// 3 the order was used before.
		[Proc(66)] static JObject ShopSoulStone(ProcRequest r) { return Purchase(r, 66); }
		[Proc(68)] static JObject ShopSoulStoneMonthly(ProcRequest r) { return Purchase(r, 68); }
		[Proc(69)] static JObject ShopPackage(ProcRequest r) { return Purchase(r, 69); }

		static JObject Purchase(ProcRequest r, int proc)
		{
			Account a = r.Account;
			JObject product = (JObject)r.Data.Server["product_info"].FirstOrDefault(p => (int)p["product_code"] == r.Int("product_code", -1));
			if (product == null || (proc == 69) != ((int)product["store_type"] == 2))
				return Bill(1, "404");
			string order = r.Str("order_id") ?? string.Empty;
			if (!r.State.PaidOrders.Contains(order))
				return Bill(2, "402");
			if (!a.UsedOrders.Add(order))
				return Bill(3, "409");

			int grade = a.VipGrade;
			JObject c = Bill(0, "200");
			JArray package = (JArray)product["package_info"];
			int bonus = 0;
			if (proc == 69)
				a.AddMail("Package", "Your package.", 2, new JArray(package.Select(p => new JObject { { "reward_type", p["product_type"] }, { "reward_value_1", p["product_value"] }, { "reward_value_2", 0 } })));
			else if (proc == 68)
			{
				a.MonthlyResidualDay = 29;
				int first = (int)r.Data.Tables[5]["soulStoneShop"]["MonthlyFirstBuyBonus"];
				a.SoulStone += first;
				c["mon_fday_bonus"] = first;
			}
			else
				a.SoulStone += (int)package[0]["product_value"];
			a.AddVipExp((int)product["product_price"] / (int)r.Data.Shop["goods_for_vip_exp"]["package_price_per_exp"]);
			c["vip_info"] = a.VipJson(bonus);
			c["is_gift"] = 0;
			c["vip_inven_reward"] = a.VipGrade < grade ? 5 : 0;
			c["vip_cost_reward"] = a.VipGrade < grade ? 1 : 0;
			c["vip_bp_reward"] = 0;
			if (a.VipGrade < grade)
			{
				a.MaxCharacterBox += 5;
				a.MaxTeamCost += 1;
			}
			return c;
		}

		static JObject Bill(int result, string status)
		{
			return new JObject { { "result_code", result }, { "billInfo", new JObject { { "status", status } } } };
		}
	}
}
