public enum Process
{
	LOGIN = 1,
	DEVICE_ID_CHECK = 2,
	CHECK_GAME_DATA_VERSION = 6,
	ACCOUNT_JOIN = 10,
	ACCOUNT_RECOVER_STAMINA = 11,
	ACCOUNT_RECOVER_BATTLE_POINT = 12,
	ACCOUNT_ADD_TEAMCOST = 14,
	ACCOUNT_EXTEND_INVENTORY = 15,
	ACCOUNT_ON_OFF_VIP_GRADE = 16,
	STAGE_ENTER = 50,
	STAGE_CLEAR = 51,
	STAGE_LOSE = 52,
	STAGE_CONTINUE = 53,
	STAGE_TRY_CNT_RESET = 54,
	SHOP_GACHA_PREMIUM = 60,
	SHOP_GACHA_SOULPOINT = 61,
	SHOP_GACHA_PREMIUM_X = 62,
	SHOP_GACHA_SOULPOINT_X = 63,
	SHOP_GACHA_PARTICULAR = 64,
	SHOP_GOLD = 65,
	SHOP_SOUL_STONE = 66,
	SHOP_SOUL_STONE_ONLY_ONE = 67,
	SHOP_SOUL_STONE_MONTHLY = 68,
	SHOP_PACKAGE = 69,
	SHOP_GACHA_GOLD = 70,
	SHOP_GACHA_GOLD_X = 71,
	SHOP_GACHA_EVENT = 72,
	SHOP_GACHA_EVENT_X = 73,
	SHOP_PAID_LIST = 80,
	CHARACTER_EVOLUTION = 100,
	CHARACTER_LEVEL_UP = 101,
	CHARACTER_PIECE_COMPLETE = 102,
	CHARACTER_REINFORCE = 103,
	CHARACTER_SET_DECK = 104,
	CHARACTER_SELL = 106,
	CHARACTER_SKILL_LEVEL_UP = 107,
	CHARACTER_TRAINING_ROOM = 108,
	CHARACTER_GET_BOX = 109,
	CHARACTER_TRANSCENDENCE = 110,
	CHARACTER_RENEWAL = 111,
	FRIEND_REQUEST = 120,
	FRIEND_RESPONSE = 121,
	FRIEND_GET_REQUEST_LIST = 122,
	FRIEND_GET_FRIEND_LIST = 123,
	FRIEND_SEARCH = 125,
	PVP_SEARCH = 130,
	PVP_ENTER = 131,
	PVP_RESULT = 132,
	PVP_RANKING = 133,
	PVP_MY_RANK_INFO = 134,
	PVP_UNCHECK_NOW_FIGHT = 137,
	PVP_RECENT_RESULT_LIST = 138,
	GET_SOTRE_ITEM = 140,
	STORE_REFRESH = 141,
	BUY_STORE_ITEM = 142,
	PVP_ENTER_CLI = 135,
	PVP_RESULT_CLI = 136,
	PVP_ENTER_CLI_TEST = 2000,
	FORMATION_LEVEL_UP = 150,
	FORMATION_SELL = 151,
	FORMATION_DELETE = 152,
	EQUIPMENT_GET_BOX = 160,
	EQUIPMENT_SET_ON = 161,
	EQUIPMENT_PIECE_COMPLETE = 163,
	EQUIPMENT_SELL = 164,
	EQUIPMENT_PIECE_MINING = 165,
	EQUIPMENT_COMPOSE = 166,
	FOLLOW_SET_FOLLOW = 200,
	FOLLOW_UNSET_FOLLOW = 201,
	FOLLOW_UNSET_FOLLOWER = 202,
	FOLLOW_GET_FOLLOW_LIST = 203,
	FOLLOW_GET_FOLLOWER_LIST = 204,
	FOLLOW_GET_WANDERER = 205,
	FOLLOW_SEARCH_NICK = 206,
	FOLLOW_LIST_CNT = 207,
	GUILD_GET_LIST = 300,
	GUILD_GET_REQ_JOIN_LIST = 301,
	GUILD_GET_INVITE_LIST = 302,
	GUILD_GET_MY_REQ_JOIN_LIST = 303,
	GUILD_GET_MY_INVITE_LIST = 304,
	GUILD_GET_MY_GUILD_INFO = 305,
	GUILD_GET_RECOMMEND_LIST = 306,
	GUILD_CREATE_NEW = 307,
	GUILD_REQ_JOIN = 308,
	GUILD_ACCEPT_JOIN = 309,
	GUILD_REFUSE_JOIN = 310,
	GUILD_INVITE_USER = 311,
	GUILD_ACCEPT_INVITE = 312,
	GUILD_REFUSE_INVITE = 313,
	GUILD_QUIT = 314,
	GUILD_FORCED_QUIT = 315,
	GUILD_CHANGE_MASTER = 316,
	GUILD_CHANGE_OPTION = 317,
	GUILD_CHANGE_NOTICE = 318,
	GUILD_FIND_BY_NAME = 319,
	GUILD_GET_MEMBER_LIST = 320,
	GUILD_CHAGNE_GRADE = 321,
	MAIL_GET = 500,
	MAIL_DELETE = 501,
	MAIL_REWARD = 502,
	QUEST_DAILY_REWARD = 600,
	QUEST_REWARD = 601,
	SOCIAL_ACCOUNT_REGISTRATION = 800,
	SOCIAL_ACCOUNT_SELECT = 801,
	SOCIAL_ACCOUNT_UNREGISTRATION = 802,
	SOCIAL_ACCOUNT_CHECK = 803,
	SOCIAL_ACCOUNT_UNREGISTRATION_DELETE_DEVICE_INFO = 804,
	CONFIGURE_PUSH = 810,
	REFRESH = 850,
	COUPON = 900,
	TAPJOY_REWARD = 901,
	FIRST_APP_START = 1000,
}

