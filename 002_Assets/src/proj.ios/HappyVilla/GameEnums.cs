/// <summary>
/// Defines the game's enumerations and integer constant sets, each tying a name to a fixed number
/// that other code passes, stores or compares. Most members carry explicit values, so renumbering
/// or reordering them changes what every stored or received number means. Some sets hold powers of
/// two meant to be OR-ed together, some share numbers with a sibling set so a cast between them
/// keeps its meaning, and a few give two names one value. Casting any int to one of these enums
/// succeeds even when no member has that value.
/// </summary>
public enum AccountSource
{
	/// <summary>
	/// The single member is pinned at 2, so 0, the default of an unset AccountSource field, has no
	/// name.
	/// </summary>
	Google = 2,
}

public enum AchiveType
{
	CollectFiveRateChar = 0,
	CollectEveryChar = 1,
	ChallangeGoSop = 2,
	ClearGoSop = 3,
	ClearStage = 4,
	Reinforce = 5,
	Evolve = 6,
}

public enum ActorType
{
	Player = 0,
	Enemy = 1,
	System = 2,
	Monster = 3,
}

/// <summary>
/// Values run without gaps from 0 to 13, with the STAGE_ entries at 7 and up; an int outside that
/// range still casts without error but matches no member.
/// </summary>
public enum ActType
{
	Normal = 0,
	Advent = 1,
	Technical = 2,
	Guerrilla = 3,
	GoAndStop = 4,
	Pvp = 5,
	Hidden = 6,
	STAGE_BISCUIT = 7,
	STAGE_BOSS = 8,
	STAGE_TOTEM_POLE = 9,
	STAGE_AMULET = 10,
	STAGE_WOODEN_DOLL = 11,
	STAGE_SOUL_STONE = 12,
	STAGE_SEED = 13,
}

public enum AttackCategory
{
	Common = 0,
	Breath = 1,
}

public enum AttackMoveType
{
	InFrontOfEnemy = 0,
	AtCenter = 1,
	InPlace = 2,
	HorrizontalWithEnemy = 3,
	Forward = 4,
}

/// <summary>
/// Red through Dark (0–4) carry the same numbers as MonsterAttribute, so casting between the two
/// keeps the colour; Poison onward (5–9) has no counterpart there.
/// </summary>
public enum AttackType
{
	Red = 0,
	Blue = 1,
	Green = 2,
	Light = 3,
	Dark = 4,
	Poison = 5,
	ReturnDamage = 6,
	Gravity = 7,
	TrueDamage = 8,
	Attribute = 9,
}

public enum AudioClipType
{
	Button = 0,
	PopupClose = 1,
	PopupOpen = 2,
	ChooseEnemy = 3,
	BottomButton = 4,
	ShopOpen = 5,
	CharacterEnchant = 6,
	CharacterEnchantSuccess = 7,
	CharacterEnchantFail = 8,
	GachaDoorKnock = 9,
	GachaDoorOpen = 10,
	GachaDoorReady = 11,
	GachaDoorShow = 12,
	GachaShowCharacter = 13,
	BattleAttackButton = 14,
	BattleSkill = 15,
	BattleSkillCutIn = 16,
	BattleWin = 17,
	BattleLose = 18,
	BattleResultCharacterLevelUp = 19,
	BattleResultTeamLevelUp = 20,
	GachaEpik = 21,
	GachaRare = 22,
	GachaLegend = 23,
	EvolveEnd = 24,
	EvolveBubble = 25,
	EvolveDDong = 26,
	EvolveDDongLight = 27,
	EvolveCombine = 28,
	DimeShow = 29,
	DimeFly = 30,
	DimeDrop = 31,
	Xml = 32,
	EquipComposeDDock = 33,
	UiSub = 34,
	ItemGetSound = 35,
}

public enum AudioType
{
	Bgm = 0,
	Effect = 1,
	GameEffect = 2,
	Voice = 3,
}

public enum BannerType
{
	GoToLink = 0,
	GoToMenu = 1,
	SetMessagePopUp = 2,
	SetCouponPopUp = 3,
	Ncucu = 4,
}

