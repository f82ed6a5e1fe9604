// The game-server stand-in: monster management's state on an account (the training room) and the rules the monster
// procs share (deck membership, the character table's fields, the client's own exp and cost tables).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class ServerState
	{
		// Reinforce and transcendence chances and grades are drawn with this, seeded so that a run repeats.
		public Random MonsterRandom = new Random(11);
	}

	public partial class Account
	{
		// The training room (CHARACTER_TRAINING_ROOM 108): the monster, when it started and for how many hours.
		public string TrainingId;
		public DateTime TrainingStart;
		public int TrainingHours;

		public bool OnDeck(string monsterId)
		{
			return Decks.Any(d => d.Positions.Contains(monsterId)) || PvpDeck.Positions.Contains(monsterId);
		}

		public bool IsTraining(string monsterId)
		{
			return TrainingId != null && TrainingId == monsterId;
		}

		public JObject CharacterOf(Monster m)
		{
			return _state.Data.Character(m.Index);
		}

		public int LevelOf(Monster m)
		{
			return LevelForExperience(m.Index, m.Experience);
		}

		public int MaxLevelOf(Monster m)
		{
			return (int)CharacterOf(m)["max_level"];
		}

		// The monsters named by ids, or null when one of them is not this account's.
		public List<Monster> FindMonsters(IEnumerable<string> ids)
		{
			List<Monster> found = ids.Select(FindMonster).ToList();
			return found.Contains(null) ? null : found;
		}

		public void RemoveMonsters(IEnumerable<Monster> monsters)
		{
			foreach (Monster m in monsters.ToList())
				Monsters.Remove(m);
		}
	}

	public partial class ProcRequest
	{
		// "[3,4,5]" (as MonsterMenuLogic and MonsterNetwork write ingredients) as ids.
		public List<string> Ids(string key)
		{
			string text = Str(key);
			if (string.IsNullOrEmpty(text))
				return new List<string>();
			return Regex.Matches(text, @"[^\[\],\s""]+").Cast<Match>().Select(m => m.Value).ToList();
		}
	}
}
