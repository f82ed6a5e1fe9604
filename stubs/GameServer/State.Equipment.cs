// The game-server stand-in: equipment's state on an account (the free piece mining) and the equipment table's rows.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class Account
	{
		// The free piece mining (EQUIPMENT_PIECE_MINING 165): tries today (from 04:00) and the last one's time.
		public int FreeMineCount;
		public DateTime LastFreeMine = new DateTime(2000, 1, 1);

		public Equipment FindEquipment(uint id)
		{
			return Equipments.FirstOrDefault(e => e.Id == id);
		}
	}

	public partial class GameData
	{
		// The equipment table's row for an equip_index and rating, or null.
		public JObject Equipment(int index, int rating)
		{
			return (JObject)Tables[0]["equipment"].FirstOrDefault(e => (int)e["equip_index"] == index && (int)e["rating"] == rating);
		}
	}
}