public enum BattleMenu
{
	BattleMain = 0,
	Act = 1,
	Helper = 2,
	LastCheck = 3,
}

/// <summary>
/// Each constant is the next power of two, so several can share one int: Unit2 | Unit4 = 2 + 8 =
/// 10, and 10 &amp; Unit3 gives 0, showing Unit3 is not set.
/// </summary>
public static class BinaryUnit
{
	public const int Unit1 = 1;
	public const int Unit2 = 2;
	public const int Unit3 = 4;
	public const int Unit4 = 8;
	public const int Unit5 = 16;
}

public enum ButtonType
{
	PositiveButton = 0,
	NegativeButton = 1,
	NeutralButton = 2,
	PurpleButton = 3,
}

public enum CalculationType
{
	Fixed = 0,
	DamageProp = 1,
	HpProp = 2,
}

/// <summary>
/// None is 0 and the others start at 1, whereas ChangeAccountType1 below has no 0 member, so the
/// default of that type is unnamed.
/// </summary>
public enum ChangeAccountType
{
	None = 0,
	Past = 1,
	New = 2,
	Last = 3,
}

public enum ChangeAccountType1
{
	One = 1,
	Two = 2,
}

public enum CharacterMenu
{
	Detail_Info = 0,
	Detail_Equip = 4,
}

public enum ContentsCategory
{
	Normal = 0,
	Advent = 1,
	Technical = 2,
	DailyDungeon = 3,
	GoAndStop = 4,
	Pvp = 5,
	Equipment = 6,
	Guild = 7,
	Vip = 8,
	AutoPlay = 9,
}

/// <summary>
/// These four values equal the RewardType members of the same name (Gold 0, SoulStone 2, SoulPoint
/// 3, PvpPoint 21), so a cast from one type to the other keeps the meaning for them.
/// </summary>
public enum CurrencyType
{
	Gold = 0,
	SoulStone = 2,
	SoulPoint = 3,
	PvpPoint = 21,
}

public enum DailyQuestType
{
	QD_SOUL_POINT_GACHA = 0,
	QD_MAIN_STORY = 1,
	QD_TAKE_FRIEND = 2,
	QD_REINFORCE_TRY = 3,
	QD_CHARACTER_LEVEL_UP = 4,
	QD_SKILL_LEVEL_UP = 5,
	QD_EQUIPMENT_PRACTICE = 6,
	QD_FORMATION_PRACTICE = 7,
	QD_BUY_GOLD = 8,
	QD_Day_Dungeon = 9,
	QD_PVP = 10,
	QD_ADVENT = 11,
	QD_GO_STOP = 12,
	QD_TECHNICAL = 13,
	QD_PRACTICE = 14,
}

public enum DeckSelectType
{
	SetDeck = 0,
	SetDeckForPvp = 1,
	SetLeader = 2,
	SetAttackOrder = 3,
}

public enum DialogDataType
{
	Xml = 0,
	Json = 1,
}

public enum DragAggroAdditionalEffect
{
	ReduceDamage = 0,
	ReduceDefence = 1,
	AbsorbAttack = 2,
}

public enum EffetvtIndex
{
	Snow = 0,
	Star = 1,
	SakuraPetal = 2,
	RedLeaf = 3,
	Firefly = 4,
	Bird = 5,
	Bat = 6,
	Sun = 7,
	TreeShade = 8,
	Balloon = 9,
}

public enum EnhanceCategory
{
	Attribute = 0,
	MonsterType = 1,
	MonsterRace = 2,
	Self = 3,
}

public enum EquipBoxType
{
	FormationBox = 0,
	SetEquip = 1,
	SetEquipPiece = 2,
}

public enum EquipInfoPopupType
{
	Equip = 0,
	EquipPiece = 1,
	Mining = 2,
	Compose = 3,
	EquipBuy = 4,
}

public enum EquipmentMenu
{
	StatusTab = 0,
	Reinforce = 1,
}

public enum EquipmentType
{
	Armour = 0,
	Weapon = 1,
	Shoe = 2,
}

