// The game-server stand-in: the in-memory player state (accounts by device id, user id and nickname, with their
// monsters, decks, equipment, mails and stage/quest history), and the JSON shapes the client parses them from.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class ServerState
	{
		public readonly GameData Data;
		public readonly Dictionary<string, Account> ByDevice = new Dictionary<string, Account>();
		public readonly Dictionary<string, Account> ById = new Dictionary<string, Account>();
		public readonly Dictionary<string, Account> ByNickname = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
		int _nextUserId = 10001;
		long _nextCharacterId = 1;
		uint _nextEquipId = 1;
		int _nextMailId = 1;
		int _nextFormationId = 1;

		public ServerState(GameData data)
		{
			Data = data;
		}

		public string NewCharacterId()
		{
			return (_nextCharacterId++).ToString();
		}

		public uint NewEquipId()
		{
			return _nextEquipId++;
		}

		public string NewMailId()
		{
			return (_nextMailId++).ToString();
		}

		public string NewFormationId()
		{
			return (_nextFormationId++).ToString();
		}

		public Account Find(string userId)
		{
			Account account;
			return userId != null && ById.TryGetValue(userId, out account) ? account : null;
		}

		// GAME_SERVER_SEED_DEVICE (device id), GAME_SERVER_SEED_NICKNAME (default "Tester") and
		// GAME_SERVER_SEED_PAST_TUTORIAL (default 1) make a known account before the first request;
		// GAME_SERVER_SEED_TEAM_EXP (default 0) is its team experience (3200: team level 10, PvP's minimum).
		public void SeedFromEnvironment()
		{
			string device = Environment.GetEnvironmentVariable("GAME_SERVER_SEED_DEVICE");
			if (string.IsNullOrEmpty(device))
				return;
			string nickname = Environment.GetEnvironmentVariable("GAME_SERVER_SEED_NICKNAME");
			string past = Environment.GetEnvironmentVariable("GAME_SERVER_SEED_PAST_TUTORIAL");
			int experience;
			Seed(device, string.IsNullOrEmpty(nickname) ? "Tester" : nickname, past != "0").TeamExperience =
				int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_SEED_TEAM_EXP"), out experience) ? experience : 0;
		}

		public Account Seed(string deviceId, string nickname, bool pastTutorial)
		{
			Account account = CreateAccount(nickname, deviceId);
			if (pastTutorial)
				account.PassTutorial();
			return account;
		}

		public Account CreateAccount(string nickname, string deviceId)
		{
			Account account = new Account(this, (_nextUserId++).ToString(), nickname);
			account.DeviceId = deviceId ?? string.Empty;
			account.GiveStarterKit();
			ById[account.Id] = account;
			ByNickname[nickname] = account;
			if (!string.IsNullOrEmpty(deviceId))
				ByDevice[deviceId] = account;
			return account;
		}
	}

	public partial class Monster
	{
		public string Id;
		public int Index;
		public int Experience;
		public int SkillLevel = 1;
		public int ReinforcedLevel;
		public string Transcendence = new string('0', 36);
		public int ReinforceBonusRate;

		public JObject ToJson()
		{
			return new JObject
			{
				{ "character_id", Id },
				{ "character_index", Index },
				{ "experience", Experience },
				{ "skill_level", SkillLevel },
				{ "reinforced_level", ReinforcedLevel },
				{ "transcendence_value", Transcendence },
				{ "reinforce_bonus_rate", ReinforceBonusRate },
			};
		}
	}

	public class Deck
	{
		public string[] Positions = { "0", "0", "0", "0", "0" };
		public string[] Formations = { "0", "0", "0", "0", "0" };
		public int LeaderPosition;
		public string AttackOrder = "012345";

		public JObject ToJson(int index)
		{
			JObject deck = new JObject { { "deck_index", index }, { "leader_position", LeaderPosition }, { "attack_order", AttackOrder } };
			for (int i = 0; i < 5; i++)
			{
				deck["pos_" + i] = Positions[i];
				deck["formation_" + i.ToString("00") + "_id"] = Formations[i];
			}
			return deck;
		}
	}

	public class Equipment
	{
		public uint Id;
		public int Index;
		public int Rating;
		public string CharacterId = "0";

		public JObject ToJson()
		{
			return new JObject { { "equip_id", Id }, { "equip_index", Index }, { "rating", Rating }, { "character_id", CharacterId } };
		}
	}

	public class Formation
	{
		public string Id;
		public int Index;
		public int Level = 1;

		public JObject ToJson()
		{
			return new JObject { { "formation_id", Id }, { "formation_level", Level }, { "formation_index", Index } };
		}
	}

	public class Mail
	{
		public string Id;
		public string Title;
		public string Content;
		public int Icon;
		public bool IsRead;
		public DateTime Date;
		public JArray Rewards = new JArray();

		public JObject ToJson()
		{
			return new JObject
			{
				{ "mail_id", Id },
				{ "title", Title },
				{ "title_eng", Title },
				{ "content", Content },
				{ "content_eng", Content },
				{ "is_read", IsRead ? 1 : 0 },
				{ "mail_date", Account.Format(Date) },
				{ "mail_icon", Icon },
				{ "valid_date", Account.Format(Date.AddDays(30)) },
				{ "reward_info", Rewards },
			};
		}
	}

	public class StageRecord
	{
		public string ActId;
		public string StageId;
		public int ClearCount;
		public int TryCount;
		public int Grade;

		public JObject ToJson()
		{
			return new JObject
			{
				{ "act_id", ActId },
				{ "stage_id", StageId },
				{ "clear_count", ClearCount },
				{ "try_count", TryCount },
				{ "stage_grade", Grade },
			};
		}
	}

	public partial class Account
	{
		public static readonly TimeSpan StaminaRegenTime = TimeSpan.FromMinutes(10);

		readonly ServerState _state;
		public string Id;
		public string Nickname;
		public string DeviceId;
		public int TeamExperience;
		public int Gold;
		public int SoulStone;
		public int SoulPoint;
		public int SoulPointBasket;
		int _stamina;
		public DateTime StaminaBaseTime = DateTime.Now;
		public int MaxStamina;
		public int BattlePoint;
		public int MaxBattlePoint;
		public int MaxTeamCost;
		public int MaxCharacterBox;
		public int MaxEquipmentBox;
		public int MaxFollowBox;
		public int RankPoint = 1000;
		public int PvpPoint;
		public int CurrentDeckIndex;
		public int VipExp;
		public int VipGrade;
		public bool IsPush = true;
		public bool ShowVipCover = true;
		public int CheckValue;
		public int AttendCount;
		public DateTime LastAttend = new DateTime(2000, 1, 1);

		public readonly List<Monster> Monsters = new List<Monster>();
		public readonly List<Deck> Decks = new List<Deck>();
		public Deck PvpDeck = new Deck();
		public readonly List<Equipment> Equipments = new List<Equipment>();
		public readonly Dictionary<int, int> EquipmentPieces = new Dictionary<int, int>();
		public readonly Dictionary<int, int> CharacterPieces = new Dictionary<int, int>();
		public readonly List<Formation> Formations = new List<Formation>();
		public readonly List<Mail> Mails = new List<Mail>();
		public readonly Dictionary<string, StageRecord> Stages = new Dictionary<string, StageRecord>();
		public readonly Dictionary<int, int> QuestStatus = new Dictionary<int, int>();
		public readonly Dictionary<int, int> DailyQuestProgress = new Dictionary<int, int>();
		public readonly Dictionary<int, int> BookHistory = new Dictionary<int, int>();
		public readonly HashSet<string> DeliveredMailIds = new HashSet<string>();
		public readonly HashSet<string> RefreshesDone = new HashSet<string>();
		public string BattleStageId;

		public Account(ServerState state, string id, string nickname)
		{
			_state = state;
			Id = id;
			Nickname = nickname;
		}

		public ServerState State
		{
			get { return _state; }
		}

		public static string Format(DateTime time)
		{
			return time.ToString("yyyy-MM-dd HH:mm:ss");
		}

		// Stamina recovers one point per 10 minutes up to the maximum, as TopUI counts it.
		public int Stamina
		{
			get
			{
				DateTime now = DateTime.Now;
				if (_stamina >= MaxStamina)
				{
					StaminaBaseTime = now;
					return _stamina;
				}
				int gained = (int)((now - StaminaBaseTime).Ticks / StaminaRegenTime.Ticks);
				if (gained > 0)
				{
					_stamina = Math.Min(MaxStamina, _stamina + gained);
					StaminaBaseTime = StaminaBaseTime.AddTicks(gained * StaminaRegenTime.Ticks);
				}
				return _stamina;
			}
			set
			{
				int current = Stamina;
				if (current >= MaxStamina && value < MaxStamina)
					StaminaBaseTime = DateTime.Now;
				_stamina = value;
			}
		}

		public int TeamLevel
		{
			get
			{
				JArray table = (JArray)_state.Data.Server["team_level_exp"];
				int level = 1;
				for (int i = 1; i < table.Count; i++)
				{
					if (TeamExperience >= (int)table[i])
						level = i + 1;
				}
				return level;
			}
		}

		public float TeamLevelPercent
		{
			get
			{
				JArray table = (JArray)_state.Data.Server["team_level_exp"];
				int level = TeamLevel;
				if (level >= table.Count)
					return 100f;
				int from = (int)table[level - 1];
				int to = (int)table[level];
				return (float)Math.Round((TeamExperience - from) * 100.0 / (to - from), 1);
			}
		}

		// MonsterInfo.GetExpbyLevel: the client derives a monster's level from its experience this way.
		public int ExperienceForLevel(int index, int level)
		{
			float[] factors = { 5f, 7.5f, 10f, 12.5f, 15f, 20f };
			JObject character = _state.Data.Character(index);
			int maxLevel = (int)character["max_level"];
			int table = (int)character["experience_table_type"];
			level = Math.Max(1, Math.Min(level, maxLevel));
			double steps = Math.Max(0, Math.Min(level - 1, maxLevel - 1)) * 50f / 49f;
			return (int)Math.Round(factors[table] * (int)Math.Round(Math.Pow(steps, 2.5)));
		}

		public int LevelForExperience(int index, int experience)
		{
			int maxLevel = (int)_state.Data.Character(index)["max_level"];
			int level = 1;
			for (int i = 1; i <= maxLevel; i++)
			{
				if (experience >= ExperienceForLevel(index, i))
					level = i;
			}
			return level;
		}

		public Monster AddMonster(int index, int level)
		{
			Monster monster = new Monster { Id = _state.NewCharacterId(), Index = index, Experience = ExperienceForLevel(index, level) };
			Monsters.Add(monster);
			int count;
			BookHistory.TryGetValue(index, out count);
			BookHistory[index] = count + 1;
			return monster;
		}

		public Monster FindMonster(string id)
		{
			return Monsters.FirstOrDefault(m => m.Id == id);
		}

		public Equipment AddEquipment(int index, int rating)
		{
			Equipment equipment = new Equipment { Id = _state.NewEquipId(), Index = index, Rating = rating };
			Equipments.Add(equipment);
			return equipment;
		}

		public Mail AddMail(string title, string content, int icon, JArray rewards)
		{
			Mail mail = new Mail { Id = _state.NewMailId(), Title = title, Content = content, Icon = icon, Date = DateTime.Now, Rewards = rewards ?? new JArray() };
			Mails.Add(mail);
			return mail;
		}

		public StageRecord Stage(string stageId)
		{
			StageRecord record;
			if (!Stages.TryGetValue(stageId, out record))
			{
				JObject stage = _state.Data.Stage(stageId);
				record = new StageRecord { StageId = stageId, ActId = stage != null ? (string)stage["act_id"] : string.Empty };
				Stages[stageId] = record;
			}
			return record;
		}

		// Opens (try_count 0) the stage after this one in its act, or the first stage of the next normal act.
		public void OpenNextStage(string stageId)
		{
			List<JObject> stages = _state.Data.Stages().Where(s => ((string)s["act_id"]).Substring(1, 2) == "00").ToList();
			int at = stages.FindIndex(s => (string)s["stage_id"] == stageId);
			if (at >= 0 && at + 1 < stages.Count)
				Stage((string)stages[at + 1]["stage_id"]);
		}

		public void ClearStage(string stageId)
		{
			StageRecord record = Stage(stageId);
			record.ClearCount++;
			record.TryCount = Math.Max(record.TryCount, 1);
			record.Grade = Math.Max(record.Grade, 3);
			OpenNextStage(stageId);
		}

		public void PassTutorial()
		{
			foreach (JObject stage in _state.Data.Stages().Where(s => (string)s["act_id"] == "1000000"))
				ClearStage((string)stage["stage_id"]);
		}

		public void GiveStarterKit()
		{
			JObject kit = (JObject)_state.Data.Server["starter"];
			Gold = (int)kit["gold"];
			SoulStone = (int)kit["soul_stone"];
			SoulPoint = (int)kit["soul_point"];
			MaxStamina = (int)kit["max_stamina"];
			_stamina = (int)kit["stamina"];
			BattlePoint = (int)kit["battle_point"];
			MaxBattlePoint = (int)kit["max_battle_point"];
			MaxTeamCost = (int)kit["max_team_cost"];
			MaxCharacterBox = (int)kit["max_character_box"];
			MaxEquipmentBox = (int)kit["max_equipment_box"];
			MaxFollowBox = (int)kit["max_follow_box"];
			VipGrade = (int?)kit["vip_grade"] ?? 14;   // VIP grades count down: 14 none, 1 the highest (TopUI, BattleVipUI)

			foreach (JObject m in kit["monsters"])
				AddMonster((int)m["character_index"], (int)m["level"]).ReinforcedLevel = (int?)m["reinforced_level"] ?? 0;
			for (int d = 0; d < 5; d++)
				Decks.Add(new Deck());
			JArray deck = (JArray)kit["deck"];
			for (int i = 0; i < deck.Count && i < 5; i++)
				Decks[0].Positions[i] = Monsters[(int)deck[i]].Id;
			PvpDeck.Positions = (string[])Decks[0].Positions.Clone();

			foreach (JObject e in kit["equipment"])
				AddEquipment((int)e["equip_index"], (int)e["rating"]);
			foreach (JObject p in kit["equipment_pieces"])
				EquipmentPieces[(int)p["equip_index"]] = (int)p["have_count"];
			foreach (JObject p in kit["character_pieces"])
				CharacterPieces[(int)p["character_index"]] = (int)p["have_count"];
			foreach (JObject f in kit["formations"])
				Formations.Add(new Formation { Id = _state.NewFormationId(), Index = (int)f["formation_index"], Level = (int)f["formation_level"] });
			foreach (JObject mail in kit["mails"])
				AddMail((string)mail["title"], (string)mail["content"], (int)mail["mail_icon"], (JArray)mail["reward_info"].DeepClone());

			// The first tutorial stage is open; the first main quests are under way (status New).
			Stage("2000001");
			foreach (JObject quest in _state.Data.Tables[1]["quest"])
			{
				int id = (int)quest["quest_id"];
				if (id != 3000114)
					QuestStatus[id] = 1;
			}
		}

		// PlayerInfo.InitPlayerInfo and VipInfo read these keys.
		public JObject AccountJson()
		{
			return new JObject
			{
				{ "id", Id },
				{ "nickname", Nickname },
				{ "experience", TeamExperience },
				{ "team_level_percent", TeamLevelPercent.ToString(System.Globalization.CultureInfo.InvariantCulture) },
				{ "team_level", TeamLevel },
				{ "gold", Gold },
				{ "soul_stone", SoulStone },
				{ "soul_point", SoulPoint },
				{ "current_stamina", Stamina },
				{ "battle_point", BattlePoint },
				{ "max_battle_point", MaxBattlePoint },
				{ "base_time", Format(StaminaBaseTime) },
				{ "max_stamina", MaxStamina },
				{ "max_team_cost", MaxTeamCost },
				{ "max_character_box", MaxCharacterBox },
				{ "max_equipment_box", MaxEquipmentBox },
				{ "rank_point", RankPoint },
				{ "pvp_point", PvpPoint },
				{ "is_show_vip_cover", ShowVipCover ? 1 : 0 },
				{ "current_deck_index", CurrentDeckIndex },
				{ "max_follow_box", MaxFollowBox },
				{ "soul_point_basket", SoulPointBasket },
				{ "is_push", IsPush ? 1 : 0 },
				{ "vip_exp", VipExp },
				{ "vip_percentage", "0" },
				{ "vip_grade", VipGrade },
				{ "vip_need_cnt", 100 },
				{ "vip_bonus_cnt", 0 },
				{ "check_value", CheckValue },
			};
		}

		public JArray MonstersJson()
		{
			return new JArray(Monsters.Select(m => m.ToJson()));
		}

		public JArray EquipmentJson()
		{
			return new JArray(Equipments.Select(e => e.ToJson()));
		}

		public JArray MailsJson()
		{
			return new JArray(Mails.Select(m => m.ToJson()));
		}

		// Gives a reward of RewardType (0 gold, 2 soul stone, 3 soul point, 4 monster, 16 stamina, 17 bp, 21 pvp point ...).
		public void Give(int rewardType, int value1, int value2)
		{
			switch (rewardType)
			{
				case 0: Gold += value1; break;
				case 1: TeamExperience += value1; break;
				case 2: SoulStone += value1; break;
				case 3: SoulPoint += value1; break;
				case 4: AddMonster(value1, Math.Max(1, value2)); break;
				case 15:
					int pieces;
					CharacterPieces.TryGetValue(value1, out pieces);
					CharacterPieces[value1] = pieces + Math.Max(1, value2);
					break;
				case 16: Stamina = Stamina + value1; break;
				case 17: BattlePoint += value1; break;
				case 19:
					int equipPieces;
					EquipmentPieces.TryGetValue(value1, out equipPieces);
					EquipmentPieces[value1] = equipPieces + Math.Max(1, value2);
					break;
				case 20: AddEquipment(value1, Math.Max(1, value2)); break;
				case 21: PvpPoint += value1; break;
			}
		}
	}
}
