// The game-server stand-in: the state of PvP (rank points, wins, fights under way, history; the opponents of
// server.json "pvp_opponents" are accounts like the player's), of quests (main quest rewards, daily quest progress
// and claims) and of the daily dungeons' tries and resets.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public class PvpHistoryEntry
	{
		public DateTime Date;
		public bool IsVictory;
		public int RankModify;
		public JObject Enemy;
	}

	public partial class ServerState
	{
		bool _opponentsMade;

		// The opponents of server.json are made once, as accounts with their own PvP deck and rank points.
		public void EnsurePvpOpponents()
		{
			if (_opponentsMade)
				return;
			_opponentsMade = true;
			foreach (JObject o in (JArray)Data.Server["pvp_opponents"] ?? new JArray())
			{
				Account account = CreateAccount((string)o["nickname"], null);
				account.TeamExperience = (int)o["team_experience"];
				account.RankPoint = (int)o["rank_point"];
				account.PvpWins = (int)o["fight_win"];
				account.Monsters.Clear();
				account.PvpDeck = new Deck { LeaderPosition = (int?)o["leader_position"] ?? 0 };
				int position = 0;
				foreach (JObject m in o["deck"])
					account.PvpDeck.Positions[position++] = account.AddMonster((int)m["character_index"], (int)m["level"]).Id;
				account.Decks[0].Positions = (string[])account.PvpDeck.Positions.Clone();
			}
		}

		// Accounts with a PvP deck, by rank (Account.PvpRank: more rank points first), then by id.
		public List<Account> PvpRanking()
		{
			EnsurePvpOpponents();
			return ById.Values.Where(a => a.PvpDeck.Positions.Any(id => a.FindMonster(id) != null))
				.OrderBy(a => a.PvpRank).ThenBy(a => int.Parse(a.Id)).ToList();
		}
	}

	public partial class Account
	{
		public const int MinimumTeamLevelForPvp = 10;
		public static readonly TimeSpan PvpFightTime = TimeSpan.FromMinutes(6);

		public int ContinuallyWin;
		public int PvpSearchCount;
		public Account PvpEnemy;
		public DateTime PvpFightStart;
		int _pvpRankBefore, _pvpWinsBefore, _pvpLossesBefore;
		public readonly List<PvpHistoryEntry> PvpHistory = new List<PvpHistoryEntry>();
		public readonly HashSet<string> DailyQuestClaims = new HashSet<string>();
		public readonly Dictionary<int, int> ActTries = new Dictionary<int, int>();
		public readonly Dictionary<int, int> ActResets = new Dictionary<int, int>();
		public readonly Dictionary<string, DateTime> HelperFightTimes = new Dictionary<string, DateTime>();

		public int ActTryCount(int actId)
		{
			int count;
			return ActTries.TryGetValue(actId, out count) ? count : 0;
		}

		public int ActResetCount(int actId)
		{
			int count;
			return ActResets.TryGetValue(actId, out count) ? count : 0;
		}

		public static string Today
		{
			get { return DateTime.Now.AddHours(-4).ToString("yyyy-MM-dd"); }
		}

		public void StartPvpFight(Account enemy)
		{
			SettlePvpFight();
			PvpEnemy = enemy;
			PvpFightStart = DateTime.Now;
			_pvpRankBefore = PvpRank;
			_pvpWinsBefore = PvpWins;
			_pvpLossesBefore = PvpLosses;
		}

		// PVP_RESULT_CLI (Procs.Battle) counts a win or a loss: the fight entered last then goes into both players'
		// history, with the change of rank; a fight dropped (137) or still under way leaves none.
		public void SettlePvpFight()
		{
			if (PvpEnemy == null || (PvpWins == _pvpWinsBefore && PvpLosses == _pvpLossesBefore))
				return;
			bool victory = PvpWins > _pvpWinsBefore;
			ContinuallyWin = victory ? ContinuallyWin + 1 : 0;
			DateTime now = DateTime.Now;
			PvpHistory.Insert(0, new PvpHistoryEntry { Date = now, IsVictory = victory, RankModify = _pvpRankBefore - PvpRank, Enemy = PvpEnemy.PvpJson() });
			PvpEnemy.PvpHistory.Insert(0, new PvpHistoryEntry { Date = now, IsVictory = !victory, RankModify = PvpRank - _pvpRankBefore, Enemy = PvpJson() });
			PvpEnemy = null;
		}

		// EnemyPlayerInfo / BattleInfo "enemies": the PvP deck with each member's monster, equipment and formation.
		public JObject PvpJson()
		{
			JArray members = new JArray();
			for (int i = 0; i < 5; i++)
			{
				Monster m = FindMonster(PvpDeck.Positions[i]);
				if (m == null)
					continue;
				Formation f = Formations.FirstOrDefault(x => x.Id == PvpDeck.Formations[i]);
				members.Add(new JObject
				{
					{ "character_index", m.Index }, { "character_position", i }, { "experience", m.Experience },
					{ "active_skill_level_1", m.SkillLevel }, { "reinforced_level", m.ReinforcedLevel }, { "transcendence_value", m.Transcendence },
					{ "equipment", new JArray(Equipments.Where(e => e.CharacterId == m.Id).Select(e => new JObject { { "equip_index", e.Index }, { "rating", e.Rating } })) },
					{ "formation", f == null ? (JToken)"null" : new JObject { { "formation_index", f.Index }, { "formation_level", f.Level } } },
				});
			}
			return new JObject
			{
				{ "user_id", int.Parse(Id) }, { "team_level", TeamLevel }, { "nickname", Nickname },
				{ "pvp_rank", PvpRank }, { "pvp_victory_cnt", PvpWins },
				{ "vip_grade", VipGrade }, { "is_show_vip_cover", ShowVipCover ? 1 : 0 },
				{ "leader_position", PvpDeck.LeaderPosition }, { "attack_order", PvpDeck.AttackOrder }, { "members", members },
			};
		}

		// A daily quest finished and its reward not taken today (LOGIN's have_reward).
		public bool DailyQuestRewardDue(int index)
		{
			int progress;
			DailyQuestProgress.TryGetValue(index, out progress);
			int condition = DailyQuestCondition(index);
			return condition >= 0 && progress >= condition && !DailyQuestClaims.Contains(Today + "/" + index);
		}

		public int DailyQuestCondition(int index)
		{
			JToken quest = _state.Data.Tables[1]["quest_daily"].FirstOrDefault(q => (int)q["quest_index"] == index);
			return quest == null ? -1 : (int)quest["quest_complete_condition"];
		}
	}
}
