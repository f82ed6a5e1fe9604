// The game-server stand-in: the procs of PvP (search, enter, result, history, my rank), of quests (main quest and
// daily quest rewards), of the helper list before a stage (wanderers) and of the daily dungeons' try reset; and what
// STAGE_ENTER and LOGIN add for them (helpers, daily quest progress, daily dungeon tries, act schedules).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static partial class Procs
	{
		const string PvpActId = "1050100";
		const string PvpStageId = "2050101";
		const int DailyQuestPvp = 10;   // DailyQuestType.QD_PVP: PvpMenuLogic reads quest_daily from PVP_ENTER_CLI

		// PvpMenuLogic.SearchPvpTarget: no fields. 9 the team level is under 10; 0 with myrank and three enemies,
		// the next three of the ranking (without the player) at each search, so that a refresh shows others.
		[Proc(130)]
		static JObject PvpSearch(ProcRequest r)
		{
			Account a = r.Account;
			if (a.TeamLevel < Account.MinimumTeamLevelForPvp)
				return Result(9);
			a.SettlePvpFight();
			var others = r.State.PvpRanking().Where(x => x != a).ToList();
			JArray enemies = new JArray();
			for (int i = 0; i < Math.Min(3, others.Count); i++)
				enemies.Add(others[(a.PvpSearchCount * 3 + i) % others.Count].PvpJson());
			a.PvpSearchCount++;
			return new JObject { { "result_code", 0 }, { "myrank", a.PvpRank }, { "enemies", enemies } };
		}

		// PvpMenuLogic.EnterPvpBattleClientVersion: enemy_id. 3 team level under 10; 2 no such enemy (or oneself);
		// 1 no battle point; 4 the enemy is in another player's fight (pvp_time_info.pvp_start_time); 0 takes one battle
		// point, counts the PvP daily quest (quest_daily) and answers what BattleInfo reads for act 1050100 (enemies: the enemy's PvP deck).
		[Proc(135)]
		static JObject PvpEnterClient(ProcRequest r)
		{
			Account a = r.Account;
			Account enemy = r.State.Find(r.Str("enemy_id"));
			if (a.TeamLevel < Account.MinimumTeamLevelForPvp)
				return Result(3);
			if (enemy == null || enemy == a)
				return Result(2);
			if (a.BattlePoint < 1)
				return Result(1);
			foreach (Account x in r.State.ById.Values)
				x.SettlePvpFight();
			Account attacker = r.State.ById.Values.FirstOrDefault(x => x != a && x.PvpEnemy == enemy && DateTime.Now - x.PvpFightStart < Account.PvpFightTime);
			if (attacker != null)
				return new JObject { { "result_code", 4 }, { "pvp_time_info", new JObject { { "pvp_start_time", Account.Format(attacker.PvpFightStart) } } } };

			a.BattlePoint--;
			a.StartPvpFight(enemy);
			a.AddDailyQuestProgress(DailyQuestPvp);
			JObject stage = r.Data.Stage(PvpStageId);
			return new JObject
			{
				{ "result_code", 0 }, { "next_battle_point", a.BattlePoint }, { "quest_daily", a.DailyQuestJson(DailyQuestPvp) },
				{ "act_id", PvpActId }, { "stage_id", PvpStageId }, { "background", stage != null ? stage["background"] : 1 },
				{ "enemies", enemy.PvpJson() },
			};
		}

		// BattleNetwork.GetPvpHistory: the latest 20 fights, newest first; pvp_json_data is the enemy as EnemyPlayerInfo
		// reads it, in a string.
		[Proc(138)]
		static JObject PvpRecentResultList(ProcRequest r)
		{
			r.Account.SettlePvpFight();
			return new JObject
			{
				{ "result_code", 0 },
				{ "pvp_history", new JArray(r.Account.PvpHistory.Take(20).Select(h => new JObject
				{
					{ "pvp_date", Account.Format(h.Date) }, { "is_victory", h.IsVictory ? 1 : 0 }, { "rank_modify", h.RankModify },
					{ "vip_grade", (int)h.Enemy["vip_grade"] }, { "is_show_vip_cover", (int)h.Enemy["is_show_vip_cover"] },
					{ "pvp_json_data", h.Enemy.ToString(Newtonsoft.Json.Formatting.None) },
				})) },
			};
		}

		// RankMenuLogic.DownloadPlayerRankInfo: rank_target. rank, rank_point, fight_win, continually_win.
		[Proc(134)]
		static JObject PvpMyRankInfo(ProcRequest r)
		{
			Account a = r.Account;
			r.State.EnsurePvpOpponents();
			a.SettlePvpFight();
			return new JObject
			{
				{ "result_code", 0 }, { "rank", a.PvpRank }, { "rank_point", a.RankPoint },
				{ "fight_win", a.PvpWins }, { "continually_win", a.ContinuallyWin },
			};
		}

		// QuestMenuLogic.GetMainQuestReward: quest_id. 1 no such quest; 2 not finished; 3 reward already taken;
		// 0 gives the quest's rewards (rewards[]), the quest is Clear (4); completed_quests is empty; opened_quests holds
		// the quest after it in the quest table when that one is not open yet (3000110's claim opens 3000114).
		[Proc(601)]
		static JObject QuestReward(ProcRequest r)
		{
			Account a = r.Account;
			int id = r.Int("quest_id");
			JObject quest = (JObject)r.Data.Tables[1]["quest"].FirstOrDefault(q => (int)q["quest_id"] == id);
			int status;
			if (quest == null || !a.QuestStatus.TryGetValue(id, out status))
				return Result(1);
			if (status == 4)
				return Result(3);
			if (status != 3)
				return Result(2);
			a.QuestStatus[id] = 4;
			JArray rewards = new JArray();
			foreach (JObject reward in quest["rewards"])
				rewards.Add(Reward(a, reward));
			JArray opened = new JArray();
			JToken next = r.Data.Tables[1]["quest"].SkipWhile(q => (int)q["quest_id"] != id).Skip(1).FirstOrDefault();
			if (next != null && !a.QuestStatus.ContainsKey((int)next["quest_id"]))
			{
				a.QuestStatus[(int)next["quest_id"]] = 1;
				opened.Add(next["quest_id"]);
			}
			return new JObject { { "result_code", 0 }, { "rewards", rewards }, { "completed_quests", new JArray() }, { "opened_quests", opened } };
		}

		// QuestNetwork.GetDailyQuestReward: quest_index. 1 not finished or already taken today; 0 gives the rewards
		// of the player's team level (rewards[]).
		[Proc(600)]
		static JObject QuestDailyReward(ProcRequest r)
		{
			Account a = r.Account;
			int index = r.Int("quest_index");
			int progress;
			a.DailyQuestProgress.TryGetValue(index, out progress);
			int condition = a.DailyQuestCondition(index);
			if (condition < 0 || progress < condition || !a.DailyQuestClaims.Add(Account.Today + "/" + index))
				return Result(1);
			JToken quest = r.Data.Tables[1]["quest_daily"].First(q => (int)q["quest_index"] == index);
			int level = a.TeamLevel;
			JToken band = quest["rewards"].FirstOrDefault(b => (int)b["team_level_from"] <= level && level <= (int)b["team_level_to"]);
			JArray rewards = new JArray();
			foreach (JObject reward in band != null ? band["rewards"] : new JArray())
				rewards.Add(Reward(a, reward));
			return new JObject { { "result_code", 0 }, { "rewards", rewards } };
		}

		// Gives a reward row and answers it as RewardInfo.GetReward reads it (team experience: the new totals).
		static JObject Reward(Account a, JObject reward)
		{
			a.Give((int)reward["reward_type"], (int)reward["reward_value_1"], (int)reward["reward_value_2"]);
			JObject answer = (JObject)reward.DeepClone();
			if ((int)reward["reward_type"] == 1)
			{
				answer["experience"] = a.TeamExperience;
				answer["team_level_percent"] = a.TeamLevelPercent.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			return answer;
		}

		// BattleMenuLogic.DownloadPlayerRankInfo: no fields. Up to five other accounts as strangers who may help
		// (new_friends), with the time each last helped the player (wanderer_info).
		[Proc(205)]
		static JObject FollowGetWanderer(ProcRequest r)
		{
			Account a = r.Account;
			r.State.EnsurePvpOpponents();
			var others = r.State.ById.Values.Where(x => x != a && x.Monsters.Count > 0).Take(5).ToList();
			JArray strangers = new JArray();
			JArray times = new JArray();
			foreach (Account x in others)
			{
				Monster leader = x.FindMonster(x.Decks.Count > 0 && x.FindMonster(x.Decks[0].Positions[x.Decks[0].LeaderPosition]) != null
					? x.Decks[0].Positions[x.Decks[0].LeaderPosition] : x.PvpDeck.Positions[x.PvpDeck.LeaderPosition]) ?? x.Monsters[0];
				strangers.Add(new JObject
				{
					{ "id", x.Id }, { "nickname", x.Nickname }, { "current_team_level", x.TeamLevel }, { "base_time", Account.Format(DateTime.Now) },
					{ "vip_grade", x.VipGrade }, { "is_show_vip_cover", x.ShowVipCover ? 1 : 0 },
					{ "leader_character", new JObject { { "character_index", leader.Index }, { "character_experience", leader.Experience },
						{ "active_skill_level_1", leader.SkillLevel }, { "reinforced_level", leader.ReinforcedLevel } } },
				});
				DateTime helped;
				times.Add(new JObject { { "user_id", x.Id }, { "fight_time", Account.Format(a.HelperFightTimes.TryGetValue(x.Id, out helped) ? helped : new DateTime(2000, 1, 1)) } });
			}
			return new JObject { { "result_code", 0 }, { "new_friends", strangers }, { "wanderer_info", times } };
		}

		// BattleMenuLogic.ResetTryCount: act_id. 1 the act has no try limit; 2 tries are left; 3 no resets left today;
		// 4 too few soul stones (stage_try_cnt_reset_cost times the resets so far + 1); 0 with next_soul_stone.
		[Proc(54)]
		static JObject StageTryCountReset(ProcRequest r)
		{
			Account a = r.Account;
			int actId = r.Int("act_id");
			JToken restrict = r.Data.Tables[4]["act_restrict_info"].FirstOrDefault(x => (int)x["act_id"] == actId);
			if (restrict == null || (int)restrict["try_cnt_max"] == 0)
				return Result(1);
			if (a.ActTryCount(actId) < MaxTries(a, restrict))
				return Result(2);
			int resets = a.ActResetCount(actId);
			if (resets >= ByVipGrade(a, restrict["reset_cnt_max"]))
				return Result(3);
			int cost = (int)r.Data.Server["stage_try_cnt_reset_cost"] * (resets + 1);
			if (a.SoulStone < cost)
				return Result(4);
			a.SoulStone -= cost;
			a.ActTries[actId] = 0;
			a.ActResets[actId] = resets + 1;
			return new JObject { { "result_code", 0 }, { "next_soul_stone", a.SoulStone } };
		}

		static int MaxTries(Account a, JToken restrict)
		{
			return (int)restrict["try_cnt_max"] + ByVipGrade(a, restrict["vip_bonus_try_cnt"]);
		}

		// StageRestrictInfo.GetMaxResetCount / GetMaxTryCount: the value of the first grade key from the player's VIP
		// grade up to 14 (none).
		static int ByVipGrade(Account a, JToken table)
		{
			for (int grade = a.VipGrade; grade < 15; grade++)
			{
				if (table[grade.ToString()] != null)
					return (int)table[grade.ToString()];
			}
			return 0;
		}

		// STAGE_ENTER, before anything is taken: 8 the helping account (friend_id) does not exist; 10 a limited act
		// has no tries left today.
		static JObject StageEnterRefusal(ProcRequest r, JObject stage)
		{
			Account a = r.Account;
			if (r.Has("friend_id") && r.State.Find(r.Str("friend_id")) == null)
				return Result(8);
			int actId = int.Parse((string)stage["act_id"]);
			JToken restrict = r.Data.Tables[4]["act_restrict_info"].FirstOrDefault(x => (int)x["act_id"] == actId);
			if (restrict != null && (int)restrict["try_cnt_max"] > 0 && a.ActTryCount(actId) >= MaxTries(a, restrict))
				return Result(10);
			return null;
		}

		// STAGE_ENTER, once entered: a try of a limited act; the helper (get_soul_point 5 for a helping account,
		// used_gold for a soldier); quest_daily (progress is counted at STAGE_CLEAR).
		static void StageEnterExtras(ProcRequest r, JObject stage, JObject answer)
		{
			Account a = r.Account;
			int actId = int.Parse((string)stage["act_id"]);
			if (r.Data.Tables[4]["act_restrict_info"].Any(x => (int)x["act_id"] == actId))
				a.ActTries[actId] = a.ActTryCount(actId) + 1;
			answer["get_soul_point"] = 0;
			answer["used_gold"] = 0;
			if (r.Has("friend_id"))
			{
				a.HelperFightTimes[r.Str("friend_id")] = DateTime.Now;
				a.SoulPoint += 5;
				answer["get_soul_point"] = 5;
			}
			else if (r.Has("soldier_index"))
			{
				int level = r.Int("soldier_level", 1);
				JObject character = r.Data.Character(r.Int("soldier_index"));
				int gold = level * (character != null ? (int)character["rating"] : 1) * 20 + level * level * 2;
				gold = gold * (100 + (character != null ? (int?)character["soldier_add_gold_rate"] ?? 0 : 0)) / 100;
				gold -= gold % 10;
				a.Gold -= gold;
				answer["used_gold"] = gold;
			}
			answer["quest_daily"] = a.DailyQuestJson(-1);
		}

		// LOGIN's act_schedule: server.json "act_schedules" rows, open every day from yesterday on for 30 days.
		static JArray ActSchedules(ProcRequest r)
		{
			DateTime now = DateTime.Now;
			return new JArray(((JArray)r.Data.Server["act_schedules"] ?? new JArray()).Select(s => new JObject
			{
				{ "schedule_id", s["schedule_id"] }, { "act_id", s["act_id"] }, { "vip_grade", s["vip_grade"] }, { "correction_min", 0 },
				{ "schedule_from", Account.Format(now.Date.AddDays(-1)) }, { "schedule_to", Account.Format(now.Date.AddDays(30)) },
				{ "time_from", "00:00:00" }, { "time_to", "23:59:59" }, { "schedule_value", 127 },
			}));
		}

		// LOGIN's stage_restrict_info: each limited act's tries and resets.
		static JArray StageRestrictInfo(ProcRequest r)
		{
			Account a = r.Account;
			return new JArray(r.Data.Tables[4]["act_restrict_info"].Select(x => new JObject
			{
				{ "act_id", x["act_id"] }, { "try_cnt", a.ActTryCount((int)x["act_id"]) }, { "try_cnt_reset_cnt", a.ActResetCount((int)x["act_id"]) },
				{ "check_datetime", Account.Format(DateTime.Now) },
			}));
		}
	}
}