public enum EventCategory
{
	BattleGoldIncrease = 0,
	BattleStaminaReduce = 1,
	BattleDropChanceIncrease = 2,
	LevelUpGoldReduce = 3,
	LevelUpExpChanceIncrease = 4,
	SkillUpChanceIncrease = 5,
	ReinforceChanceIncrease = 6,
}

public enum EventStatus
{
	Open = 0,
	Wait = 1,
	Done = 2,
}

public enum FindGuildPopUpType
{
	RecommendGuild = 0,
	GuildRanking = 1,
	FindGuild = 2,
}

public enum FontType
{
	NanumBarunGothic = 0,
	ErasB = 1,
}

public enum GachaMenu
{
	EventGacha = 0,
	PremiumGacha = 1,
	SoulPointGacha = 2,
	GoldGacha = 3,
}

public enum GachaType
{
	COUPON = 0,
	COUPON_2_4 = 1,
	COUPON_3 = 2,
	COUPON_3_5 = 3,
	COUPON_4 = 4,
	COUPON_4_5 = 5,
	COUPON_5 = 6,
	EVENT_TS = 7,
	COUPON_SPECIAL = 8,
	COUPON_JIN = 9,
	COUPON_3_5_2 = 10,
	COUPON_4_5_2 = 11,
	EVENT_KEY = 12,
}

public enum GameDataType
{
	Character = 0,
	Quest = 1,
	Monster = 2,
	Etc = 3,
	Stage = 4,
	Renewal = 5,
}

public enum GameHelpUiType
{
	None = 0,
	Main = 1,
}

/// <summary>
/// None is 3, above Master, so an ordering test such as grade &gt;= GuildGrade.Manager is also true
/// for None; the default value 0 is Normal, not None.
/// </summary>
public enum GuildGrade
{
	Normal = 0,
	Manager = 1,
	Master = 2,
	None = 3,
}

public enum GuildMemberManagePopUpType
{
	GuildMember = 0,
	JoinRequest = 1,
	Invite = 2,
}

public enum GuildMemberState
{
	Member = 0,
}

public enum GuildMenu
{
	GuildManagement = 0,
	GuildList = 1,
}

public enum HomeMenu
{
	HomeMain = 0,
}

/// <summary>
/// Numbering is offset from the other sets: the colours here run 1–5 where AttackType and
/// MonsterAttribute use 0–4, and the MonsterType roles sit at 7–11 instead of 0–4. A direct cast
/// shifts meaning, e.g. AttackType.Blue (1) cast to this type reads as Red (1); mapping across
/// takes +1 for colours and +7 for roles.
/// </summary>
public enum ImmuneAttackType
{
	AllAttribute = 0,
	Red = 1,
	Blue = 2,
	Green = 3,
	Light = 4,
	Dark = 5,
	AllMonsterType = 6,
	Dealer = 7,
	Healer = 8,
	Tanker = 9,
	Magician = 10,
	Materials = 11,
	Breath = 12,
	Poion = 13,
	ReturnDamage = 14,
}

public enum InstantiateType
{
	Root = 0,
	ChildOfTarget = 1,
}

/// <summary>
/// Declaration order differs from numeric order (FormationBox = 3 appears before MonsterBook = 1);
/// only the explicit values matter, and Enum.GetValues returns the members sorted by value.
/// </summary>
public enum InventoryMenu
{
	MonsterBox = 0,
	FormationBox = 3,
	MonsterBook = 1,
	SellFormation = 2,
	SetMonsterOnDeck = 4,
	SetFormationOnDeck = 5,
	SetLevelUpBase = 6,
	SetLevelUpIngredients = 7,
	SetEvolutionBase = 8,
	SetEvolutionIngredients = 9,
	SetReinforceBase = 10,
	SetReinforceIngredients = 11,
	SetTrainingRoomBase = 12,
	SellMonster = 13,
	SellEquip = 14,
	SetEquipOnDeck = 15,
	SetEquip = 16,
	SetEquipPiece = 17,
	MonsterPuzzleBox = 18,
	SetMonsterOnDeckForPvp = 19,
	SetFormationOnDeckForPvp = 20,
	SetEquipCompose = 21,
}

