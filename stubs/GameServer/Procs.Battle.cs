// The game-server stand-in: the procs of the battle scene (BattleLogic): stage clear / round progress / Go & Stop,
// giving up, continuing, and the end of a PvP fight.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static partial class Procs
	{
		// STAGE_CLEAR: progress_turn, alive_all, stage_round (0-based), type (RoundStatus: 0 Clear, 1 Pass, 2 Go, 3 Stop).
		// Types 1 and 2 (sent raw by MoveNextBattle and Go) only note the round reached. Types 0 and 3 end the battle and
		// give the rewards of the rounds cleared (0..stage_round): each enemy's reward_experience to the team and to each
		// deck monster, its reward_gold, and each round's reward (as STAGE_ENTER listed it). 2: no battle under way.
		[Proc(51)]
		static JObject StageClear(ProcRequest r)
		{
			Account a = r.Account;
			JObject stage = a.BattleStageId != null ? r.Data.Stage(a.BattleStageId) : null;
			if (stage == null)
				return Result(2);
			JArray stageRounds = (JArray)r.Data.Server["stage_rounds"][a.BattleStageId] ?? new JArray();
			int round = Math.Max(0, Math.Min(r.Int("stage_round"), stageRounds.Count - 1));
			int type = r.Int("type");
			if (type == 1 || type == 2)
			{
				a.BattleRound = round;
				return Result(0);
			}

			string stageId = a.BattleStageId;
			string actId = (string)stage["act_id"];
			int exp = 0, gold = 0;
			JArray rounds = new JArray();
			for (int i = 0; i <= round && i < stageRounds.Count; i++)
			{
				foreach (JToken code in stageRounds[i])
				{
					foreach (JToken member in r.Data.Tables[2]["monster_set_member"].SelectMany(m => m).Where(m => (int)m["monster_set_code"] == (int)code))
					{
						JObject character = r.Data.Character((int)r.Data.Server["stages_monsters"][member["monster_id"].ToString()]["character_index"]);
						exp += (int)character["reward_experience"];
						gold += (int)character["reward_gold"];
					}
					JObject reward = RoundReward(actId, (int)code);
					a.Give((int)reward["reward_type"], (int)reward["reward_value_1"], (int)reward["reward_value_2"]);
					rounds.Add(new JObject { { "monster_set_code", code }, { "reward", reward } });
				}
			}

			// Grade bits: 1 cleared, 2 nobody fell (alive_all), 4 within the stage's get_grade_turn_count turns.
			int grade = 1 | (r.Int("alive_all") == 1 ? 2 : 0) | (r.Int("progress_turn") <= (int)stage["get_grade_turn_count"] ? 4 : 0);
			StageRecord record = a.Stage(stageId);
			bool firstClear = record.ClearCount == 0;
			HashSet<string> before = new HashSet<string>(a.Stages.Keys);
			record.ClearCount++;
			record.Grade = Math.Max(record.Grade, grade);
			a.OpenNextStage(stageId);
			JArray openStage = new JArray(a.Stages.Values.Where(s => !before.Contains(s.StageId)).Select(s => new JObject { { "act_id", s.ActId }, { "stage_id", s.StageId } }));
			List<JObject> actStages = r.Data.Stages().Where(s => (string)s["act_id"] == actId).ToList();
			bool actClear = firstClear && actStages.All(s => a.Stages.ContainsKey((string)s["stage_id"]) && a.Stages[(string)s["stage_id"]].ClearCount > 0);

			a.Gold += gold;
			a.SoulStone += (firstClear ? 1 : 0) + (actClear ? 5 : 0);
			a.TeamExperience += exp;
			JArray characterExp = new JArray();
			foreach (string id in a.Decks[a.CurrentDeckIndex].Positions)
			{
				Monster monster = a.FindMonster(id);
				if (monster == null)
					continue;
				int maxLevel = (int)r.Data.Character(monster.Index)["max_level"];
				monster.Experience = Math.Min(monster.Experience + exp, a.ExperienceForLevel(monster.Index, maxLevel));
				characterExp.Add(new JObject { { "character_id", monster.Id }, { "character_total_exp", monster.Experience }, { "character_get_exp_multiply", 1 } });
			}

			JArray completed = new JArray();
			foreach (JObject quest in r.Data.Tables[1]["quest"])
			{
				int id = (int)quest["quest_id"], status;
				if ((int)quest["category"] == 100 && (int)quest["quest_value_0"] == int.Parse(stageId)
					&& a.QuestStatus.TryGetValue(id, out status) && (status == 1 || status == 2))
				{
					a.QuestStatus[id] = 3;
					completed.Add(id);
				}
			}
			int dailyQuest = DailyQuestIndex(actId);
			a.AddDailyQuestProgress(dailyQuest);
			a.EndBattle();

			JObject c = Result(0);
			c["stage_grade"] = grade;
			c["act_clear"] = actClear ? 1 : 0;
			c["open_stage"] = openStage;
			c["completed_quests"] = completed;
			c["opened_quests"] = new JArray();
			c["quest_daily"] = a.DailyQuestJson(dailyQuest);
			c["stage_rewards"] = new JObject
			{
				{ "act_id", actId },
				{ "stage_id", stageId },
				{ "get_gold", gold },
				{ "get_vip_gold_bonus", 0 },
				{ "team_experience", a.TeamExperience },
				{ "team_level_percent", a.TeamLevelPercent.ToString(System.Globalization.CultureInfo.InvariantCulture) },
				{ "team_level", a.TeamLevel },
				{ "rounds", rounds },
				{ "get_characters", new JArray() },
				{ "is_stage_first_clear", firstClear ? 1 : 0 },
				{ "is_hidden_first_clear", 0 },
				{ "character_get_exp", characterExp },
			};
			return c;
		}

		// The reward of a round's monster set, as STAGE_ENTER lists it (gold, 50 a set code; none in the tutorial act).
		static JObject RoundReward(string actId, int code)
		{
			return new JObject { { "reward_type", 0 }, { "reward_value_1", actId == "1000000" ? 0 : 50 * code }, { "reward_value_2", 0 } };
		}

		// DailyQuestType by the act's ActType: 1 main story, 11 advent, 13 technical, 12 go & stop, 9 the daily dungeons.
		static int DailyQuestIndex(string actId)
		{
			int actType = int.Parse(actId.Substring(1, 2));
			switch (actType)
			{
				case 0: return 1;
				case 1: return 11;
				case 2: return 13;
				case 4: return 12;
				default: return actType >= 7 ? 9 : 1;
			}
		}

		// STAGE_LOSE (BattleLogic.CommonAbandon: giving up, and the tutorial battle's end): stage_round. Ends the battle.
		[Proc(52)]
		static JObject StageLose(ProcRequest r)
		{
			r.Account.EndBattle();
			return Result(0);
		}

		// STAGE_CONTINUE (BattleLogic.Continue): stage_round. 0: 10 soul stones spent; 1: too few soul stones;
		// 2: no battle under way.
		[Proc(53)]
		static JObject StageContinue(ProcRequest r)
		{
			const int cost = 10;
			Account a = r.Account;
			if (a.BattleStageId == null)
				return Result(2);
			if (a.SoulStone < cost)
				return Result(1);
			a.SoulStone -= cost;
			return new JObject { { "result_code", 0 }, { "soul_stone", a.SoulStone } };
		}

		// PVP_RESULT_CLI (BattleLogic.HandlePvpResult): enemy_id, is_victory. A win over a better-ranked enemy swaps the
		// two rank points, so the two ranks (as PvpVictoryPopUpUI.SwitchRankInfo shows them); otherwise the ranks stay;
		// pvp_point +50 for a win, +25 for a loss (CommonValue.PvpVictory/LoseBattlePointReward); myrank, is_victory.
		[Proc(136)]
		static JObject PvpResultCli(ProcRequest r)
		{
			Account a = r.Account;
			Account enemy = r.State.Find(r.Str("enemy_id"));
			bool victory = r.Int("is_victory") == 1;
			if (victory)
			{
				if (enemy != null && enemy.PvpRank < a.PvpRank)
				{
					int points = a.RankPoint;
					a.RankPoint = enemy.RankPoint;
					enemy.RankPoint = points;
				}
				a.PvpPoint += 50;
				a.PvpWins++;
			}
			else
			{
				a.PvpPoint += 25;
				a.PvpLosses++;
			}
			a.EndBattle();
			return new JObject { { "result_code", 0 }, { "is_victory", victory ? 1 : 0 }, { "myrank", a.PvpRank }, { "rank_point", a.RankPoint }, { "pvp_point", a.PvpPoint } };
		}

		// PVP_ENTER_CLI_TEST (DevelopController.EnterPvpBattle, the developer's PvP panel): enemy_id, as PVP_ENTER_CLI answers it.
		[Proc(2000)]
		static JObject PvpEnterClientTest(ProcRequest r)
		{
			return PvpEnterClient(r);
		}

		// PVP_UNCHECK_NOW_FIGHT (BattleLogic.AbandonPvp): enemy_id. The fight is dropped; the callback reads nothing.
		[Proc(137)]
		static JObject PvpUncheckNowFight(ProcRequest r)
		{
			r.Account.EndBattle();
			return Result(0);
		}
	}
}
