// The game-server stand-in: the social state (guilds, follows, other players), seeded from data/social.json,
// and the JSON shapes the client's GuildInfo, GuildMemberInfo and FollowInfo parse them from.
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
		JObject _social;

		// data/social.json: other players, their guilds and follows, and the guild rules.
		public JObject Social
		{
			get { return _social ?? (_social = JObject.Parse(File.ReadAllText(Path.Combine(Directory, "social.json"), Encoding.UTF8))); }
		}
	}

	public class Guild
	{
		public int Id;
		public string Name;
		public string MasterId;
		public readonly Dictionary<string, int> Members = new Dictionary<string, int>();   // user id -> GuildGrade (0 normal, 1 manager, 2 master)
		public readonly List<string> Requests = new List<string>();                        // user ids waiting for an answer
		public bool IsDirect;
		public int Concept;
		public string Notice = string.Empty;
		public int Experience;
		public int MaxMember = 30;

		// GuildInfo.InitGuildInfo reads these.
		public JObject ToJson(ServerState state)
		{
			return new JObject
			{
				{ "guild_id", Id }, { "name", Name }, { "master_info", state.Find(MasterId).MemberJson(2) }, { "exp", Experience },
				{ "cur_member", Members.Count }, { "max_member", MaxMember }, { "notice", Notice }, { "is_direct", IsDirect ? 1 : 0 }, { "concept", Concept },
			};
		}
	}

	// One follow: since when, whether it was undone (and when), and when the followed player last helped in a battle.
	public class FollowLink
	{
		public DateTime Since = DateTime.Now;
		public bool IsUnset;
		public DateTime UnsetTime;
		public DateTime FightTime = DateTime.Now;
	}

	public partial class ServerState
	{
		public readonly Dictionary<int, Guild> Guilds = new Dictionary<int, Guild>();
		int _nextGuildId = 1;
		bool _socialSeeded;

		public Guild NewGuild(string name, string masterId)
		{
			Guild guild = new Guild { Id = _nextGuildId++, Name = name, MasterId = masterId };
			guild.Members[masterId] = 2;
			Guilds[guild.Id] = guild;
			return guild;
		}

		public Guild GuildOf(string userId)
		{
			return Guilds.Values.FirstOrDefault(g => g.Members.ContainsKey(userId));
		}

		// The other players of data/social.json become accounts (without a device) the first time a social proc runs.
		public void SeedSocial()
		{
			if (_socialSeeded)
				return;
			_socialSeeded = true;
			JObject social = Data.Social;
			foreach (JObject p in social["players"])
			{
				string nickname = (string)p["nickname"];
				if (ByNickname.ContainsKey(nickname))
					continue;
				Account a = CreateAccount(nickname, null);
				a.TeamExperience = (int)p["team_experience"];
				a.VipGrade = (int?)p["vip_grade"] ?? 0;
				a.LastSeen = DateTime.Now.AddHours(-(double)p["last_seen_hours"]);
				Monster leader = a.AddMonster((int)p["leader"]["character_index"], (int)p["leader"]["level"]);
				a.Decks[0].Positions[0] = leader.Id;
				a.Decks[0].LeaderPosition = 0;
			}
			foreach (JObject g in social["guilds"])
			{
				Guild guild = NewGuild((string)g["name"], ByNickname[(string)g["master"]].Id);
				guild.IsDirect = (int)g["is_direct"] == 1;
				guild.Concept = (int)g["concept"];
				guild.Notice = (string)g["notice"];
				guild.Experience = (int)g["exp"];
				foreach (JObject m in g["members"])
					guild.Members[ByNickname[(string)m["nickname"]].Id] = (int)m["grade"];
				foreach (JToken r in g["requests"])
					guild.Requests.Add(ByNickname[(string)r].Id);
			}
			foreach (JObject f in social["follows"])
				ByNickname[(string)f["from"]].Follows[ByNickname[(string)f["to"]].Id] = new FollowLink();
		}
	}

	public partial class Account
	{
		public DateTime LastSeen = DateTime.Now;
		public readonly Dictionary<string, FollowLink> Follows = new Dictionary<string, FollowLink>();
		bool _greeted;

		// The players of social.json "follow_each_new_player" follow a player once, on the player's first social proc.
		public void Greet()
		{
			if (_greeted)
				return;
			_greeted = true;
			foreach (JToken nickname in _state.Data.Social["follow_each_new_player"])
			{
				Account other;
				if (_state.ByNickname.TryGetValue((string)nickname, out other) && other != this)
					other.Follows[Id] = new FollowLink();
			}
		}

		public bool IsFollowing(string userId)
		{
			FollowLink link;
			return Follows.TryGetValue(userId, out link) && !link.IsUnset;
		}

		public IEnumerable<Account> Following()
		{
			return Follows.Where(f => !f.Value.IsUnset).Select(f => _state.Find(f.Key));
		}

		public IEnumerable<Account> Followers()
		{
			return _state.ById.Values.Where(o => o.IsFollowing(Id));
		}

		public Monster Leader
		{
			get
			{
				Deck deck = Decks[CurrentDeckIndex];
				return FindMonster(deck.Positions[deck.LeaderPosition]) ?? Monsters.FirstOrDefault();
			}
		}

		// GuildMemberInfo(JsonData) and FollowInfo.SearchFriend read these.
		public JObject MemberJson(int grade)
		{
			Monster leader = Leader;
			return new JObject
			{
				{ "user_id", Id }, { "nickname", Nickname }, { "current_team_level", TeamLevel }, { "base_time", Format(LastSeen) },
				{ "vip_grade", VipGrade }, { "is_show_vip_cover", ShowVipCover ? 1 : 0 }, { "grade", grade },
				{ "character_index", leader.Index }, { "character_experience", leader.Experience },
				{ "active_skill_level_1", leader.SkillLevel }, { "reinforced_level", leader.ReinforcedLevel },
			};
		}

		// FollowInfo(JsonData, Owner.Friend) reads these too: a follow seen from this player (me).
		public JObject FollowJson(Account me, DateTime fightTime)
		{
			JObject json = MemberJson(0);
			json["isread"] = 0;
			json["is_each_other"] = me.IsFollowing(Id) && IsFollowing(me.Id) ? 1 : 0;
			json["soul_fight_time"] = Format(fightTime);
			return json;
		}
	}
}
