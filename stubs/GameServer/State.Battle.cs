// The game-server stand-in: the battle's state on an account (the round the battle has reached, the PvP fight under way).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class Account
	{
		// The last round (0-based) that proc 51 type 1/2 reported for the battle under way (BattleStageId).
		public int BattleRound;
		public int PvpWins;
		public int PvpLosses;

		public void EndBattle()
		{
			BattleStageId = null;
			BattleRound = 0;
		}

		// The PvP rank: 1 + the accounts with more rank points.
		public int PvpRank
		{
			get { return 1 + _state.ById.Values.Count(a => a.RankPoint > RankPoint); }
		}

		public void AddDailyQuestProgress(int questIndex)
		{
			int progress;
			DailyQuestProgress.TryGetValue(questIndex, out progress);
			DailyQuestProgress[questIndex] = progress + 1;
		}

		// quest_daily as BattleLogic/DailyQuestInfo.UpdateDailyQuestInfo read it: is_success when the progress just reached the goal.
		public JArray DailyQuestJson(int justDone)
		{
			return new JArray(_state.Data.Tables[1]["quest_daily"].Select(q =>
			{
				int index = (int)q["quest_index"];
				int progress;
				DailyQuestProgress.TryGetValue(index, out progress);
				bool success = index == justDone && progress == (int)q["quest_complete_condition"];
				return new JObject { { "quest_index", index }, { "quest_progress", progress }, { "is_success", success ? 1 : 0 } };
			}));
		}
	}
}