public enum InventorySubMenu
{
	EquipList = 3,
}

/// <summary>
/// None (2) and NotSet (3) are distinct values, and the default 0 is Kor, so a field never assigned
/// reads as Kor rather than NotSet.
/// </summary>
public enum LangaugeType
{
	Kor = 0,
	Eng = 1,
	None = 2,
	NotSet = 3,
}

public enum MailTitleType
{
}

/// <summary>
/// None is 10, not 0, so an uninitialised MainMenu field is Home; the members after None continue
/// from 11.
/// </summary>
public enum MainMenu
{
	Home = 0,
	Monster = 1,
	Gacha = 2,
	Shop = 3,
	Quest = 4,
	Battle = 5,
	Equipment = 6,
	Guild = 7,
	Pvp = 8,
	Vip = 9,
	None = 10,
	Friend = 11,
	Inventory = 12,
	Mail = 13,
	Rank = 14,
	Setting = 15,
	Ncucu = 16,
	Notice = 17,
	CSCenter = 18,
	OfficialCafe = 19,
	DailyQuest = 20,
	Event = 21,
}

public enum MonsterAttribute
{
	Red = 0,
	Blue = 1,
	Green = 2,
	Light = 3,
	Dark = 4,
}

public enum MonsterBoxState
{
	None = 0,
	Select = 1,
	Train = 2,
	Use = 3,
	Max = 4,
	Base = 5,
}

public enum MonsterBoxViewType
{
	Monster = 0,
	Puzzle = 1,
}

public enum MonsterEvolutionUIType
{
	Evolution = 0,
	Renewal = 1,
}

public enum MonsterMenu
{
	Main = 0,
	Deck = 1,
	LevelUp = 2,
	Evolution = 3,
	Reinforce = 4,
	ZeroDeck = 5,
	SetEquip = 6,
	Relation = 7,
	MonsterBox = 8,
	Book = 9,
	DeckForPvp = 10,
	MonsterPuzzleBox = 11,
}

public enum MonsterRace
{
	ForLevelUp = 1,
	ForEvolution = 2,
}

public enum MonsterRenewalType
{
	Inherit = 0,
	NewSkill = 1,
}

/// <summary>
/// Dealer through Materials use 0–4 here but 7–11 in ImmuneAttackType; All is 7, which by number
/// equals ImmuneAttackType.Dealer.
/// </summary>
public enum MonsterType
{
	Dealer = 0,
	Healer = 1,
	Tanker = 2,
	Magician = 3,
	Materials = 4,
	ReinforceMaterials = 5,
	TranscendenceMaterials = 6,
	All = 7,
}

public enum NetworkExceptionType
{
	None = 0,
	Timeout = 1,
	NetworkError = 2,
}

public enum Owner
{
	Player = 0,
	Friend = 1,
	Stranger = 2,
	Soldier = 3,
	GuildMember = 4,
	Enemy = 5,
	Pvp = 6,
}

public enum PlayType
{
	Manual = 0,
	AutoForCommon = 1,
	AutoForPvp = 2,
	Tutorial = 3,
	Battle = 4,
}