public enum PropertyType
{
	IncreaseDamage = 0,
	IncreaseHp = 1,
	Ap = 2,
	ReduceDamage = 3,
	ReduceCooltime = 4,
	IncreaseBreath = 5,
	IncreaseRestoreHp = 6,
}

public enum PvpItemRandomType
{
	Fix = 0,
	Move = 1,
}

public enum PvpMenu
{
	PvpMain = 0,
	PvpRanking = 1,
}

public enum PvpResultType
{
	AttackVictory = 0,
	AttackDefeat = 1,
	DefenceVictory = 2,
	DefenceDefeat = 3,
}

public enum PvpType
{
	Client = 0,
	Server = 1,
}

public enum QuestViewType
{
	MainQuest = 0,
	DailyQuest = 1,
	Google = 2,
}

public enum RankMenu
{
	LeaderBoard = 0,
	EnemyCheck = 1,
}

public enum RankUpRewardType
{
	TeamCost = 0,
	Stamina = 1,
	FollowBox = 2,
}

public enum RefreshDataType
{
	REFRESH_PVP_REWARD = 1,
	REFRESH_CONNECT_REWARD_1 = 2,
	REFRESH_CONNECT_REWARD_2 = 4,
}

public enum ReinforceSelectType
{
	Reinforce = 1,
	Transcendence = 2,
}

public enum RelationSkillPointType
{
	None = 0,
	Attack = 1,
	Skill = 2,
	CriticalAttack = 3,
	AttackDodge = 4,
	Attacked = 5,
	Skilled = 6,
}

public enum RenderQueue
{
	BetweenActorAndBackground = 2100,
	BetweenForegroundAndActor = 2300,
	BetweenBattleUIAndForeground = 2500,
	InFrontOfBattleUI = 3100,
}

public enum RenderType
{
	FRONT = 0,
	BACK = 1,
}

public enum ResourceMainCategory
{
	Common = 0,
	Monster = 1,
	Act = 2,
	Data = 3,
	Background = 4,
	DialogMonster = 5,
	Thumb = 6,
	Piece = 7,
	XmlDialog = 8,
	Effect = 9,
	VoiceSound = 10,
}

public enum RewardType
{
	Gold = 0,
	Experience = 1,
	SoulStone = 2,
	SoulPoint = 3,
	Monster = 4,
	Candy = 5,
	Item = 6,
	Puzzle = 7,
	Formation = 8,
	GachaCoupon = 13,
	MonsterPuzzle = 15,
	Stamina = 16,
	Bp = 17,
	MonthlySoulStone = 18,
	EquipmentPuzzle = 19,
	Equipment = 20,
	PvpPoint = 21,
}

public enum RoundStatus
{
	Clear = 0,
	Pass = 1,
	Go = 2,
	Stop = 3,
}

public enum Scene
{
	FakeIntro = 0,
	Intro = 1,
	SignUp = 2,
	Menu = 3,
	Battle = 4,
	MenuBase = 5,
}

public enum ScheduleType
{
	Period = 1,
	DayOfWeek = 2,
	Time = 3,
	PeriodAndTime = 4,
	DayOfWeekAndTime = 5,
}

public enum ServerType
{
	Live = 0,
	QA = 1,
	Balance = 2,
	Dev = 3,
}

public delegate void SetChangeAcountPast(int level, string name, string uniqueCode, string charIndex, int type, string account);

public enum ShopMenu
{
	SoulStoneShop = 0,
	GoldShop = 1,
	CandyShop = 2,
	AddInventory = 3,
	RecoverStamina = 4,
	RecoverBp = 5,
	AddTeamCost = 6,
	RandomShop = 7,
	PackageShop = 8,
}

