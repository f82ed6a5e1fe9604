// The game-server stand-in: the social procs (guild 301-321, follow 200-207, mail 501-502), answered with the keys that
// GuildNetwork, FollowNetwork and MailNetwork read, from the request and the social state (State.Social.cs).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static partial class Procs
	{
		// The caller, seen online now; the other players exist from the first social proc on.
		static Account Social(ProcRequest r)
		{
			r.State.SeedSocial();
			r.Account.Greet();
			r.Account.LastSeen = DateTime.Now;
			return r.Account;
		}

		static JObject MyGuildJson(ProcRequest r, Guild g, Account a)
		{
			JObject json = g.ToJson(r.State);
			json["grade"] = g.Members[a.Id];
			json["state"] = 0;
			return json;
		}

		// The caller's guild when the caller's grade there is at least minGrade (1 manager, 2 master); else null.
		static Guild Managed(ProcRequest r, Account a, int minGrade)
		{
			Guild g = r.State.GuildOf(a.Id);
			return g != null && g.Members[a.Id] >= minGrade ? g : null;
		}

		// GUILD_CREATE_NEW: name, is_direct, concept, explanation. 0 with guild_id and the gold left (the players of
		// social.json "request_each_new_guild" who have no guild ask to join it); 1 the name is empty, over 12 letters or
		// not letters/digits; 2 the name is taken; 3 too little gold; 4 already in a guild.
		[Proc(307)]
		static JObject GuildCreate(ProcRequest r)
		{
			Account a = Social(r);
			string name = r.Str("name") ?? string.Empty;
			int cost = (int)r.Data.Social["guild_create_cost"];
			if (name.Length == 0 || name.Length > 12 || !Regex.IsMatch(name, @"^[\p{L}\p{N}]+$"))
				return Result(1);
			if (r.State.Guilds.Values.Any(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase)))
				return Result(2);
			if (a.Gold < cost)
				return Result(3);
			if (r.State.GuildOf(a.Id) != null)
				return Result(4);
			a.Gold -= cost;
			Guild guild = r.State.NewGuild(name, a.Id);
			guild.IsDirect = r.Int("is_direct") == 1;
			guild.Concept = r.Int("concept");
			guild.Notice = r.Str("explanation") ?? string.Empty;
			foreach (JToken nickname in r.Data.Social["request_each_new_guild"])
			{
				Account other;
				if (r.State.ByNickname.TryGetValue((string)nickname, out other) && r.State.GuildOf(other.Id) == null)
					guild.Requests.Add(other.Id);
			}
			return new JObject { { "result_code", 0 }, { "guild_id", guild.Id }, { "gold", a.Gold } };
		}

		// GUILD_FIND_BY_NAME: name. 0 with guild_info; 1 no such guild.
		[Proc(319)]
		static JObject GuildFindByName(ProcRequest r)
		{
			Social(r);
			Guild guild = r.State.Guilds.Values.FirstOrDefault(g => string.Equals(g.Name, r.Str("name"), StringComparison.OrdinalIgnoreCase));
			if (guild == null)
				return Result(1);
			return new JObject { { "result_code", 0 }, { "guild_info", guild.ToJson(r.State) } };
		}

		// GUILD_GET_RECOMMEND_LIST: the guilds with room, the caller's own left out.
		[Proc(306)]
		static JObject GuildRecommendList(ProcRequest r)
		{
			Account a = Social(r);
			return new JObject { { "result_code", 0 }, { "guild_list", new JArray(r.State.Guilds.Values
				.Where(g => g.Members.Count < g.MaxMember && !g.Members.ContainsKey(a.Id)).Select(g => g.ToJson(r.State))) } };
		}

		// GUILD_REQ_JOIN: guild_id. 0 with guild_info (grade, state ...) when the guild lets anyone in, or null when the
		// request waits for the master; 1 no such guild; 2 already in a guild; 3 the guild is full; 4 already asked.
		[Proc(308)]
		static JObject GuildRequestJoin(ProcRequest r)
		{
			Account a = Social(r);
			Guild guild;
			if (!r.State.Guilds.TryGetValue(r.Int("guild_id"), out guild))
				return Result(1);
			if (r.State.GuildOf(a.Id) != null)
				return Result(2);
			if (guild.Members.Count >= guild.MaxMember)
				return Result(3);
			if (guild.Requests.Contains(a.Id))
				return Result(4);
			if (!guild.IsDirect)
			{
				guild.Requests.Add(a.Id);
				return new JObject { { "result_code", 0 }, { "guild_info", null } };
			}
			guild.Members[a.Id] = 0;
			return new JObject { { "result_code", 0 }, { "guild_info", MyGuildJson(r, guild, a) } };
		}

		// GUILD_GET_MEMBER_LIST: guild_id. 0 with member_info[]; 1 no such guild.
		[Proc(320)]
		static JObject GuildMemberList(ProcRequest r)
		{
			Social(r);
			Guild guild;
			if (!r.State.Guilds.TryGetValue(r.Int("guild_id"), out guild))
				return Result(1);
			return new JObject { { "result_code", 0 }, { "member_info", new JArray(guild.Members
				.OrderByDescending(m => m.Value).Select(m => r.State.Find(m.Key).MemberJson(m.Value))) } };
		}

		// GUILD_GET_REQ_JOIN_LIST: guild_id. 0 with req_list[] (grade 3, GuildGrade.None: not a member); 1 not the
		// master or a manager of that guild.
		[Proc(301)]
		static JObject GuildRequestList(ProcRequest r)
		{
			Guild guild = Managed(r, Social(r), 1);
			if (guild == null || guild.Id != r.Int("guild_id"))
				return Result(1);
			return new JObject { { "result_code", 0 }, { "req_list", new JArray(guild.Requests.Select(id => r.State.Find(id).MemberJson(3))) } };
		}

		// GUILD_ACCEPT_JOIN: target_id. 0 the player joins as a normal member; 1 not a manager; 2 no such request;
		// 3 the guild is full; 4 the player has joined another guild meanwhile (the request is dropped).
		[Proc(309)]
		static JObject GuildAcceptJoin(ProcRequest r)
		{
			Guild guild = Managed(r, Social(r), 1);
			string target = r.Str("target_id");
			if (guild == null)
				return Result(1);
			if (!guild.Requests.Contains(target))
				return Result(2);
			if (guild.Members.Count >= guild.MaxMember)
				return Result(3);
			guild.Requests.Remove(target);
			if (r.State.GuildOf(target) != null)
				return Result(4);
			guild.Members[target] = 0;
			return Result(0);
		}

		// GUILD_REFUSE_JOIN: target_id. 0 the request is gone; 1 not a manager; 2 no such request.
		[Proc(310)]
		static JObject GuildRefuseJoin(ProcRequest r)
		{
			Guild guild = Managed(r, Social(r), 1);
			if (guild == null)
				return Result(1);
			return Result(guild.Requests.Remove(r.Str("target_id")) ? 0 : 2);
		}

		// GUILD_FORCED_QUIT: target_id. 0 the member is out; 1 not a manager; 2 not a member of a lower grade.
		[Proc(315)]
		static JObject GuildForcedQuit(ProcRequest r)
		{
			Account a = Social(r);
			Guild guild = Managed(r, a, 1);
			string target = r.Str("target_id");
			int grade;
			if (guild == null)
				return Result(1);
			if (!guild.Members.TryGetValue(target, out grade) || grade >= guild.Members[a.Id])
				return Result(2);
			guild.Members.Remove(target);
			return Result(0);
		}

		// GUILD_CHANGE_MASTER: target_id. 0 the target is master and the old master a manager (the grade the client
		// gives itself); 1 not the master; 2 not a member.
		[Proc(316)]
		static JObject GuildChangeMaster(ProcRequest r)
		{
			Account a = Social(r);
			Guild guild = Managed(r, a, 2);
			string target = r.Str("target_id");
			if (guild == null)
				return Result(1);
			if (target == a.Id || !guild.Members.ContainsKey(target))
				return Result(2);
			guild.Members[a.Id] = 1;
			guild.Members[target] = 2;
			guild.MasterId = target;
			return Result(0);
		}

		// GUILD_CHAGNE_GRADE: target_id, grade (0 normal or 1 manager). 0 done; 1 not the master; 2 not a member or
		// not a grade one can give.
		[Proc(321)]
		static JObject GuildChangeGrade(ProcRequest r)
		{
			Account a = Social(r);
			Guild guild = Managed(r, a, 2);
			string target = r.Str("target_id");
			int grade = r.Int("grade", -1);
			if (guild == null)
				return Result(1);
			if (target == a.Id || !guild.Members.ContainsKey(target) || grade < 0 || grade > 1)
				return Result(2);
			guild.Members[target] = grade;
			return Result(0);
		}

		// GUILD_CHANGE_OPTION: is_hide, is_direct, concept. 0 done; 1 not the master.
		[Proc(317)]
		static JObject GuildChangeOption(ProcRequest r)
		{
			Guild guild = Managed(r, Social(r), 2);
			if (guild == null)
				return Result(1);
			guild.IsDirect = r.Int("is_direct") == 1;
			guild.Concept = r.Int("concept");
			return Result(0);
		}

		// GUILD_CHANGE_NOTICE: notice. 0 done; 1 not the master or a manager.
		[Proc(318)]
		static JObject GuildChangeNotice(ProcRequest r)
		{
			Guild guild = Managed(r, Social(r), 1);
			if (guild == null)
				return Result(1);
			guild.Notice = r.Str("notice") ?? string.Empty;
			return Result(0);
		}

		// GUILD_QUIT. 0 out of the guild (a master alone closes it); 1 not in a guild; 2 a master with members must
		// hand the guild over first.
		[Proc(314)]
		static JObject GuildQuit(ProcRequest r)
		{
			Account a = Social(r);
			Guild guild = r.State.GuildOf(a.Id);
			if (guild == null)
				return Result(1);
			if (guild.Members[a.Id] == 2 && guild.Members.Count > 1)
				return Result(2);
			guild.Members.Remove(a.Id);
			if (guild.Members.Count == 0)
				r.State.Guilds.Remove(guild.Id);
			return Result(0);
		}

		// FOLLOW_GET_FOLLOW_LIST: follow_list[], the players the caller follows.
		[Proc(203)]
		static JObject FollowList(ProcRequest r)
		{
			Account a = Social(r);
			return new JObject { { "result_code", 0 }, { "follow_list", new JArray(a.Follows.Where(f => !f.Value.IsUnset)
				.Select(f => r.State.Find(f.Key).FollowJson(a, f.Value.FightTime))) } };
		}

		// FOLLOW_GET_FOLLOWER_LIST: page (the client starts at -1; below 0 is the first page). follower_list[].
		[Proc(204)]
		static JObject FollowerList(ProcRequest r)
		{
			Account a = Social(r);
			int size = (int)r.Data.Social["follower_page_size"];
			return new JObject { { "result_code", 0 }, { "follower_list", new JArray(a.Followers().Skip(Math.Max(0, r.Int("page")) * size).Take(size)
				.Select(o => o.FollowJson(a, o.Follows[a.Id].FightTime))) } };
		}

		// FOLLOW_LIST_CNT: follow_cnt, follower_cnt.
		[Proc(207)]
		static JObject FollowCount(ProcRequest r)
		{
			Account a = Social(r);
			return new JObject { { "result_code", 0 }, { "follow_cnt", a.Following().Count() }, { "follower_cnt", a.Followers().Count() } };
		}

		// FOLLOW_SEARCH_NICK: nickname. 0 with search_info, follow_check ({is_unset, unset_time} when the caller follows
		// or has followed that player, else null) and follower_check ({is_each_other} when that player follows the
		// caller, else null); 1 no such player (or the caller).
		[Proc(206)]
		static JObject FollowSearchNick(ProcRequest r)
		{
			Account a = Social(r);
			Account other;
			if (!r.State.ByNickname.TryGetValue(r.Str("nickname") ?? string.Empty, out other) || other == a)
				return Result(1);
			FollowLink link;
			JObject c = Result(0);
			c["follow_check"] = a.Follows.TryGetValue(other.Id, out link)
				? new JObject { { "is_unset", link.IsUnset ? 1 : 0 }, { "unset_time", link.IsUnset ? Account.Format(link.UnsetTime) : "" } } : null;
			c["follower_check"] = other.IsFollowing(a.Id) ? new JObject { { "is_each_other", a.IsFollowing(other.Id) ? 1 : 0 } } : null;
			c["search_info"] = other.MemberJson(0);
			return c;
		}

		// FOLLOW_SET_FOLLOW: friend_id, is_stage (1: the helper of the battle just fought). 0 followed; 1 already
		// followed; 2 the caller's follow box is full; 3 that player's follower box is full; 4 no such player (or the
		// caller); 5 unfollowed less than refollow_days ago.
		[Proc(200)]
		static JObject FollowSet(ProcRequest r)
		{
			Account a = Social(r);
			Account other = r.State.Find(r.Str("friend_id"));
			FollowLink link;
			if (other == null || other == a)
				return Result(4);
			if (a.IsFollowing(other.Id))
				return Result(1);
			if (a.Following().Count() >= a.MaxFollowBox)
				return Result(2);
			if (other.Followers().Count() >= (int)r.Data.Social["max_follower"])
				return Result(3);
			if (a.Follows.TryGetValue(other.Id, out link) && (DateTime.Now.Date - link.UnsetTime.Date).TotalDays <= (int)r.Data.Social["refollow_days"])
				return Result(5);
			a.Follows[other.Id] = new FollowLink();
			return Result(0);
		}

		// FOLLOW_UNSET_FOLLOW: friend_id. 0 unfollowed (remembered, for the refollow wait); 1 not followed.
		[Proc(201)]
		static JObject FollowUnset(ProcRequest r)
		{
			Account a = Social(r);
			string id = r.Str("friend_id");
			if (!a.IsFollowing(id))
				return Result(1);
			a.Follows[id].IsUnset = true;
			a.Follows[id].UnsetTime = DateTime.Now;
			return Result(0);
		}

		// FOLLOW_UNSET_FOLLOWER: friend_id. 0 that player no longer follows the caller; 1 not a follower.
		[Proc(202)]
		static JObject FollowerUnset(ProcRequest r)
		{
			Account a = Social(r);
			Account other = r.State.Find(r.Str("friend_id"));
			if (other == null || !other.IsFollowing(a.Id))
				return Result(1);
			other.Follows.Remove(a.Id);
			return Result(0);
		}

		// MAIL_REWARD: mail_id. The mail's rewards go to the player and the mail is gone: 0 with rewards[] as
		// RewardInfo.GetReward reads them (new_id for a monster or equipment, the team level for experience);
		// 1 no such mail (rewards null: the client reads the key whatever the code).
		[Proc(502)]
		static JObject MailReward(ProcRequest r)
		{
			Account a = r.Account;
			Mail mail = a.Mails.FirstOrDefault(m => m.Id == r.Str("mail_id"));
			if (mail == null)
				return new JObject { { "result_code", 1 }, { "rewards", null } };
			a.Mails.Remove(mail);
			JArray rewards = new JArray();
			foreach (JObject reward in mail.Rewards)
			{
				int type = (int)reward["reward_type"];
				JObject given = (JObject)reward.DeepClone();
				a.Give(type, (int)reward["reward_value_1"], (int)reward["reward_value_2"]);
				if (type == 4)
				{
					given["new_id"] = a.Monsters.Last().Id;
					given["reward_value_2"] = a.Monsters.Last().Experience;
					given["reinforced_level"] = 0;
				}
				else if (type == 20)
					given["new_id"] = a.Equipments.Last().Id;
				else if (type == 1)
				{
					given["experience"] = a.TeamExperience;
					given["team_level"] = a.TeamLevel;
					given["team_level_percent"] = a.TeamLevelPercent.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
				rewards.Add(given);
			}
			return new JObject { { "result_code", 0 }, { "rewards", rewards } };
		}

		// MAIL_DELETE: mail_id. 0 the mail is gone; 1 no such mail.
		[Proc(501)]
		static JObject MailDelete(ProcRequest r)
		{
			return Result(r.Account.Mails.RemoveAll(m => m.Id == r.Str("mail_id")) > 0 ? 0 : 1);
		}
	}
}