/// <summary>
/// None is -1, so default(PopUpMenu) is NormalMessage; values are sparse (2, 5, 6 and 8 have no
/// name, among others), so a number cast into a gap yields an unnamed value.
/// </summary>
public enum PopUpMenu
{
	None = -1,
	NormalMessage = 0,
	SetMonsterCheck = 1,
	SoulStoneShop = 3,
	GoldShop = 4,
	Quest = 7,
	Join = 9,
	CheckStranger = 16,
	TutorialTalk = 18,
	GameHelp = 21,
	Attendance = 22,
	ChangeAcount = 23,
	DailyQuest = 25,
	AuthSign = 28,
	Option = 29,
	StageList = 31,
	PvpStoreShop = 33,
	EquipItemInfo = 34,
	EquipChangeItem = 35,
	MailList = 38,
	Follow = 40,
	ContentsOpen = 41,
	InGame_MysteryShop = 44,
	PayComplete = 46,
	EquipmentStore = 49,
	EquipmentHonorStore = 50,
	VipGuide = 51,
	Login = 52,
	EquipmentCraftCompose = 56,
	EquipMentExchange = 57,
	GuildFound = 59,
	GuildSearch = 60,
	MonsterDetailRenewal = 62,
	GuildIntro = 63,
	RenewalTip = 67,
	PackageShop = 68,
	CandyShop = 69,
	Gacha = 70,
	SetFormationCheck = 71,
	SetItemCheck = 72,
	EquipmentCraftHome = 73,
	StageGrade = 74,
	PvPReward = 75,
	PVPRecord = 76,
	Help = 77,
	GoldGacha = 78,
	CommonPause = 79,
	TutorialBattle = 80,
	PvpLose = 81,
	StageContinue = 82,
	PvpResult = 83,
	GoOrStop = 84,
	StageClear = 85,
	PvpEnemyDeck = 86,
	AdventPolicy = 87,
	GuildInfoEdit = 88,
	GuildMemberManage = 89,
	GuildInfo = 90,
	Mail = 91,
	FormationInfo = 92,
	ChangeItem = 93,
	DailyQuestReward = 94,
	ChangeAttackOrder = 95,
	FormationCompleteTip = 96,
	VipLevelUp = 97,
	Coupon = 98,
	MultiGachaResult = 99,
}

/// <summary>
/// Values fall in numeric bands by prefix: account and login below 20, STAGE_ in the 50s, SHOP_
/// from 60 to 80, CHARACTER_ from 100, FRIEND_ 120s, PVP_ 130s, store 140s, FORMATION_ 150s,
/// EQUIPMENT_ 160s, FOLLOW_ 200s, GUILD_ 300s, MAIL_ 500s, QUEST_ 600s, SOCIAL_ and the refresh
/// codes 800s, coupon codes 900s.
/// </summary>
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
	/// <summary>
	/// Numerically these two fill the gap between PVP_MY_RANK_INFO (134) and PVP_UNCHECK_NOW_FIGHT
	/// (137), whatever their place in the list; the _TEST member below sits at 2000, outside every
	/// band.
	/// </summary>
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

