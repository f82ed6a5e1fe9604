// The game-server stand-in: the shop's state on an account (the daily free soul-point draw, the stores' goods and
// refreshes, VIP experience, coupons used, candies, paid orders) and its tables (data/shop.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameData
	{
		JObject _shop;

		// data/shop.json: gacha pools and prices, the stores' goods, VIP grades, coupons, candy prices.
		public JObject Shop
		{
			get { return _shop ?? (_shop = JObject.Parse(File.ReadAllText(Path.Combine(Directory, "shop.json"), Encoding.UTF8))); }
		}
	}

	public partial class ServerState
	{
		// Draws and store goods are picked with this, seeded so that a run repeats.
		public readonly Random ShopRandom = new Random(7);

		// The billing stand-in: a receipt (order_id) counts as paid only once a caller in this process has added it here.
		// Nothing a client sends can add one, so a purchase through the app store never completes.
		public readonly HashSet<string> PaidOrders = new HashSet<string>();
	}

	// One store of one account: its goods for the current period (reset daily at the store's refresh time) and refreshes.
	public class Store
	{
		public DateTime Period;
		public int RefreshCount;
		public List<JObject> Goods = new List<JObject>();
	}

	public partial class Account
	{
		// The daily free soul-point draw (check_daily index 1): how many today, and when the last one was.
		public int FreeGachaCount;
		public DateTime FreeGachaAt = new DateTime(2000, 1, 1);
		public readonly Dictionary<int, Store> Stores = new Dictionary<int, Store>();
		public readonly HashSet<string> UsedCoupons = new HashSet<string>();
		public readonly List<string> Candies = new List<string>();
		public readonly HashSet<string> UsedOrders = new HashSet<string>();
		public int MonthlyResidualDay = -1;

		// VIP grades count down: 14 is none, 13 the first, 1 the highest. shop.json vip_grade_exp[i] is the vip_exp that grade 13-i needs.
		public void AddVipExp(int exp)
		{
			VipExp += exp;
			JArray table = (JArray)_state.Data.Shop["vip_grade_exp"];
			int grade = 14;
			for (int i = 0; i < table.Count; i++)
			{
				if (VipExp >= (int)table[i])
					grade = 13 - i;
			}
			VipGrade = Math.Min(VipGrade, grade);
		}

		// vip_info as VipInfo.ResetSoulStoneVipData / ResetPackageVipData read it.
		public JObject VipJson(int bonus)
		{
			JArray table = (JArray)_state.Data.Shop["vip_grade_exp"];
			int next = 13 - VipGrade + 1;
			int from = VipGrade >= 14 ? 0 : (int)table[13 - VipGrade];
			int to = next < table.Count ? (int)table[next] : from;
			double percent = to > from ? (VipExp - from) * 100.0 / (to - from) : 100;
			return new JObject
			{
				{ "vip_exp", VipExp }, { "vip_grade", VipGrade }, { "vip_percentage", percent.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) },
				{ "vip_need_cnt", Math.Max(0, to - VipExp) }, { "vip_bonus_cnt", bonus },
			};
		}
	}
}
