// The game-server stand-in: the procs of monster management (MonsterMenuLogic, MonsterNetwork, HomeNetwork's training,
// the skill level-up, InventoryLogic's monster puzzle). Costs follow the client's own tables (MonsterInfo, CommonValue,
// the game data); every answer carries the keys its callback reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static partial class Procs
	{
		// MonsterInfo's tables: reinforce gold by [rating-1, reinforce level], transcendence gold by rating-1;
		// MonsterReinforceUI's chance by the base's rating less the ingredient's.
		static readonly int[,] GoldForReinforce =
		{
			{ 40, 400, 900, 1600, 2500 }, { 200, 800, 1800, 3200, 5000 }, { 300, 1200, 2700, 4800, 7500 },
			{ 800, 3200, 7200, 12800, 20000 }, { 1000, 4000, 9000, 16000, 25000 }, { 1800, 7200, 16200, 28800, 45000 },
		};
		static readonly int[] GoldForTranscendence = { 5000, 10000, 20000, 30000, 40000, 50000 };
		static readonly int[] ReinforceChance = { 100, 50, 25, 10, 3, 1 };
		// A failed reinforce adds this to the monster's bonus chance (reinforce_bonus_rate).
		const int ReinforceBonusPerFail = 5;
		// Training: exp per hour trained; a monster fetched more than 2 hours late (TrainingInfo: Fail) gets half.
		const int TrainingExpPerHour = 200;

		static JObject WithQuests(JObject c, Account a, int dailyQuest)
		{
			c["completed_quests"] = new JArray();
			c["opened_quests"] = new JArray();
			c["quest_daily"] = a.DailyQuestJson(dailyQuest);
			return c;
		}

		static int Rating(Account a, Monster m)
		{
			return (int)a.CharacterOf(m)["rating"];
		}

		// CHARACTER_LEVEL_UP: base_character_id, ingredients "[id,...]" -> gold (the cost), total_exp (the base's new exp).
		// Cost level x count x 50; exp per ingredient its reward_experience (x1.5 on the same main attribute) plus 0.3 of
		// the ingredients' own exp, up to the max level (SetLevelUpIngredientsBottomUI). 1 short of gold; 3 an ingredient
		// is on a deck; 4 one is training; 5 no such monsters.
		[Proc(101)]
		static JObject CharacterLevelUp(ProcRequest r)
		{
			Account a = r.Account;
			Monster b = a.FindMonster(r.Str("base_character_id"));
			List<Monster> ings = a.FindMonsters(r.Ids("ingredients"));
			if (b == null || ings == null || ings.Count == 0 || ings.Contains(b))
				return Result(5);
			if (ings.Any(m => a.OnDeck(m.Id)))
				return Result(3);
			if (a.IsTraining(b.Id) || ings.Any(m => a.IsTraining(m.Id)))
				return Result(4);
			int cost = a.LevelOf(b) * ings.Count * 50;
			if (a.Gold < cost)
				return Result(1);

			int attribute = (int)a.CharacterOf(b)["main_attribute"];
			float exp = 0f;
			foreach (Monster m in ings)
				exp += (int)a.CharacterOf(m)["reward_experience"] * ((int)a.CharacterOf(m)["main_attribute"] == attribute ? 1.5f : 1f);
			int bonus = (int)Math.Floor(ings.Sum(m => m.Experience) * 0.3f);
			b.Experience = Math.Min(b.Experience + (int)Math.Floor(exp + bonus), a.ExperienceForLevel(b.Index, a.MaxLevelOf(b)));
			a.Gold -= cost;
			a.RemoveMonsters(ings);
			a.AddDailyQuestProgress(3);
			return WithQuests(new JObject { { "result_code", 0 }, { "gold", cost }, { "total_exp", b.Experience } }, a, 3);
		}

		// CHARACTER_EVOLUTION: base_character_id, ingredients -> gold (the cost). The game data's evolution row gives the
		// monster it becomes, the gold and the ingredient count; ingredients have the base's rating. The base loses its exp
		// and reinforce level. 1 short of gold; 2 not at max level with reinforce 5; 3 an ingredient on a deck; 4 no such
		// monster; 5 training; 6 no ingredient; 7 the wrong count; 8 an ingredient of another rating; 9 nothing to evolve to.
		[Proc(100)]
		static JObject CharacterEvolution(ProcRequest r)
		{
			Account a = r.Account;
			Monster b = a.FindMonster(r.Str("base_character_id"));
			List<Monster> ings = a.FindMonsters(r.Ids("ingredients"));
			if (b == null || ings == null || ings.Contains(b))
				return Result(4);
			if (ings.Count == 0)
				return Result(6);
			JObject evolution = (JObject)r.Data.Tables[0]["evolution"].FirstOrDefault(e => (int)e["base_character_index"] == b.Index);
			if (evolution == null)
				return Result(9);
			if (a.LevelOf(b) < a.MaxLevelOf(b) || b.ReinforcedLevel < 5)
				return Result(2);
			if (ings.Any(m => a.OnDeck(m.Id)))
				return Result(3);
			if (a.IsTraining(b.Id) || ings.Any(m => a.IsTraining(m.Id)))
				return Result(5);
			if (ings.Count != (int)evolution["need_ingredient_count"])
				return Result(7);
			if (ings.Any(m => Rating(a, m) != Rating(a, b)))
				return Result(8);
			int gold = (int)evolution["needed_gold"];
			if (a.Gold < gold)
				return Result(1);

			a.Gold -= gold;
			a.RemoveMonsters(ings);
			Evolve(a, b, (int)evolution["evolved_character_index"]);
			return WithQuests(new JObject { { "result_code", 0 }, { "gold", gold } }, a, 0);
		}

		static void Evolve(Account a, Monster b, int index)
		{
			b.Index = index;
			b.Experience = 0;
			b.ReinforcedLevel = 0;
			int count;
			a.BookHistory.TryGetValue(index, out count);
			a.BookHistory[index] = count + 1;
		}

		// CHARACTER_RENEWAL: base_character_id, ingredients, diverge_index (MonsterRenewalType) -> gold (what is left).
		// The game data's renewal row (base index, diverge index) gives the new monster and the gold; renewal_ingredient the
		// ingredient indexes, one each. NewSkill (1) resets the skill level. 1 no such renewal; 2 the base is not at max
		// level with reinforce 5 (CommonValue.CanRenewalMonster); 3 the wrong ingredients;
		// 4 an ingredient on a deck; 5 training; 6 short of gold.
		[Proc(111)]
		static JObject CharacterRenewal(ProcRequest r)
		{
			Account a = r.Account;
			Monster b = a.FindMonster(r.Str("base_character_id"));
			List<Monster> ings = a.FindMonsters(r.Ids("ingredients"));
			int diverge = r.Int("diverge_index", -1);
			JToken rows = b == null ? null : r.Data.Tables[0]["renewal"][b.Index.ToString()];
			JObject renewal = rows == null ? null : (JObject)rows.FirstOrDefault(x => (int)x["diverge_index"] == diverge);
			if (renewal == null)
				return Result(1);
			if (a.LevelOf(b) < a.MaxLevelOf(b) || b.ReinforcedLevel < 5)
				return Result(2);
			List<int> need = r.Data.Tables[0]["renewal_ingredient"][b.Index.ToString()].Select(x => (int)x["ingredient_character_index"]).OrderBy(i => i).ToList();
			if (ings == null || ings.Contains(b) || !ings.Select(m => m.Index).OrderBy(i => i).SequenceEqual(need))
				return Result(3);
			if (ings.Any(m => a.OnDeck(m.Id)))
				return Result(4);
			if (a.IsTraining(b.Id) || ings.Any(m => a.IsTraining(m.Id)))
				return Result(5);
			int gold = (int)renewal["need_gold"];
			if (a.Gold < gold)
				return Result(6);

			a.Gold -= gold;
			a.RemoveMonsters(ings);
			Evolve(a, b, (int)renewal["evolved_character_index"]);
			if (diverge == 1)
				b.SkillLevel = 1;
			return new JObject { { "result_code", 0 }, { "gold", a.Gold } };
		}

		// CHARACTER_REINFORCE: base_character_id, ingredient_id -> gold (the cost), is_succeed, reinforce_level,
		// reinforce_bonus_rate. Gold by the base's rating and reinforce level; chance by the ratings' difference (100 when
		// the ingredient's is higher), +20 for a reinforce material, + the bonus that failures have built up.
		// 1 short of gold; 2 the ingredient is the base; 3 training; 4 no such monster or on a deck; 5 already at reinforce 5;
		// 6 a level-up or evolution material can't be reinforced.
		[Proc(103)]
		static JObject CharacterReinforce(ProcRequest r)
		{
			Account a = r.Account;
			Monster b = a.FindMonster(r.Str("base_character_id"));
			Monster ing = a.FindMonster(r.Str("ingredient_id"));
			if (b == null || ing == null || a.OnDeck(ing.Id))
				return Result(4);
			if (b == ing)
				return Result(2);
			if (a.IsTraining(b.Id) || a.IsTraining(ing.Id))
				return Result(3);
			if (b.ReinforcedLevel >= 5)
				return Result(5);
			int race = (int)a.CharacterOf(b)["race"];
			if (race == 1 || race == 2)
				return Result(6);
			int rating = Rating(a, b);
			int gold = GoldForReinforce[Math.Max(0, Math.Min(rating - 1, 5)), b.ReinforcedLevel];
			if (a.Gold < gold)
				return Result(1);

			int chance = rating >= Rating(a, ing) ? ReinforceChance[Math.Min(rating - Rating(a, ing), 5)] + b.ReinforceBonusRate : 100;
			if ((int)a.CharacterOf(ing)["character_type"] == 5)
				chance += 20;
			bool success = r.State.MonsterRandom.Next(100) < chance;
			if (success)
			{
				b.ReinforcedLevel++;
				b.ReinforceBonusRate = 0;
			}
			else
				b.ReinforceBonusRate += ReinforceBonusPerFail;
			a.Gold -= gold;
			a.RemoveMonsters(new[] { ing });
			return WithQuests(new JObject
			{
				{ "result_code", 0 }, { "gold", gold }, { "is_succeed", success ? 1 : 0 },
				{ "reinforce_level", b.ReinforcedLevel }, { "reinforce_bonus_rate", b.ReinforceBonusRate },
			}, a, 0);
		}

		// The evolution group of a character, or of the one that evolves into it (PlayerMonsterInfo.CanTranscendenceWith).
		static int EvolveGroup(GameData data, int index)
		{
			int group = (int)data.Character(index)["evolution_group_id"];
			if (group > 0)
				return group;
			JToken from = data.Tables[0]["evolution"].FirstOrDefault(e => (int)e["evolved_character_index"] == index);
			return from == null ? -1 : (int)data.Character((int)from["base_character_index"])["evolution_group_id"];
		}

		// CHARACTER_TRANSCENDENCE: base_character_id, ingredient_id -> current_gold, transcendence_value, success_grade.
		// The ingredient is a transcendence material, the same monster or of its evolution group; the value's two digits at
		// (ingredient rating - 1) x 3 + grade go up by one; the grade is 0, 1 or 2 (70/25/5 in 100). Gold by the
		// ingredient's rating. 2 at the max transcendence; 3 another kind of monster; 4 short of gold; 5 a material base.
		[Proc(110)]
		static JObject CharacterTranscendence(ProcRequest r)
		{
			Account a = r.Account;
			Monster b = a.FindMonster(r.Str("base_character_id"));
			Monster ing = a.FindMonster(r.Str("ingredient_id"));
			if (b == null || ing == null || b == ing || a.OnDeck(ing.Id) || a.IsTraining(ing.Id))
				return Result(3);
			int baseType = (int)a.CharacterOf(b)["character_type"];
			int race = (int)a.CharacterOf(b)["race"];
			if (baseType >= 4 || race == 1 || race == 2)
				return Result(5);
			bool same = (int)a.CharacterOf(ing)["character_type"] == 6 || ing.Index == b.Index;
			int g1 = EvolveGroup(r.Data, b.Index), g2 = EvolveGroup(r.Data, ing.Index);
			if (!same && !(g1 > 0 && g2 > 0 && g1 == g2))
				return Result(3);
			int level = 0;
			for (int i = 0; i < 18; i++)
				level += int.Parse(b.Transcendence.Substring(i * 2, 2));
			if (level >= 99)
				return Result(2);
			int row = Math.Max(0, Math.Min(Rating(a, ing) - 1, 5));
			if (a.Gold < GoldForTranscendence[row])
				return Result(4);

			int draw = r.State.MonsterRandom.Next(100);
			int grade = draw < 70 ? 0 : draw < 95 ? 1 : 2;
			int slot = row * 3 + grade;
			int value = Math.Min(99, int.Parse(b.Transcendence.Substring(slot * 2, 2)) + 1);
			b.Transcendence = b.Transcendence.Substring(0, slot * 2) + value.ToString("00") + b.Transcendence.Substring(slot * 2 + 2);
			a.Gold -= GoldForTranscendence[row];
			a.RemoveMonsters(new[] { ing });
			return new JObject { { "result_code", 0 }, { "current_gold", a.Gold }, { "transcendence_value", b.Transcendence }, { "success_grade", grade } };
		}

		// CHARACTER_SKILL_LEVEL_UP: character_id -> need_gold, result_level. Gold: the skill's skill_levelup_cost x the
		// current level (MonsterDetailLogic.ConfirmSkillLevelUp). 1 short of gold; 2 at the skill's max level; 3 no active
		// skill; 4 training; 5 no such monster.
		[Proc(107)]
		static JObject CharacterSkillLevelUp(ProcRequest r)
		{
			Account a = r.Account;
			Monster m = a.FindMonster(r.Str("character_id"));
			if (m == null)
				return Result(5);
			int skillId = (int)a.CharacterOf(m)["active_skill_1"];
			JToken skill = r.Data.Tables[0]["skill"].FirstOrDefault(s => (int)s["skill_id"] == skillId);
			if (skillId <= 0 || skill == null)
				return Result(3);
			if (m.SkillLevel >= (int)skill["max_level"])
				return Result(2);
			if (a.IsTraining(m.Id))
				return Result(4);
			int gold = (int)skill["skill_levelup_cost"] * m.SkillLevel;
			if (a.Gold < gold)
				return Result(1);

			a.Gold -= gold;
			m.SkillLevel++;
			return WithQuests(new JObject { { "result_code", 0 }, { "need_gold", gold }, { "result_level", m.SkillLevel } }, a, 0);
		}

		// CHARACTER_SELL: sell_00_id .. sell_09_id -> gain_gold: reward_gold x level each (SellMonsterBottomUI).
		// 1 one is on a deck; 3 one is training; 4 none chosen (or not this account's).
		[Proc(106)]
		static JObject CharacterSell(ProcRequest r)
		{
			Account a = r.Account;
			List<string> ids = Enumerable.Range(0, 10).Select(i => r.Str("sell_0" + i + "_id")).Where(id => id != null).ToList();
			List<Monster> sold = a.FindMonsters(ids);
			if (ids.Count == 0 || sold == null)
				return Result(4);
			if (sold.Any(m => a.OnDeck(m.Id)))
				return Result(1);
			if (sold.Any(m => a.IsTraining(m.Id)))
				return Result(3);

			int gold = sold.Sum(m => (int)a.CharacterOf(m)["reward_gold"] * a.LevelOf(m));
			a.Gold += gold;
			a.RemoveMonsters(sold);
			return new JObject { { "result_code", 0 }, { "gain_gold", gold } };
		}

		// CHARACTER_SET_DECK: current_deck_index, datas {deck_index[] (100 the PvP deck), deck_id[[5]], formation_id[[5]],
		// attack_order[], leader_position[], leader_char_id[]} as MonsterNetwork.SetDeck writes it (an empty leader id
		// leaves a gap: read as null). 1 a monster put on a deck is training; 2 the datas can't be read.
		[Proc(104)]
		static JObject CharacterSetDeck(ProcRequest r)
		{
			Account a = r.Account;
			JObject datas;
			try
			{
				datas = JObject.Parse(Regex.Replace(r.Str("datas") ?? "", @"(?<=[\[,])\s*(?=[,\]])", "null"));
			}
			catch (Newtonsoft.Json.JsonException)
			{
				return Result(2);
			}
			JArray indexes = (JArray)datas["deck_index"];
			for (int i = 0; i < indexes.Count; i++)
			{
				if (datas["deck_id"][i].Any(id => a.IsTraining((string)id)))
					return Result(1);
			}
			for (int i = 0; i < indexes.Count; i++)
			{
				int index = (int)indexes[i];
				Deck deck = index == 100 ? a.PvpDeck : index >= 0 && index < a.Decks.Count ? a.Decks[index] : null;
				if (deck == null)
					continue;
				deck.Positions = datas["deck_id"][i].Select(id => (string)id ?? "0").ToArray();
				deck.Formations = datas["formation_id"][i].Select(id => (string)id ?? "0").ToArray();
				deck.AttackOrder = (string)datas["attack_order"][i];
				deck.LeaderPosition = (int?)datas["leader_position"][i] ?? 0;
			}
			a.CurrentDeckIndex = r.Int("current_deck_index", a.CurrentDeckIndex);
			return WithQuests(Result(0), a, 0);
		}

		// FORMATION_LEVEL_UP: formation_id -> next_level, used_gold: the level x the formation's formation_levelup_cost
		// (FormationInfo.GoldForLevelUp). 1 at max level; 2 short of gold; 3 no such formation.
		[Proc(150)]
		static JObject FormationLevelUp(ProcRequest r)
		{
			Account a = r.Account;
			Formation f = a.Formations.FirstOrDefault(x => x.Id == r.Str("formation_id"));
			if (f == null)
				return Result(3);
			JToken data = r.Data.Tables[3]["formation"].First(x => (int)x["formation_index"] == f.Index);
			if (f.Level >= (int)data["max_level"])
				return Result(1);
			int gold = f.Level * (int)data["formation_levelup_cost"];
			if (a.Gold < gold)
				return Result(2);

			a.Gold -= gold;
			f.Level++;
			return WithQuests(new JObject { { "result_code", 0 }, { "next_level", f.Level }, { "used_gold", gold } }, a, 0);
		}

		// FORMATION_SELL: ingredients "[id,...]" -> gain_gold: each one's sell_reward_gold. 2 one is on a deck;
		// 3 none, or not this account's.
		[Proc(151)]
		static JObject FormationSell(ProcRequest r)
		{
			Account a = r.Account;
			List<string> ids = r.Ids("ingredients");
			List<Formation> sold = ids.Select(id => a.Formations.FirstOrDefault(f => f.Id == id)).ToList();
			if (sold.Count == 0 || sold.Contains(null))
				return Result(3);
			if (sold.Any(f => a.Decks.Any(d => d.Formations.Contains(f.Id)) || a.PvpDeck.Formations.Contains(f.Id)))
				return Result(2);

			int gold = sold.Sum(f => (int)r.Data.Tables[3]["formation"].First(x => (int)x["formation_index"] == f.Index)["sell_reward_gold"]);
			a.Gold += gold;
			foreach (Formation f in sold)
				a.Formations.Remove(f);
			return new JObject { { "result_code", 0 }, { "gain_gold", gold } };
		}

		// CHARACTER_TRAINING_ROOM. type 0 (start): character_id, training_time (1, 3 or 10 hours) -> 0; 1 the monster is on
		// a deck; 2 at max level; 3 a monster is training already; 4 no such monster; 5 another time.
		// type 1 (end) -> isTrainingSuccess, total_exp: 0 ended early (no exp); 1 fetched within 2 hours of the end (the
		// hours x 200 exp); 2 fetched later (half). 3 nothing is training.
		[Proc(108)]
		static JObject CharacterTrainingRoom(ProcRequest r)
		{
			Account a = r.Account;
			if (r.Int("type") == 0)
			{
				Monster m = a.FindMonster(r.Str("character_id"));
				int hours = r.Int("training_time");
				if (m == null)
					return Result(4);
				if (a.OnDeck(m.Id))
					return Result(1);
				if (a.LevelOf(m) >= a.MaxLevelOf(m))
					return Result(2);
				if (a.TrainingId != null)
					return Result(3);
				if (hours != 1 && hours != 3 && hours != 10)
					return Result(5);
				a.TrainingId = m.Id;
				a.TrainingStart = DateTime.Now;
				a.TrainingHours = hours;
				return WithQuests(Result(0), a, 0);
			}

			Monster t = a.TrainingId == null ? null : a.FindMonster(a.TrainingId);
			a.TrainingId = null;
			if (t == null)
				return Result(3);
			TimeSpan passed = DateTime.Now - a.TrainingStart;
			int success = passed < TimeSpan.FromHours(a.TrainingHours) ? 0 : passed <= TimeSpan.FromHours(a.TrainingHours + 2) ? 1 : 2;
			int gain = success == 0 ? 0 : a.TrainingHours * TrainingExpPerHour / success;
			t.Experience = Math.Min(t.Experience + gain, a.ExperienceForLevel(t.Index, a.MaxLevelOf(t)));
			return WithQuests(new JObject { { "result_code", 0 }, { "isTrainingSuccess", success }, { "total_exp", t.Experience } }, a, 0);
		}

		// CHARACTER_PIECE_COMPLETE: character_index -> get_character_id [the new monster's id] (JsonKey.GetCharacterId).
		// It takes the character's character_piece_count pieces. 1 too few pieces; 2 the monster box is full or the
		// character has no puzzle.
		[Proc(102)]
		static JObject CharacterPieceComplete(ProcRequest r)
		{
			Account a = r.Account;
			int index = r.Int("character_index");
			JObject character = r.Data.Character(index);
			int need = character == null ? 0 : (int)character["character_piece_count"];
			if (need <= 0 || a.Monsters.Count >= a.MaxCharacterBox)
				return Result(2);
			int have;
			a.CharacterPieces.TryGetValue(index, out have);
			if (have < need)
				return Result(1);

			a.CharacterPieces[index] = have - need;
			Monster m = a.AddMonster(index, 1);
			JObject c = Result(0);
			c["get_character_id"] = new JArray(m.Id);
			c["completed_quests"] = new JArray();
			c["opened_quests"] = new JArray();
			return c;
		}
	}
}