/// <summary>
/// Home and Pvp are both 0, the same as PvpMain, so the three names are one value: ToString on it
/// may return any of them, and a switch cannot give them separate case labels.
/// </summary>
public enum PvpMenu
{
	PvpMain = 0,
	PvpRanking = 1,
	Home = 0,
	Pvp = 0,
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

/// <summary>
/// Powers of two that can be combined: REFRESH_PVP_REWARD | REFRESH_CONNECT_REWARD_2 = 1 | 4 = 5,
/// and (5 &amp; 2) == 0 shows CONNECT_REWARD_1 is absent. Without [Flags], ToString on 5 prints "5"
/// rather than the names.
/// </summary>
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

public static class ReinforceType
{
	public const int None = 0;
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

/// <summary>
/// The numbers rise in the order the names layer things, from behind the actors (2100) to in front
/// of the battle UI (3100), with gaps of 200 or more between steps.
/// </summary>
public enum RenderQueue
{
	BetweenActorAndBackground = 2100,
	BetweenForegroundAndActor = 2300,
	BetweenBattleUIAndForeground = 2500,
	InFrontOfBattleUI = 3100,
}

/// <summary>
/// FRONT and Front are both 0, so they are the same value and cannot appear as separate switch
/// cases.
/// </summary>
public enum RenderType
{
	FRONT = 0,
	BACK = 1,
	Front = 0,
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

/// <summary>
/// SUCCESS equals ResultCode.SUCCESS, so either can be compared against a returned 0.
/// </summary>
public enum Result
{
	SUCCESS = 0,
}

/// <summary>
/// Codes are numbered per operation, so one number has several names: 2 is
/// CANT_SELL_FAVORITE_MONSTER, CANT_ENHANCE_FAVORITE_MONSTER, CANT_TRANSCENDENCE_NOT_MAX,
/// CANT_SELECTED_BASE_CHARACTER and CANT_EVOLUTION_NOT_MAX. A received code only identifies a
/// reason once the request it answers is known.
/// </summary>
public static class ResultCode
{
	public const int SUCCESS = 0;
	public const int NOT_ENOUGH_GOLD = 1;
	public const int CANT_SELL_MONSTER_ON_DECK = 1;
	public const int CANT_SELL_FAVORITE_MONSTER = 2;
	public const int CANT_SELL_TRANING = 3;
	public const int CANT_SELL_NOT_SELET = 4;
	public const int CANT_ENHANCE_FAVORITE_MONSTER = 2;
	public const int CANT_ENHANCE_MONSTER_ON_DECK = 3;
	public const int CANT_USE_TRAINING = 4;
	public const int CANT_TRANSCENDENCE_NOT_MAX = 2;
	public const int CANT_TRANSCENDENCE_ANOTHER_BASECHAR = 3;
	public const int NOT_ENOUGH_GOLD_2 = 4;
	public const int CANT_TRANSCENDENCE_WRONG_BASECHAR = 5;
	public const int CANT_SELECTED_BASE_CHARACTER = 2;
	public const int CANT_FEED_TRAINING = 3;
	public const int CANT_FEED_NOT_SELECTED_2 = 4;
	public const int CANT_USE_REINFORCE_NOT_MAX = 5;
	public const int CANT_REINFORCE_NOT_EVOLUTION = 6;
	public const int CANT_EVOLUTION_NOT_MAX = 2;
	public const int CANT_MATERIAL_MONSTER_ON_DECK = 3;
	public const int CANT_UID = 4;
	public const int CANT_USED_IN_TRAINING = 5;
	public const int CANT_NOT_MATERIAL = 6;
	public const int CANT_MUST_MATERIAL_COUNT_10 = 7;
	public const int CANT_ADDITION_MATERIAL_SELECT = 8;
	public const int CANT_BEFORE_EVOLUTION = 9;
}

/// <summary>
/// Values skip 9–12 and 14, so the 17 members reach 21 and the member count does not give the
/// highest value.
/// </summary>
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

/// <summary>
/// None is -1 and listed last, so default(Scene) is FakeIntro, not None.
/// </summary>
public enum Scene
{
	FakeIntro = 0,
	Intro = 1,
	SignUp = 2,
	Menu = 3,
	Battle = 4,
	MenuBase = 5,
	Title = 6,
	Home = 7,
	None = -1,
}

public enum ScheduleType
{
	Period = 1,
	DayOfWeek = 2,
	Time = 3,
	PeriodAndTime = 4,
	DayOfWeekAndTime = 5,
}

/// <summary>
/// Live is 0, so a ServerType field that was never assigned selects Live.
/// </summary>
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

/// <summary>
/// Values are grouped by tens, so value / 10 gives the group: Poison (53) / 10 = 5, the same group
/// as DelayTurn (50), while None (0) and Nothing (90) stand alone.
/// </summary>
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

/// <summary>
/// All is -1; Body, Weapon and Boots take 0–2, the same numbers as EquipmentType Armour, Weapon and
/// Shoe, so a cast between the two maps slot to type by position.
/// </summary>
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

/// <summary>
/// Each member is a distinct power of two, so a set of stat sources fits in one int:
/// MonsterBaseStat | Equipment = 1 + 8 = 9, and all six together make 63. The type lacks [Flags],
/// so combined values print as numbers.
/// </summary>
public enum StatInformation
{
	MonsterBaseStat = 1,
	Reinforce = 2,
	Transcendence = 4,
	Equipment = 8,
	Formation = 16,
	Relation = 32,
}

/// <summary>
/// Two naming sets share numbers: Closed and LOCK are -1, New and Open 0, Visited and Progressing
/// 1, and Clear (2) has no twin. Names with equal values are one value, so no comparison tells LOCK
/// from Closed.
/// </summary>
public enum Status
{
	Closed = -1,
	New = 0,
	Visited = 1,
	Clear = 2,
	LOCK = -1,
	Open = 0,
	Progressing = 1,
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
	CashAndSoulStone = 1,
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

public enum ToggleGourp
{
	MonsterBoxViewType = 1,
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

/// <summary>
/// None is 0, so an unset page type reads as None.
/// </summary>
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
