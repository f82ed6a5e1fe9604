// The game-server stand-in: the procs of the game's start (intro, account, login, player data, refresh, stage entry).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static partial class Procs
	{
		// DataController.SendFirstRunApp: type, uuid, adid. The callback reads nothing.
		[Proc(1000, needsAccount: false)]
		static JObject FirstAppStart(ProcRequest r)
		{
			return Result(0);
		}

		// IntroLogic.DownloadGameData: device_id. 0 with user_id for a known device, 1 for a new one.
		[Proc(2, needsAccount: false)]
		static JObject DeviceIdCheck(ProcRequest r)
		{
			Account account;
			string device = r.Str("device_id") ?? string.Empty;
			if (!r.State.ByDevice.TryGetValue(device, out account))
				return Result(1);
			return new JObject { { "result_code", 0 }, { "user_id", account.Id } };
		}

		// IntroLogic.Join: channel, nickname, registration_id, GMT, adid, uuid, deviceid.
		// 0 with the new id; 1 the nickname is taken; 2 the nickname is not allowed (empty, over 12 letters, not letters/digits).
		[Proc(10, needsAccount: false)]
		static JObject AccountJoin(ProcRequest r)
		{
			string nickname = (r.Str("nickname") ?? string.Empty).Trim();
			if (nickname.Length == 0 || nickname.Length > 12 || !Regex.IsMatch(nickname, @"^[\p{L}\p{N}_]+$"))
				return Result(2);
			if (r.State.ByNickname.ContainsKey(nickname))
				return Result(1);
			Account account = r.State.CreateAccount(nickname, r.Str("deviceid"));
			return new JObject { { "result_code", 0 }, { "id", account.Id } };
		}

		// DataController.Login: channel, cucudas. Every key Login, InitPlayerInfo and VipInfo read.
		[Proc(1)]
		static JObject Login(ProcRequest r)
		{
			Account a = r.Account;
			DateTime now = DateTime.Now;
			JObject server = r.Data.Server;
			JObject c = Result(0);

			c["server_gmt"] = (int)TimeZoneInfo.Local.GetUtcOffset(now).TotalHours;
			c["check_daily"] = new JArray(
				new JObject { { "check_index", 1 }, { "check_complete_condition", r.Data.Shop["free_soul_point_gacha"]["per_day"] }, { "check_progress", a.FreeGachaCount }, { "check_datetime", Account.Format(a.FreeGachaAt) } },
				new JObject { { "check_index", 2 }, { "check_complete_condition", 5 }, { "check_progress", a.FreeMineCount }, { "check_datetime", Account.Format(a.LastFreeMine) } });
			c["quest_daily"] = new JArray(r.Data.Tables[1]["quest_daily"].Select(q =>
			{
				int index = (int)q["quest_index"];
				int progress;
				a.DailyQuestProgress.TryGetValue(index, out progress);
				return new JObject { { "quest_index", index }, { "quest_progress", progress }, { "have_reward", a.DailyQuestRewardDue(index) ? 1 : 0 }, { "quest_datetime", "" } };
			}));
			c["attend_info"] = Attend(a, server, now);
			c["act_schedule"] = ActSchedules(r);
			c["gacha_schedules"] = new JArray(new JObject
			{
				{ "schedule_id", 1 }, { "schedule_from", "2020-01-01 00:00:00" }, { "schedule_to", "2099-12-31 23:59:59" },
				{ "time_from", "00:00:00" }, { "time_to", "23:59:59" }, { "schedule_value", 127 }, { "banner_index", 1 },
			});
			c["stage_try_cnt_reset_cost"] = server["stage_try_cnt_reset_cost"];
			c["character_box"] = a.MonstersJson();
			c["decks"] = new JArray(a.Decks.Select((d, i) => d.ToJson(i)));
			c["pvp_decks"] = new JArray(a.PvpDeck.ToJson(0));
			c["short_notice_schedules"] = new JArray(server["short_notice_schedules"].Select(n => new JObject
			{
				{ "schedule_from", Account.Format(now.Date.AddDays(-1)) }, { "schedule_to", Account.Format(now.Date.AddDays(30)) }, { "is_open", 1 },
				{ "notice_contents", n["notice_contents"] }, { "notice_contents_eng", n["notice_contents_eng"] },
			}));
			c["stage_restrict_info"] = StageRestrictInfo(r);
			c["value_schedules"] = new JArray();
			c["banner_schedules"] = new JArray(server["banner_schedules"].Select(b => new JObject
			{
				{ "banner_type", b["banner_type"] }, { "link_type", b["link_type"] }, { "url_link", b["url_link"] },
				{ "url_img", r.Root + (string)b["url_img"] },
				{ "schedule_from", Account.Format(now.Date.AddDays(-1)) }, { "schedule_to", Account.Format(now.Date.AddDays(30)) },
			}));
			c["stage_history"] = new JArray(a.Stages.Values.Select(s => s.ToJson()));
			c["opened_quests"] = new JArray { new JArray() };
			c["quest_history"] = new JArray(a.QuestStatus.Select(q => new JObject { { "quest_id", q.Key }, { "status", q.Value } }));
			c["formation_box"] = new JArray(a.Formations.Select(f => f.ToJson()));
			c["character_piece_box"] = new JArray(a.CharacterPieces.Select(p => new JObject { { "character_index", p.Key }, { "have_count", p.Value } }));
			c["equipment_piece_box"] = new JArray(a.EquipmentPieces.Select(p => new JObject { { "equip_index", p.Key }, { "have_count", p.Value } }));
			c["training_character"] = a.TrainingId == null ? (JToken)"null" : new JObject { { "character_id", a.TrainingId }, { "start_time", Account.Format(a.TrainingStart) }, { "training_time", a.TrainingHours } };
			c["monthly_product"] = new JObject { { "residual_day", 0 } };
			c["guild_info"] = r.State.GuildOf(a.Id) != null ? (JToken)MyGuildJson(r, r.State.GuildOf(a.Id), a) : JValue.CreateNull();
			c["character_book_history"] = new JArray(a.BookHistory.Select(b => new JObject { { "character_index", b.Key }, { "get_count", b.Value } }));
			c["social_account"] = new JObject { { "google_account", a.GoogleAccount }, { "facebook_account", a.FacebookAccount } };
			c["account"] = a.AccountJson();
			a.DeliveredMailIds.Clear();
			return c;
		}

		// The daily attendance: the first login of a day (from 04:00) counts and gives that day's reward.
		static JObject Attend(Account a, JObject server, DateTime now)
		{
			JArray schedule = (JArray)server["attend_schedule"];
			JToken reward = "null";
			if (a.LastAttend.AddHours(-4).Date < now.AddHours(-4).Date)
			{
				a.LastAttend = now;
				a.AttendCount = a.AttendCount % schedule.Count + 1;
				JObject today = (JObject)schedule.First(s => (int)s["attend_count"] == a.AttendCount);
				a.Give((int)today["reward_type"], (int)today["reward_value_1"], (int)today["reward_value_2"]);
				reward = today.DeepClone();
			}
			return new JObject { { "attend_schedule", schedule.DeepClone() }, { "attend_month_count", a.AttendCount }, { "attend_reward", reward } };
		}

		// DataController.DownloadMonsterBox.
		[Proc(109)]
		static JObject CharacterGetBox(ProcRequest r)
		{
			return new JObject { { "result_code", 0 }, { "character_box", r.Account.MonstersJson() } };
		}

		// MAIL_GET: recent_mail 0 gives every mail (the client has just made a new PlayerInfo), 1 only those it
		// has not had yet (PlayerInfo.AddMail throws on an id it already holds).
		[Proc(500)]
		static JObject MailGet(ProcRequest r)
		{
			if (r.Int("recent_mail") == 0)
				r.Account.DeliveredMailIds.Clear();
			return new JObject { { "result_code", 0 }, { "gohmail", NewMails(r.Account) } };
		}

		static JArray NewMails(Account a)
		{
			JArray mails = new JArray();
			foreach (Mail mail in a.Mails.Where(m => !a.DeliveredMailIds.Contains(m.Id)))
			{
				a.DeliveredMailIds.Add(mail.Id);
				mails.Add(mail.ToJson());
			}
			return mails;
		}

		// ShopNetwork.GetShopItemList.
		[Proc(80)]
		static JObject ShopPaidList(ProcRequest r)
		{
			return new JObject { { "result_code", 0 }, { "product_info", r.Data.Server["product_info"].DeepClone() } };
		}

		// DataController.GetEquipBox: equip_id, equip_index, rating, character_id ("0" when not equipped).
		[Proc(160)]
		static JObject EquipmentGetBox(ProcRequest r)
		{
			return new JObject { { "result_code", 0 }, { "equipment", r.Account.EquipmentJson() } };
		}

		// LoadingManager.GetDataRefresh: refresh_value is the sum of the due RefreshDataType bits
		// (1 PvP reward, 2 and 4 connect rewards); each due one, once a day, leaves a mail; the answer carries the new mails.
		[Proc(850)]
		static JObject Refresh(ProcRequest r)
		{
			Account a = r.Account;
			int bits = r.Int("refresh_value");
			string today = DateTime.Now.AddHours(-4).ToString("yyyy-MM-dd");
			foreach (int bit in new[] { 1, 2, 4 })
			{
				if ((bits & bit) == 0 || !a.RefreshesDone.Add(today + "/" + bit))
					continue;
				if (bit == 1)
					a.AddMail("PvP reward", "Your reward for today's PvP rank.", 2, new JArray(new JObject { { "reward_type", 21 }, { "reward_value_1", 100 }, { "reward_value_2", 0 } }));
				else
					a.AddMail("Connect reward", "Stamina for playing today.", 2, new JArray(new JObject { { "reward_type", 16 }, { "reward_value_1", 30 }, { "reward_value_2", 0 } }));
			}
			return new JObject { { "result_code", 0 }, { "gohmail", NewMails(a) } };
		}

		// STAGE_ENTER (TutorialController.EnterTutorialBattle, BattleMenuLogic.EnterCommonBattle): act_id, stage_id,
		// current_deck_index. 0 with next_stamina, fixed_base_time and what BattleInfo reads (act_id, stage_id, background,
		// stages_monsters, rounds[][] of monster_set_code and reward); 2 too little stamina; 4 the stage is closed.
		[Proc(50)]
		static JObject StageEnter(ProcRequest r)
		{
			Account a = r.Account;
			string stageId = r.Str("stage_id");
			JObject stage = stageId != null ? r.Data.Stage(stageId) : null;
			if (stage == null || (string)stage["act_id"] != r.Str("act_id"))
				return Result(4);
			// A normal act's stage is open once the player's stage_history holds it; the tutorial act's are always open.
			string actType = ((string)stage["act_id"]).Substring(1, 2);
			if (actType == "00" && (string)stage["act_id"] != "1000000" && !a.Stages.ContainsKey(stageId))
				return Result(4);
			int stamina = (int)stage["stamina"];
			bool goAndStop = actType == "04";   // costs battle points (StageThumbObject shows its stamina as "B.POINT")
			if ((goAndStop ? a.BattlePoint : a.Stamina) < stamina)
				return Result(2);
			JObject refused = StageEnterRefusal(r, stage);
			if (refused != null)
				return refused;

			if (goAndStop)
				a.BattlePoint -= stamina;
			else
				a.Stamina = a.Stamina - stamina;
			a.Stage(stageId).TryCount++;
			a.CurrentDeckIndex = r.Int("current_deck_index", a.CurrentDeckIndex);
			a.BattleStageId = stageId;

			JArray rounds = new JArray();
			JArray monsterIds = new JArray();
			JArray stageRounds = (JArray)r.Data.Server["stage_rounds"][stageId] ?? new JArray();
			foreach (JArray round in stageRounds)
			{
				JArray sets = new JArray();
				foreach (JToken code in round)
				{
					JToken reward = "null";
					if ((string)stage["act_id"] != "1000000")
						reward = new JObject { { "reward_type", 0 }, { "reward_value_1", 50 * (int)code }, { "reward_value_2", 0 } };
					sets.Add(new JObject { { "monster_set_code", code }, { "reward", reward } });
					foreach (JToken member in r.Data.Tables[2]["monster_set_member"].SelectMany(m => m).Where(m => (int)m["monster_set_code"] == (int)code))
					{
						if (!monsterIds.Any(id => (int)id == (int)member["monster_id"]))
							monsterIds.Add(member["monster_id"]);
					}
				}
				rounds.Add(sets);
			}

			JObject c = Result(0);
			c["next_stamina"] = a.Stamina;
			c["next_bp"] = a.BattlePoint;
			c["fixed_base_time"] = Account.Format(a.StaminaBaseTime);
			c["act_id"] = stage["act_id"];
			c["stage_id"] = stageId;
			c["background"] = stage["background"];
			c["stages_monsters"] = new JArray(monsterIds.Select(id => r.Data.Server["stages_monsters"][id.ToString()].DeepClone()));
			c["rounds"] = rounds;
			StageEnterExtras(r, stage, c);
			return c;
		}
	}
}