public enum SkillType
{
	None = 0,
	Breath = 10,
	MiniGame = 11,
	MultiHit = 12,
	ReduceDamage = 20,
	ReduceBreath = 21,
	RestoreHp = 30,
	AbsorbAttack = 31,
	RestoreHpAndAntiPoison = 32,
	MassAttack = 40,
	Enhance = 41,
	EnhanceCriticalSystem = 42,
	BubbleRoulette = 43,
	SacrificedEnhance = 44,
	EnhanceByAttackOrder = 45,
	Fury = 46,
	DelayTurn = 50,
	Polymorph = 51,
	ReduceDefence = 52,
	Poison = 53,
	DragAggro = 54,
	Charm = 55,
	Silence = 56,
	ReduceAttack = 57,
	Suicide = 58,
	ResetCooltime = 60,
	Revive = 61,
	Survive = 62,
	Cleanse = 63,
	ImmuneDebuff = 64,
	ImmuneAttack = 65,
	ReturnDamage = 66,
	Hallucinate = 67,
	CleanseAndPoison = 68,
	Nothing = 90,
}

public enum SlotRequirement
{
	All = -1,
	Body = 0,
	Weapon = 1,
	Boots = 2,
}

public enum SortType
{
	None = -1,
	Attack = 0,
	New = 1,
	Hp = 2,
	Level = 3,
	Like = 4,
	Rare = 5,
	Type = 6,
	Attribute = 7,
}

public enum SpeechBubbleType
{
	Normal = 0,
	Surprise = 1,
}

public enum StatInformation
{
	MonsterBaseStat = 1,
	Reinforce = 2,
	Transcendence = 4,
	Equipment = 8,
	Formation = 16,
	Relation = 32,
}

public enum Status
{
	Closed = -1,
	New = 0,
	Visited = 1,
	Clear = 2,
}

public enum StoreRefreshType
{
	random = 0,
	equipment = 1,
	vip_normal = 2,
	vip_honor = 3,
	pvp = 4,
}

public enum StoreType
{
	SoulShop = 0,
	PakageShop = 2,
	Pvp = 3,
	Random = 4,
	Normarl = 5,
	Honor = 6,
	EquipMent = 7,
}

public enum TapjoyEventCategoryType
{
	BATTLE = 0,
	CONTENTS = 1,
	SHOP = 2,
	QUEST = 3,
}

public enum TapjoyEventSubCategoryType
{
	TUTORIAL = 0,
	CHARACTER_REINFORCE = 1,
	CHARACTER_EVOLVE = 2,
	BUY_GOLD = 3,
	ADD_INVENTORY = 4,
	RECOVERY_STAMINA = 5,
	CHARACTERNAME_REINFORCE = 6,
	CHARACTERNAME_EVOLVE = 7,
	CHARACTER_LEVELUP = 8,
	CHARACTERNAME_LEVELUP = 9,
	CHARACTERGACHA_FREE = 10,
	CHARACTERGACHA_PREMIUM = 11,
	CHARACTERGACHA_EVENT = 12,
	CHARACTERGACHA_TRAININGTIME = 13,
	CHARACTERNAME_TRAINING = 14,
	RECOVERY_BP = 15,
	ADD_TEAMCOST = 16,
	BUY_SOULSTONE = 17,
	BATTLE_FRIEND = 18,
	BATTLE_SOLIDER = 19,
	BATTLE_WANDERER = 20,
	BATTLE_NEEDSTAMINA = 21,
	ENTER_ADVENT = 22,
	CLEAR_ADVENT = 23,
	CLEAR_TECHINICAL = 24,
	CLEAR_PVP = 25,
	CLEAR_GOSTOP = 26,
	DAILY_MISSION = 27,
	CLEAR_QUEST = 28,
	OPEN_QUEST = 29,
	TRAINING = 30,
	DAILYDUNGEON_SEED = 31,
	DAILYDUNGEON_BISCUT = 32,
	DAILYDUNGEON_TOTEM = 33,
	DAILYDUNGEON_AMULET = 34,
	DAILYDUNGEON_TRAIN = 35,
	DAILYDUNGEON_NEEDSOULSTONE = 36,
	DAILYDUNGEON_RAINBOW = 37,
}

public enum TrainingRoomSpeechBubbleType
{
	Empty = 0,
	SetTime = 1,
	Training = 2,
	Done = 3,
}

public enum TrainingStatus
{
	Training = 0,
	Done = 1,
	Fail = 2,
}

public enum UpgradeTypeWhenSkillUp
{
	Stat = 0,
	HowManyClone = 1,
}

public enum VipMenu
{
	VipMain = 0,
}

public enum YD_SDK_PageType
{
	None = 0,
	CS = 1,
	ManToManQA = 2,
	FAQ = 3,
	EVENT = 4,
	NOTICE = 5,
	Terms = 6,
}
