// The game-server stand-in: the procs of equipment (InventoryLogic.EquipmentSetOn / EquipMentMake, EquipmentNetwork).
// EquipmentNetwork reads its keys without looking at result_code (its error branches are empty), so sell answers
// current_gold whatever it sold.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static partial class Procs
	{
		// EQUIPMENT_SET_ON: character_id, equip_id -> 0. The equipment goes on the monster; one of the same type that it
		// wore is gone (MonsterInfo.Equip replaces it and the client keeps no copy). 1 the equipment is for another
		// character_type (7 fits all); 2 another monster wears it (or it is not this account's); 3 no such monster.
		[Proc(161)]
		static JObject EquipmentSetOn(ProcRequest r)
		{
			Account a = r.Account;
			Monster m = a.FindMonster(r.Str("character_id"));
			if (m == null)
				return Result(3);
			uint id;
			Equipment e = uint.TryParse(r.Str("equip_id"), out id) ? a.FindEquipment(id) : null;
			if (e == null || (e.CharacterId != "0" && e.CharacterId != m.Id))
				return Result(2);
			JObject row = r.Data.Equipment(e.Index, e.Rating);
			int type = (int)row["character_type"];
			if (type != 7 && type != (int)a.CharacterOf(m)["character_type"])
				return Result(1);

			a.Equipments.RemoveAll(x => x != e && x.CharacterId == m.Id && (int)r.Data.Equipment(x.Index, x.Rating)["equip_type"] == (int)row["equip_type"]);
			e.CharacterId = m.Id;
			return new JObject { { "result_code", 0 }, { "completed_quests", new JArray() }, { "opened_quests", new JArray() } };
		}

		// EQUIPMENT_PIECE_COMPLETE, two jobs told apart by the field that arrives:
		// equip_index (InventoryLogic.EquipMentMake): a rating-1 equipment from that many pieces -> get_equip_id
		//   (JsonKey.GetEquipId). 1 too few pieces; 3 the equipment box is full or there is no such equipment.
		// equip_id (EquipmentNetwork.UpgradeEquipment): the next rating, for the next rating's piece_count pieces
		//   (DataController.GetNextPieceCount). 1 at rating 5; 2 no such equipment; 4 too few pieces.
		[Proc(163)]
		static JObject EquipmentPieceComplete(ProcRequest r)
		{
			Account a = r.Account;
			int have;
			if (r.Has("equip_id"))
			{
				uint id;
				Equipment e = uint.TryParse(r.Str("equip_id"), out id) ? a.FindEquipment(id) : null;
				if (e == null)
					return Result(2);
				JObject next = r.Data.Equipment(e.Index, e.Rating + 1);
				if (e.Rating >= 5 || next == null)
					return Result(1);
				a.EquipmentPieces.TryGetValue(e.Index, out have);
				if (have < (int)next["piece_count"])
					return Result(4);
				a.EquipmentPieces[e.Index] = have - (int)next["piece_count"];
				e.Rating++;
				return new JObject { { "result_code", 0 }, { "completed_quests", new JArray() }, { "opened_quests", new JArray() } };
			}

			int index = r.Int("equip_index");
			JObject first = r.Data.Equipment(index, 1);
			if (first == null || a.Equipments.Count(x => x.CharacterId == "0") >= a.MaxEquipmentBox)
				return Result(3);
			a.EquipmentPieces.TryGetValue(index, out have);
			if (have < (int)first["piece_count"])
				return Result(1);
			a.EquipmentPieces[index] = have - (int)first["piece_count"];
			return new JObject { { "result_code", 0 }, { "get_equip_id", a.AddEquipment(index, 1).Id } };
		}

		// EQUIPMENT_SELL: sell_00_id .. -> current_gold. Each unworn equipment of this account's sells for its sell_price;
		// other ids are passed over.
		[Proc(164)]
		static JObject EquipmentSell(ProcRequest r)
		{
			Account a = r.Account;
			for (int i = 0; r.Has("sell_" + i.ToString("00") + "_id"); i++)
			{
				uint id;
				Equipment e = uint.TryParse(r.Str("sell_" + i.ToString("00") + "_id"), out id) ? a.FindEquipment(id) : null;
				if (e == null || e.CharacterId != "0")
					continue;
				a.Gold += (int)r.Data.Equipment(e.Index, e.Rating)["sell_price"];
				a.Equipments.Remove(e);
			}
			return new JObject { { "result_code", 0 }, { "current_gold", a.Gold } };
		}

		// EQUIPMENT_COMPOSE: equip_id[] (2 to 5 unworn pieces of equipment, as EquipComposePopUpUI allows) -> gain_equip_id,
		// gain_equip_index, gain_equip_rating. They go; a new one comes, of a drawn equip_index, at their rounded mean
		// rating, one higher with a chance of 20 in 100 for each one past the first (at most 5). 1 fewer than 2 or more
		// than 5, or one is not this account's unworn equipment.
		[Proc(166)]
		static JObject EquipmentCompose(ProcRequest r)
		{
			Account a = r.Account;
			List<Equipment> used = (r.Str("equip_id[]") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(s => { uint id; return uint.TryParse(s, out id) ? a.FindEquipment(id) : null; }).Distinct().ToList();
			if (used.Count < 2 || used.Count > 5 || used.Any(e => e == null || e.CharacterId != "0"))
				return Result(1);

			Random random = r.State.MonsterRandom;
			int rating = (int)Math.Round(used.Average(e => e.Rating), MidpointRounding.AwayFromZero);
			if (random.Next(100) < 20 * (used.Count - 1))
				rating++;
			rating = Math.Min(5, rating);
			List<int> indexes = r.Data.Tables[0]["equipment"].Where(e => (int)e["rating"] == rating).Select(e => (int)e["equip_index"]).Distinct().ToList();
			foreach (Equipment e in used)
				a.Equipments.Remove(e);
			Equipment made = a.AddEquipment(indexes[random.Next(indexes.Count)], rating);
			return new JObject { { "result_code", 0 }, { "gain_equip_id", made.Id }, { "gain_equip_index", made.Index }, { "gain_equip_rating", made.Rating } };
		}

		// EQUIPMENT_PIECE_MINING (EquipmentNetwork.TakeFreeRandomPieces): 5 free tries a day (from 04:00), an hour apart
		// (PlayerInfo.CanTakeFreeEquipmentPiece) -> piece_equip_index, piece_count (1 to 3 pieces of a drawn equipment).
		// 1 no tries left today; 2 within the hour.
		[Proc(165)]
		static JObject EquipmentPieceMining(ProcRequest r)
		{
			Account a = r.Account;
			DateTime now = DateTime.Now;
			if (a.LastFreeMine.AddHours(-4).Date < now.AddHours(-4).Date)
				a.FreeMineCount = 0;
			if (a.FreeMineCount >= 5)
				return Result(1);
			if (now - a.LastFreeMine < TimeSpan.FromHours(1))
				return Result(2);

			Random random = r.State.MonsterRandom;
			List<int> indexes = r.Data.Tables[0]["equipment"].Select(e => (int)e["equip_index"]).Distinct().ToList();
			int index = indexes[random.Next(indexes.Count)];
			int count = 1 + random.Next(3);
			int have;
			a.EquipmentPieces.TryGetValue(index, out have);
			a.EquipmentPieces[index] = have + count;
			a.FreeMineCount++;
			a.LastFreeMine = now;
			return new JObject { { "result_code", 0 }, { "piece_equip_index", index }, { "piece_count", count } };
		}
	}
}
