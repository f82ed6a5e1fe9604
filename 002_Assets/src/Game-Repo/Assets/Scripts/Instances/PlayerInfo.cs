/*
 * Holds the client-side copy of one player's account: currencies, stamina and its caps, owned
 * monsters, equipment and pieces, mail, follow lists, decks, and the act and event-gacha schedule
 * lists. The constructor only creates empty collections and clears several static CommonValue
 * flags; InitPlayerInfo then fills the scalar fields from a server JSON object. Raising TeamLevel
 * runs GetRankUpReward, which applies level-up rewards from DataController to the stamina,
 * team-cost and follow caps, and then CheckContentsOpen appends each content category whose level
 * threshold was just crossed to JustOpenedContents. Deck queries read Decks and PvpDeck, so those
 * must be filled before they are called. Schedule queries compare against
 * DataController.Instance.ServerNow.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UniLinq;
using System;
using System.Globalization;

//==============================================
// 유저 정보를 위한 클래스
//==============================================
public class PlayerInfo
{

    //-- Field -------------------------------------------------
    List<ContentsCategory> _justOpenedContents;
    string _id;				//	유저 고유 번호
    string _nickname;			// 유저 닉네임
    float _expPercentage;		// 유저 경험치 퍼센트
    /// <summary>
    /// Raw experience value read from the server's "experience" key, kept next to the percentage
    /// form.
    /// </summary>
    int _experience;
    int _teamLevel;			// 유저 팀 레벨
    int _gold;					// 유저 골드
    int _soulStone;			// 소울 스톤
    int _soulPoint;			// 소울 포인트
    int _stamina;				// 유저 스테미나
    int _bp;					// 유저 BP
    DateTime _staminaBaseTime; 	// 스테미너 기준 시간
    int _attendCount;			//출석일수(정산기준)
    bool _isGetAttendReward;  //출석보상 받았는지
    int _maxStamina;			// 유저 스테미나 총량
    int _maxBp;					// 유저 BP 총량
    int _maxTeamCost;			// 유저 팀 코스트 총량
    int _maxMonsterBox;		// 유저 몬스터박스 총량
    int _maxEquipmentBox;		// 유저 장비박스 총량
    int _maxFriendBox;			// 유저 친구박스 총량

    int _residual_day;         //남은 날짜(디버그 용)
    int _pvpRank;
    int _pvpPoint;
    int _maxFollowCount;
    int _currentFollowerCount;
    int _currentFollowCount;
    int _soulPointBasket;


    int _pvpRefreshCount;
    int _equipShopRefreshCount;
    int _vipNormalShopRefreshCount;
    int _vipHonorShopRefreshCount;
    bool _isPush;
    /// <summary>
    /// Built from the same init JSON in InitPlayerInfo; its Grade gates which act schedules
    /// IsActOpen and the act timers consider.
    /// </summary>
    VipInfo _vipInfo;
    bool _isShowVipCover;
    PlayerGuildInfo _myGuild;
    //보유하고 있는 몬스터들
    Dictionary<string, PlayerMonsterInfo> _monsters;
    //보유하고 있는 캔디들
    Dictionary<string, CandyInfo> _candies;

    //보유하고 있는 몬스터 퍼즐들
    Dictionary<int, PuzzleInfo> _puzzles;

    //내가 보유하고 있는 몬스터 수집 퍼즐정보들
    Dictionary<int, MonsterPuzzleInfo> _monsterPuzzles;
    //보유하고 있는 진형들(구성된 진형포함 모든 가지고 있는 진형)
    Dictionary<string, FormationInfo> _formations;
    //보유하고 있는 아이템들
    Dictionary<string, ItemInfo> _items;
    //보유하고 있는 장비들
    Dictionary<uint, EquipmentInstance> _equipments;
    // 보유하고 있는 장비 조각들
    Dictionary<uint, int> _equipmentPieces;
    //유저가 친구로 등록중인 유저들
    Dictionary<string, FollowInfo> _follows;
    //유저를 친구로 등록한 유저들
    Dictionary<string, FollowInfo> _followers;
    /// <summary>
    /// Filled by SetActSchedule, which appends, so a second call keeps the earlier entries as well.
    /// </summary>
    List<ActScheduleInfo> _actScheduleList;
    /// <summary>
    /// Filled by SetGachaSchedule in append order; that list order decides which schedule
    /// GetOpenedEventGachaScheduleId and GetEventGachaBannerIndex report.
    /// </summary>
    List<GachaScheduleInfo> _gachaScheduleList;
    List<PvpHistoryInfo> _pvpHistoryInfo;
    // 장비 조각
    DateTime _lastFreeMineTime;
    DateTime _equipPieceCoolTime;
    /// <summary>
    /// Exposed as FreeEquipmentPieceTriedCount; CanTakeFreeEquipmentPiece refuses once it reaches
    /// 5.
    /// </summary>
    int _freeMineCount;
    /// <summary>
    /// Position in _decks used by CurrentDeck and the sprite and spirit checks, so it must stay
    /// within the range of _decks or those reads throw.
    /// </summary>
    int _currentDeckIndex;
    /// <summary>
    /// Raising this through its property queues a deck sync after the menu is set; see
    /// HaveCurrentDeckIndexUpdate.
    /// </summary>
    bool _haveCurrentDeckIndexUpdate;
    //guide 끝나고 적용한 덱 네개 모음들
    List<DeckInfo> _decks;
    /// <summary>
    /// Not created by the constructor, so it is null until assigned; every method that reads
    /// PvpDeck.Monsters needs it set first.
    /// </summary>
    DeckInfo _pvpDeck;

    //유저 정보(로컬용)
    //최근에 본 유저들
    Dictionary<string, FollowInfo> _strangers;
    //수신메일 리스트
    Dictionary<string, MailInfo> _mails;
    //훈련소 정보
    TrainingInfo _trainingInfo;
    //처음 들어온 시간(서버 던전 닫는 시간 계산용)
    DateTime _loginAt;

    /// <summary>
    /// Assigned from outside through FreeSoulPointGacha; the constructor leaves it null.
    /// </summary>
    FreeGachaInfo _freeSoulPointGacha;

    /// <summary>
    /// Creates every collection empty, so lookups work before any server data arrives. _pvpDeck,
    /// _vipInfo, _myGuild, _trainingInfo, StageRestrictInfos and _freeSoulPointGacha stay null
    /// until assigned.
    /// </summary>
    public PlayerInfo(string id) {
        _id = id;
        // PvpHistoryInfo, Monsters and MonsterPuzzles are assigned through their property setters,
        // and the remaining collections straight to their fields; the result is the same.
        PvpHistoryInfo = new List<PvpHistoryInfo>();
        Monsters = new Dictionary<string, PlayerMonsterInfo>();
        MonsterPuzzles = new Dictionary<int, MonsterPuzzleInfo>();
        _candies = new Dictionary<string, CandyInfo>();
        _puzzles = new Dictionary<int, PuzzleInfo>();
        _formations = new Dictionary<string, FormationInfo>();
        _items = new Dictionary<string, ItemInfo>();
        _mails = new Dictionary<string, MailInfo>();
        _strangers = new Dictionary<string, FollowInfo>();
        _actScheduleList = new List<ActScheduleInfo>();
        _gachaScheduleList = new List<GachaScheduleInfo>();
        _decks = new List<DeckInfo>();
        _equipments = new Dictionary<uint, EquipmentInstance>();
        _equipmentPieces = new Dictionary<uint, int>();

        _follows = new Dictionary<string, FollowInfo>();
        _followers = new Dictionary<string, FollowInfo>();

        // Taken from the device clock with DateTime.Now, whereas the schedule and free-piece
        // checks use DataController.Instance.ServerNow.
        LoginAt = DateTime.Now;

        JustOpenedContents = new List<ContentsCategory>();
        // These flags are static in CommonValue and shared across the app, so building a new
        // PlayerInfo clears all six to false.
        CommonValue.GetFollow = false;
        CommonValue.GetEquip = false;
        CommonValue.GetPvpStoreItem = false;
        CommonValue.GetRandomStoreItem = false;
        CommonValue.GetVipHonorItem = false;
        CommonValue.GetEquipItem = false;
    }

    //신규 오픈 콘텐츠 체크 로직
    public List<ContentsCategory> JustOpenedContents {
        get { return _justOpenedContents; }
        set { _justOpenedContents = value; }
    }

    /// <summary>
    /// Tests five categories in a fixed order and appends each one whose threshold falls in the
    /// range (beforeTeamLevel, TeamLevel]. Example: with a Pvp threshold of 10, going from 9 to 12
    /// appends Pvp, and going from 10 to 12 does not. Normal is never tested here, and the list is
    /// not cleared, so callers consume and reset it themselves.
    /// </summary>
    public void CheckContentsOpen(int beforeTeamLevel) {
        if (CheckContentsOpen(beforeTeamLevel, ContentsCategory.GoAndStop)) {
            JustOpenedContents.Add(ContentsCategory.GoAndStop);
        }
        if (CheckContentsOpen(beforeTeamLevel, ContentsCategory.Advent)) {
            JustOpenedContents.Add(ContentsCategory.Advent);
        }
        if (CheckContentsOpen(beforeTeamLevel, ContentsCategory.Pvp)) {
            JustOpenedContents.Add(ContentsCategory.Pvp);
        }
        if (CheckContentsOpen(beforeTeamLevel, ContentsCategory.Technical)) {
            JustOpenedContents.Add(ContentsCategory.Technical);
        }
        if (CheckContentsOpen(beforeTeamLevel, ContentsCategory.AutoPlay)) {
            JustOpenedContents.Add(ContentsCategory.AutoPlay);
        }
    }

    bool CheckContentsOpen(int beforeTeamLevel, ContentsCategory targetCategory) {
        // Stays 0 for Normal and any unlisted category, so for those the check below is false
        // whenever beforeTeamLevel is 0 or more.
        int minimumTeamLevel = 0;

        switch (targetCategory) {
        case ContentsCategory.Normal:

            break;
        case ContentsCategory.GoAndStop:
            minimumTeamLevel = CommonValue.MinimumTeamLevelForGoAndStop;
            break;
        case ContentsCategory.Advent:
            minimumTeamLevel = CommonValue.MinimumTeamLevelForAdvent;
            break;
        case ContentsCategory.Pvp:
            minimumTeamLevel = CommonValue.MinimumTeamLevelForPvp;
            break;
        case ContentsCategory.Technical:
            minimumTeamLevel = CommonValue.MinimumTeamLevelForTechnical;
            break;
        case ContentsCategory.AutoPlay:
            minimumTeamLevel = CommonValue.MinimumTeamLevelForAutoPlay;
            break;
        default:

            break;
        }

        // Half-open range: the content counts as just opened only if the old level was below the
        // threshold and the current TeamLevel has reached it. Example: threshold 10, old level 9,
        // new level 10 gives true; an old level of 10 gives false because the content was already
        // open.
        return beforeTeamLevel < minimumTeamLevel && minimumTeamLevel <= TeamLevel;
    }

    public PlayerGuildInfo MyGuild {
        get { return _myGuild; }
        set { _myGuild = value; }
    }
    //푸시 알림 On Off
    public bool IsPush {
        get { return _isPush; }
        set { _isPush = value; }
    }
    // 소울 포인트 들통
    public int SoulPointBasket {
        get { return _soulPointBasket; }
        set { _soulPointBasket = value; }
    } 
    public int Residual_day {
        get { return _residual_day; }
        set { _residual_day = value; }
    }

    public DeckInfo PvpDeck {
        get { return _pvpDeck; }
        set { _pvpDeck = value; }
    }

    public FreeGachaInfo FreeSoulPointGacha {
        get { return _freeSoulPointGacha; }
        set { _freeSoulPointGacha = value; }
    }

    // Method ------------------------------------------------
    /// <summary>
    /// 메일 추가
    /// </summary>
    public void AddMail(MailInfo mailInfo) {
        // Dictionary.Add throws ArgumentException when a mail with the same Id is already stored,
        // so duplicate mail from the server stops the caller.
        Mails.Add(mailInfo.Id, mailInfo);
    }

    public void ReadMail(string mailId) {
        // The indexer throws KeyNotFoundException for an unknown mail id instead of ignoring it.
        Mails[mailId].IsRead = true;
    }
    public bool HaveThisIndex(int monsterIndex) {
        // Index 0 is reported as present without looking at any deck.
        if (monsterIndex == 0)
            return true;
        bool haveMatch = false;
        // ORs the result of DeckInfo.HaveThisIndex over every normal deck; once a match is found,
        // the || skips the remaining calls. PvpDeck is not consulted.
        for (int i = 0; i < Decks.Count; i++) {
            haveMatch = haveMatch || Decks[i].HaveThisIndex(monsterIndex);
        }
        return haveMatch;
    }
    /// <summary>
    /// The data of PlayerEntity reset.
    /// </summary>
    public void InitPlayerInfo(JsonData initData) {
        // Every key is read unconditionally, and int.Parse throws FormatException on a non-integer
        // string. A failure partway through leaves the fields assigned before it already
        // overwritten.
        _id = initData["id"].ToString();                           // 유저 고유 번호
        _nickname = initData["nickname"].ToString();           // 유저 닉네임
        Experience = initData["experience"].ToInt();
        // Parsed with InvariantCulture so a value such as "12.5" reads the same on any device
        // locale; the int.Parse and DateTime.Parse calls below use the current culture instead.
        ExpPercentage = float.Parse(initData["team_level_percent"].ToString(), CultureInfo.InvariantCulture);   // 유저 경험치 퍼센트
        // Written to the field directly, bypassing the TeamLevel setter, so loading never grants
        // rank-up rewards or adds JustOpenedContents entries.
        _teamLevel = initData["team_level"].ToInt();  // 유저 랭크
        _gold = int.Parse(initData["gold"].ToString());             // 유저 골드
        _soulStone = int.Parse(initData["soul_stone"].ToString());     // 소울 스톤
        _soulPoint = int.Parse(initData["soul_point"].ToString());   // 소울 포인트
        CurrentStamina = int.Parse(initData["current_stamina"].ToString());     // 유저 남은 스테미나
        _bp = int.Parse(initData["battle_point"].ToString());                 // 유저 bp
        _maxBp = int.Parse(initData["max_battle_point"].ToString());            // 유저 bp 총량
        // DateTime.Parse uses the current culture, so the server format must be one that culture
        // accepts.
        _staminaBaseTime = DateTime.Parse(initData["base_time"].ToString()); // 스테미나 기준 시간
        _maxStamina = int.Parse(initData["max_stamina"].ToString());          // 유저 스테미너 총량
        _maxTeamCost = int.Parse(initData["max_team_cost"].ToString()); // 유저 팀 코스트 총량
        _maxMonsterBox = int.Parse(initData["max_character_box"].ToString()); // 유저 몬스터박스 총량
        _maxEquipmentBox = int.Parse(initData["max_equipment_box"].ToString()); // 유저 장비박스 총량

        _pvpRank = initData["rank_point"].ToInt();
        _pvpPoint = initData["pvp_point"].ToInt();

        // Only the value 1 means true; 0 or any other number gives false. _isPush below follows
        // the same rule.
        _isShowVipCover = initData["is_show_vip_cover"].ToInt() == 1;

        _currentDeckIndex = int.Parse(initData["current_deck_index"].ToString());

        MaxFollowCount = initData["max_follow_box"].ToInt();

        SoulPointBasket = initData["soul_point_basket"].ToInt();
        _isPush = initData["is_push"].ToInt() == 1;

        // VipInfo reads its own fields from the whole init object instead of a sub-node.
        VipInfo = new VipInfo(initData);
    }

    public void GetRankUpReward(int currentLevel, int nextLevel) {
        // Runs only on an increase. The TeamLevel setter already checks this, but direct callers
        // rely on this guard.
        if (nextLevel > currentLevel) {
            // Reports the new level to the Tapjoy SDK before any reward is applied.
            TapjoyUnity.Tapjoy.SetUserLevel(nextLevel);
            // The placement flag is raised only when the level-up happens in the Battle or Menu
            // scene.
            if (SceneController.Instance.CurrentScene == Scene.Battle || SceneController.Instance.CurrentScene == Scene.Menu) {
                CommonValue.isTeamLevelPlaceMent = true;
            }
            // If the reward table has fewer entries than either level, no caps change and stamina
            // is only topped up to MaxStamina. Example: with 30 entries, a rise from 29 to 31
            // takes this path, and stamina of 40 with a cap of 100 becomes 100.
            if (DataController.Instance.RankUpRewards.Count < currentLevel || DataController.Instance.RankUpRewards.Count < nextLevel) {
                CurrentStamina = CurrentStamina < MaxStamina ? MaxStamina : CurrentStamina;
                return;
            }
            // Keeps any stamina above the old cap. Example: stamina 130 and cap 100 give tmpCur
            // 30; if the rewards raise the cap to 110, stamina ends at 140. With stamina 40,
            // tmpCur is 0 and stamina becomes the new cap of 110, a full refill.
            int tmpCur = Mathf.Max(CurrentStamina - MaxStamina, 0);
            // Reads reward keys currentLevel through nextLevel - 1, so a rise from 5 to 7 applies
            // the entries stored under 5 and 6.
            for (int i = 0; i < nextLevel - currentLevel; i++) {
                int key = currentLevel + i;
                // A level with no reward entry is skipped without stopping the loop.
                if (!DataController.Instance.RankUpRewards.ContainsKey(key))
                    continue;
                for (int j = 0; j < DataController.Instance.RankUpRewards[key].Count; j++) {
                    switch (DataController.Instance.RankUpRewards[key][j].RewardType) {
                    case RankUpRewardType.Stamina:
                        MaxStamina += DataController.Instance.RankUpRewards[key][j].RewardValue;
                        break;
                    case RankUpRewardType.TeamCost:
                        MaxTeamCost += DataController.Instance.RankUpRewards[key][j].RewardValue;
                        break;
                    case RankUpRewardType.FollowBox:
                        MaxFollowCount += DataController.Instance.RankUpRewards[key][j].RewardValue;
                        break;
                    // Other reward types are not applied here.
                    default:
                        break;
                    }
                }
            }
            // Runs after every level's rewards are summed into MaxStamina, so the refill uses the
            // final cap.
            CurrentStamina = MaxStamina + tmpCur;
        }
    }

    /// <summary>
    /// 몬스터 판매 관련 이미지 체크
    /// </summary>
    public bool CheckSpriteIndexIsNeedless(int spriteIndex) {
        // Returns true as soon as any monster in the current deck or the PvP deck uses this sprite
        // index. Empty slots are skipped. A slot id missing from Monsters makes the indexer throw,
        // and a null PvpDeck throws as well.
        for (int i = 0; i < Decks[_currentDeckIndex].Monsters.Length; i++) {
            if (string.IsNullOrEmpty(Decks[_currentDeckIndex].Monsters[i])) {
                continue;
            }
            if (Monsters[Decks[_currentDeckIndex].Monsters[i]].SpriteIndex == spriteIndex) {
                return true;
            }
        }
        for (int i = 0; i < PvpDeck.Monsters.Length; i++) {
            if (string.IsNullOrEmpty(PvpDeck.Monsters[i])) {
                continue;
            }
            if (Monsters[PvpDeck.Monsters[i]].SpriteIndex == spriteIndex) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same walk as the sprite check, except that monsters with SpiritIndex 0 are skipped, so a
    /// query for spiritIndex 0 always returns false.
    /// </summary>
    public bool CheckSpiritIndexIsNeedless(int spiritIndex) {
        for (int i = 0; i < Decks[_currentDeckIndex].Monsters.Length; i++) {
            if (string.IsNullOrEmpty(Decks[_currentDeckIndex].Monsters[i])) {
                continue;
            }
            if (Monsters[Decks[_currentDeckIndex].Monsters[i]].SpiritIndex == 0) { //이 몬스터는 기본 애니이므로 체크 제외
                continue;
            }
            if (Monsters[Decks[_currentDeckIndex].Monsters[i]].SpiritIndex == spiritIndex) {
                return true;
            }
        }
        for (int i = 0; i < PvpDeck.Monsters.Length; i++) {
            if (string.IsNullOrEmpty(PvpDeck.Monsters[i])) {
                continue;
            }
            if (Monsters[PvpDeck.Monsters[i]].SpiritIndex == 0) { //이 몬스터는 기본 애니이므로 체크 제외
                continue;
            }
            if (Monsters[PvpDeck.Monsters[i]].SpiritIndex == spiritIndex) {
                return true;
            }
        }
        return false;
    }

    public int GetDeckIndexWhichDeckOn(string monsterId) {
        // Builds a bit mask: normal deck i sets bit i (1, 2, 4 up to 64 for decks 0 to 6), and the
        // PvP deck sets 1024. Example: a monster in decks 0 and 2 and in the PvP deck gives 1 + 4
        // + 1024 = 1029. 0 means the monster is on no deck.
        int deckIndex = 0;
        if (Array.IndexOf(PvpDeck.Monsters, monsterId) >= 0) {
            deckIndex += 1024;
        }
        for (int i = 0; i < Decks.Count; i++) {
            if (Array.IndexOf(Decks[i].Monsters, monsterId) >= 0) {
                switch (i) {
                case 0:
                    deckIndex += 1;
                    break;
                case 1:
                    deckIndex += 2;
                    break;
                case 2:
                    deckIndex += 4;
                    break;
                case 3:
                    deckIndex += 8;
                    break;
                case 4:
                    deckIndex += 16;
                    break;
                case 5:
                    deckIndex += 32;
                    break;
                case 6:
                    deckIndex += 64;
                    break;
                // Decks past index 6 add nothing, so membership in them does not show in the mask.
                default:
                    break;
                }
            }
        }
        return deckIndex;
    }

    public void GetSplitDictionariesOnDeckOrNot(DeckInfo targetDeck, Dictionary<string, PlayerMonsterInfo> dic, Dictionary<string, PlayerMonsterInfo> dic1) {
        // First puts each non-empty monster of targetDeck into dic, skipping ids already there.
        // Monsters are looked up through DataController.Instance.Player rather than this
        // instance's field.
        for (int i = 0; i < targetDeck.Monsters.Length; i++) {
            if (string.IsNullOrEmpty(targetDeck.Monsters[i])) {
                continue;
            }
            if (dic.ContainsKey(targetDeck.Monsters[i])) {
                continue;
            }
            dic.Add(targetDeck.Monsters[i], DataController.Instance.Player.Monsters[targetDeck.Monsters[i]]);
        }

        // Every owned monster not in dic goes to dic1. Entries that were already in dic before the
        // call are excluded too. dic1.Add throws on a key already in dic1, so dic1 should come in
        // empty.
        for (int i = 0; i < DataController.Instance.Player.Monsters.Count; i++) {
            string key = DataController.Instance.Player.Monsters.ElementAt(i).Key;
            if (!dic.ContainsKey(key)) {

                dic1.Add(key, DataController.Instance.Player.Monsters[key]);
            }
        }
    }
    //pvp덱만 체크해서 보유하고있는 캐릭터별로 솔팅
    public void PvpSumCheckOnDeck(Dictionary<string, PlayerMonsterInfo> dic, Dictionary<string, PlayerMonsterInfo> dic1) {
        // Same split as GetSplitDictionariesOnDeckOrNot, with the PvP deck as the source of dic.
        for (int i = 0; i < PvpDeck.Monsters.Length; i++) {
            if (string.IsNullOrEmpty(PvpDeck.Monsters[i])) {
                continue;
            }
            if (!dic.ContainsKey(PvpDeck.Monsters[i])) {
                dic.Add(PvpDeck.Monsters[i], DataController.Instance.Player.Monsters[PvpDeck.Monsters[i]]);
            }
        }

        for (int i = 0; i < DataController.Instance.Player.Monsters.Count; i++) {
            string key = DataController.Instance.Player.Monsters.ElementAt(i).Key;
            if (!dic.ContainsKey(key)) {

                dic1.Add(key, DataController.Instance.Player.Monsters[key]);
            }
        }
    }
    //모든 덱을 체크해서 보유하고있는 캐릭터별로 솔팅
    public void SumCheckOnDeck(Dictionary<string, PlayerMonsterInfo> dic, Dictionary<string, PlayerMonsterInfo> dic1) {
        // Collects members of every normal deck, then of the PvP deck, into dic without
        // duplicates; all other owned monsters go to dic1.
        for (int i = 0; i < Decks.Count; i++) {
            for (int j = 0; j < Decks[i].Monsters.Length; j++) {
                if (string.IsNullOrEmpty(Decks[i].Monsters[j])) {
                    continue;
                }
                if (!dic.ContainsKey(Decks[i].Monsters[j])) {
                    dic.Add(Decks[i].Monsters[j], DataController.Instance.Player.Monsters[Decks[i].Monsters[j]]);
                }
            }
        }
        for (int i = 0; i < PvpDeck.Monsters.Length; i++) {
            if (string.IsNullOrEmpty(PvpDeck.Monsters[i])) {
                continue;
            }
            if (!dic.ContainsKey(PvpDeck.Monsters[i])) {
                dic.Add(PvpDeck.Monsters[i], DataController.Instance.Player.Monsters[PvpDeck.Monsters[i]]);
            }
        }

        for (int i = 0; i < DataController.Instance.Player.Monsters.Count; i++) {
            string key = DataController.Instance.Player.Monsters.ElementAt(i).Key;
            if (!dic.ContainsKey(key)) {

                dic1.Add(key, DataController.Instance.Player.Monsters[key]);
            }
        }
    }

    public int GetDeckIndex(string monsterId) {
        // Normal decks are checked first and give 99 - i, so deck 0 gives 99 and deck 1 gives 98.
        // The PvP deck gives 100 only when no normal deck holds the monster, and -1 means the
        // monster is on no deck. Example: a monster in deck 2 and the PvP deck returns 97.
        for (int i = 0; i < Decks.Count; i++) {
            if (Array.IndexOf(Decks[i].Monsters, monsterId) >= 0) {
                return 99 - i;
            }
        }
        if (Array.IndexOf(PvpDeck.Monsters, monsterId) >= 0) {
            return 100;
        }
        return -1;
    }
    /// <summary>
    /// 몬스터 판매 가능한지 체킹
    /// </summary>
    public bool CheckOnDeck(string monsterId) {
        // Covers every normal deck and the PvP deck; CanRenewalMonster uses this check to exclude
        // monsters that sit on any deck.
        for (int i = 0; i < Decks.Count; i++) {
            if (Array.IndexOf(Decks[i].Monsters, monsterId) >= 0) {
                return true;
            }
        }
        if (Array.IndexOf(PvpDeck.Monsters, monsterId) >= 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks only at the Formations of the normal decks; PvpDeck's formations are not checked.
    /// </summary>
    public bool CheckFormationOnDeck(string formationId) {
        for (int i = 0; i < Decks.Count; i++) {
            if (Array.IndexOf(Decks[i].Formations, formationId) >= 0) {
                return true;
            }
        }
        return false;
    }

    //현재 선택된 덱에 대해 검사
    public bool CheckOnDeckByCurrentIndex(DeckInfo deckInfo, string monsterId) {
        // Checks only the deck passed in. The static string.Equals returns true for two nulls, so
        // a null monsterId matches an empty null slot.
        for (int i = 0; i < deckInfo.Monsters.Length; i++) {
            if (string.Equals(deckInfo.Monsters[i], monsterId)) {
                return true;
            }
        }
        return false;
    }

    public List<PvpHistoryInfo> PvpHistoryInfo {
        get { return _pvpHistoryInfo; }
        set { _pvpHistoryInfo = value; }
    }

    public DateTime LoginAt {
        get { return _loginAt; }
        set { _loginAt = value; }
    }

    //----------------------------------------------------------
    public string Id {
        get { return _id; }
    }

    public int TeamLevel {
        get { return _teamLevel; }
        set {
            // The order matters. The old level is captured first. Rewards run while _teamLevel
            // still holds the old value. The field is updated next, and CheckContentsOpen then
            // reads the new TeamLevel. Lowering the level skips rewards, and the content check
            // finds an empty range.
            int before = TeamLevel;
            if (_teamLevel < value) {
                GetRankUpReward(_teamLevel, value);
            }
            _teamLevel = value;
            CheckContentsOpen(before);
        }
    }

    public int Experience {
        get { return _experience; }
        set { _experience = value; }
    }

    public DateTime StaminaBaseTime {
        get { return _staminaBaseTime; }
        set { _staminaBaseTime = value; }
    }

    public int AttendCount {
        get { return _attendCount; }
        set { _attendCount = value; }
    }

    public bool isGetAttendReward {
        get { return _isGetAttendReward; }
        set { _isGetAttendReward = value; }
    }

    public float ExpPercentage {
        get { return _expPercentage; }
        set { _expPercentage = value; }
    }

    public int SoulStone {
        get { return _soulStone; }
        set { _soulStone = value; }
    }

    public int SoulPoint {
        get { return _soulPoint; }
        set { _soulPoint = value; }
    }

    public int Gold {
        get { return _gold; }
        set { _gold = value; }
    }

    public string Nickname {
        get { return _nickname; }
    }

    public int Bp {
        get { return _bp; }
        set { _bp = value; }
    }

    public int CurrentStamina {
        get { return _stamina; }
        set { _stamina = value; }
    }

    public int MaxStamina {
        get { return _maxStamina; }
        set { _maxStamina = value; }
    }

    public int MaxBp {
        get { return _maxBp; }
        set { _maxBp = value; }
    }

    public int MaxTeamCost {
        get { return _maxTeamCost; }
        set { _maxTeamCost = value; }
    }

    public int MaxMonsterBox {
        get { return _maxMonsterBox; }
        set { _maxMonsterBox = value; }
    }

    public int MaxEquipmentBox {
        get { return _maxEquipmentBox; }
        set { _maxEquipmentBox = value; }
    }

    public DeckInfo CurrentDeck {
        // Throws ArgumentOutOfRangeException when _currentDeckIndex is outside _decks, for example
        // before the deck list is filled.
        get { return _decks[_currentDeckIndex]; }
    }

    public VipInfo VipInfo {
        get { return _vipInfo; }
        set { _vipInfo = value; }
    }

    public bool HaveCurrentDeckIndexUpdate {
        get { return _haveCurrentDeckIndexUpdate; }
        set {
            // Setting true registers MonsterNetwork.SetDeck as the callback run after the menu is
            // set. Setting false only clears the flag and leaves any registered callback in place.
            _haveCurrentDeckIndexUpdate = value;
            if (HaveCurrentDeckIndexUpdate)
                MenuLogic.Instance.callAfterSetMenu = MonsterNetwork.SetDeck;
        }
    }

    public int CurrentDeckIndex {
        get { return _currentDeckIndex; }
        set {
            // Assigning the current value is a no-op, so no deck sync is queued.
            if (_currentDeckIndex == value) {
                return;
            }
            _currentDeckIndex = value;
            HaveCurrentDeckIndexUpdate = true;
        }
    }

    public List<DeckInfo> Decks {
        get { return _decks; }
    }

    public Dictionary<string, PlayerMonsterInfo> Monsters {
        get { return _monsters; }
        set { _monsters = value; }
    }

    public Dictionary<int, MonsterPuzzleInfo> MonsterPuzzles {
        get { return _monsterPuzzles; }
        set { _monsterPuzzles = value; }
    }

    public Dictionary<string, CandyInfo> Candies {
        get { return _candies; }
    }

    public Dictionary<int, PuzzleInfo> Puzzles {
        get { return _puzzles; }
    }

    public Dictionary<string, FormationInfo> Formations {
        get { return _formations; }
    }

    public Dictionary<string, ItemInfo> Items {
        get { return _items; }
    }

    public Dictionary<uint, EquipmentInstance> Equipments {
        get {
            return _equipments;
        }
    }

    public Dictionary<uint, int> EquipmentPieces {
        get {
            return _equipmentPieces;
        }
    }

    public int FreeEquipmentPieceTriedCount {
        get { return _freeMineCount; }
        set { _freeMineCount = value; }
    }

    public Dictionary<string, MailInfo> Mails {
        get { return _mails; }
        set { _mails = value; }
    }

    public Dictionary<string, FollowInfo> Strangers {
        get { return _strangers; }
    }

    public TrainingInfo TrainingInfo {
        get { return _trainingInfo; }
        set { _trainingInfo = value; }
    }

    public DateTime LastFreeMineTime {
        get { return _lastFreeMineTime; }
        set { _lastFreeMineTime = value; }
    }

    public DateTime EquipPieceCoolTime {
        get {
            // Derived as LastFreeMineTime plus one hour, which matches the 3600-second wait
            // checked in CanTakeFreeEquipmentPiece.
            return _lastFreeMineTime.AddHours(1d);
        }
        set { _equipPieceCoolTime = value; }
    }

    public int PvpRank {
        get { return _pvpRank; }
        set { _pvpRank = value; }
    }

    public int PvpPoint {
        get { return _pvpPoint; }
        set { _pvpPoint = value; }
    }

    public Dictionary<string, FollowInfo> Followers {
        get { return _followers; }
        set { _followers = value; }
    }

    public Dictionary<string, FollowInfo> Follows {
        get { return _follows; }
        set { _follows = value; }
    }

    public Dictionary<int, StageRestrictInfo> StageRestrictInfos { get; set; }

    public int MaxFollowCount {
        get { return _maxFollowCount; }
        set { _maxFollowCount = value; }
    }

    public int CurrentFollowerCount {
        get { return _currentFollowerCount; }
        set { _currentFollowerCount = value; }
    }

    public int CurrentFollowCount {
        get { return _currentFollowCount; }
        set { _currentFollowCount = value; }
    }

    public int PvpRefreshCount {
        get { return _pvpRefreshCount; }
        set { _pvpRefreshCount = value; }
    }

    public int EquipShopRefreshCount {
        get { return _equipShopRefreshCount; }
        set { _equipShopRefreshCount = value; }
    }

    public int VipNormalShopRefreshCount {
        get { return _vipNormalShopRefreshCount; }
        set { _vipNormalShopRefreshCount = value; }
    }

    public int VipHonorShopRefreshCount {
        get { return _vipHonorShopRefreshCount; }
        set { _vipHonorShopRefreshCount = value; }
    }

    public bool IsShowVipCover {
        get { return _isShowVipCover; }
        set { _isShowVipCover = value; }
    }

    public void AddMonsterPuzzle(int puzzleIndex, int puzzleAmount) {
        // The indexer throws for a puzzle index not yet in MonsterPuzzles; no entry is created
        // here.
        MonsterPuzzles[puzzleIndex].HowManyHave += puzzleAmount;
    }

    public void AddMonster(PlayerMonsterInfo monsterInfo) {
        // Add throws on a duplicate id before the flag below is set. The flag is set on the same
        // object the dictionary now holds, so readers of Monsters see it.
        Monsters.Add(monsterInfo.Id, monsterInfo);
        monsterInfo.IsGetRecently = true;
    }

    public void AddEquipmentItem(EquipmentInstance equipmentInstance) {
        // A duplicate id is ignored and the stored instance is kept.
        if (!Equipments.ContainsKey(equipmentInstance.Id))
            Equipments.Add(equipmentInstance.Id, equipmentInstance);
    }

    public void RemoveEquipmentItem(uint id) {
        // Dictionary.Remove does nothing when the id is absent.
        Equipments.Remove(id);
    }

    public EquipmentInstance EquipInvenItemToCharacter(uint equipId, string characterId) {
        // The instance is fetched before the equip attempt because a successful equip removes its
        // inventory entry. An unknown equipId or characterId makes the indexer throw.
        EquipmentInstance equipInstance = _equipments[equipId];
        bool succesEquip = Monsters[characterId].Equip(_equipments[equipId]);
        // On success the item leaves the inventory and is returned; on failure it stays in
        // Equipments and null is returned.
        if (succesEquip == true) {
            RemoveEquipmentItem(equipId);
            return equipInstance;
        }
        return null;
    }

    /// <summary>
    /// The data of PlayerInfo canUse equipmentPieces.
    /// </summary>
    public bool CanTakeFreeEquipmentPiece() {
        // At most 5 free tries are allowed.
        if (FreeEquipmentPieceTriedCount >= 5) return false;

        // Uses server time and allows exactly 3600 seconds. Example: a last take at 10:00 allows
        // another at 11:00:00 but not at 10:59:59.
        return (DataController.Instance.ServerNow - LastFreeMineTime).TotalSeconds >= 3600;
    }

    /// <summary>
    /// The data of PlayerInfo plus equipPieces.
    /// </summary>
    public void AddEquipmentPieces(uint equipIndex, int add) {
        // A missing index starts a new entry with add as its count.
        if (EquipmentPieces.ContainsKey(equipIndex))
            EquipmentPieces[equipIndex] += add;
        else
            EquipmentPieces.Add(equipIndex, add);
    }

    public bool HaveEquipPiece(uint equipPieceIndex) {
        return _equipmentPieces.ContainsKey(equipPieceIndex);
    }

    /// <summary>
    /// The data of PlayerInfo canUse equipmentPieces to equipment.
    /// </summary>
    public bool MakeToPieceEquip(uint equipIndex) {
        var equipInfo = DataController.Instance.EquipmentInfos[equipIndex];
        // Integer division counts the full sets of pieces, using the PieceCount of the entry at
        // [1] for this index. Example: 25 pieces with PieceCount 10 give 2 and return true; 9
        // pieces give 0 and return false. A PieceCount of 0 throws DivideByZeroException.
        return GetEquipPieceCount(equipIndex) / equipInfo[1].PieceCount > 0;
    }

    /// <summary>
    /// The data of PlayerInfo desplay equipmentPiece count.
    /// </summary>
    public int GetEquipPieceCount(uint equipPiceIndex) {
        // A missing entry counts as 0 pieces rather than throwing.
        if (EquipmentPieces.ContainsKey(equipPiceIndex))
            return EquipmentPieces[equipPiceIndex];
        return 0;
    }

    /// <summary>
    /// The data of PlayerInfo  set Mail.
    /// </summary>
    public void SetMail(JsonData jsonData) {
        // Each element goes through AddMail, so a duplicate id throws and the remaining elements
        // are not added.
        for (int i = 0; i < jsonData.Count; i++) {
            AddMail(new MailInfo(jsonData[i]));
        }
    }
    /// <summary>
    /// 몬스터 재 소환(카드판매) 가능한지 체크
    /// </summary>
    public bool CanRenewalMonster(int index, ref string key) {
        // Candidates are the owned monsters with this Index, visited in dictionary enumeration
        // order. The first one that is on no deck, including the PvP deck, and not in
        // MonsterMenuLogic.Ingredients has its key written to key.
        if (Monsters.Count(I => I.Value.Index == index) > 0) {
            List<KeyValuePair<string, PlayerMonsterInfo>> players = Monsters.Where(I => I.Value.Index == index).ToList();
            for (int i = 0; i < players.Count; i++) {
                if (CheckOnDeck(players[i].Key))
                    continue;
                if (MonsterMenuLogic.Ingredients.Contains(players[i].Key))
                    continue;
                key = players[i].Key;
                return true;
            }
        }

        // key is always written, and set to empty on failure, so callers can use it without
        // checking the return value first.
        key = string.Empty;
        return false;
    }

    public void DeleteFollowUser(string userId) {
        // Removing a follow clears the mutual flag on the matching follower entry, if that user
        // still follows back.
        Follows.Remove(userId);

        if (Followers.ContainsKey(userId))
            Followers[userId].IsEachOther = false;
    }

    public void DeleteFollowersUser(string userId) {
        // Mirror of DeleteFollowUser: drops the follower and clears the mutual flag on the
        // matching follow entry.
        Followers.Remove(userId);

        if (Follows.ContainsKey(userId))
            Follows[userId].IsEachOther = false;
    }

    public void AddFollowUser(FollowInfo followInfo, int isStage) {
        followInfo.FriendType = Owner.Friend;
        bool isEachOther = false;

        // If this user already follows the player, the Followers object replaces the one passed
        // in. From then on one instance sits in both dictionaries, and IsEachOther reads the same
        // from either.
        if (Followers.ContainsKey(followInfo.Id)) {
            Followers[followInfo.Id].IsEachOther = true;
            followInfo = Followers[followInfo.Id];
            isEachOther = true;
        }

        // An existing follow is not replaced; only its mutual flag is raised when the user also
        // follows back.
        if (Follows.ContainsKey(followInfo.Id)) {
            if (isEachOther) {
                Follows[followInfo.Id].IsEachOther = true;
            }
        } else {
            // FightTime is stamped with server time only for new follows made with isStage equal
            // to 1.
            if (isStage == 1)
                followInfo.FightTime = DataController.Instance.ServerNow;

            Follows.Add(followInfo.Id, followInfo);
        }

        // A user who becomes a follow is removed from Strangers, reached through
        // DataController.Instance.Player.
        if (DataController.Instance.Player.Strangers.ContainsKey(followInfo.Id)) {
            DataController.Instance.Player.Strangers.Remove(followInfo.Id);
        }
    }

    public bool FindFollowNickName(string nickName) {
        // Exact, case-sensitive match against every followed user's NickName.
        return Follows.Where(I => I.Value.NickName.Equals(nickName)).Count() > 0;
    }

    public void AddFollowerUser(FollowInfo followInfo) {
        // A duplicate id is ignored and the stored follower is kept.
        if (!Followers.ContainsKey(followInfo.Id))
            Followers.Add(followInfo.Id, followInfo);
    }

    public void SetGachaSchedule(JsonData jsonData) {
        for (int i = 0; i < jsonData.Count; i++) {
            GachaScheduleInfo gs = new GachaScheduleInfo();
            gs.InitSchedule(jsonData[i]);
            _gachaScheduleList.Add(gs);
        }
    }

    public int GetOpenedEventGachaScheduleId() {
        // Returns the ScheduleId of the first schedule, in list order, that is open at server
        // time, or -1 if none is.
        DateTime now = DataController.Instance.ServerNow;

        for (int i = 0; i < _gachaScheduleList.Count; i++) {
            GachaScheduleInfo gs = _gachaScheduleList[i];
            if (gs.IsPossible(now)) {
                return gs.ScheduleId;
            }
        }

        return -1;
    }

    public int GetEventGachaBannerIndex() {
        // Takes the banner from the first schedule only, and returns 0 when none are loaded.
        if (_gachaScheduleList.Count > 0) {
            return _gachaScheduleList[0].BannerIndex;
        } else {
            return 0;
        }
    }

    // 서버에 응답하지 않을 개연성이 있으므로
    // 일차적으로 로컬 데이터를 이용한 판단을 한다.
    // 주의 : 궁극적으로는 서버에 물어서 결정해야 하는 부분이다!
    public bool IsEventGachaOpen() {
        DateTime now = DataController.Instance.ServerNow;

        for (int i = 0; i < _gachaScheduleList.Count; i++) {
            GachaScheduleInfo gs = _gachaScheduleList[i];
            return gs.IsPossible(now);
        }

        // 등록되지 않은 경우 항상 오픈 상태로 간주
        return true;
    }

    // 닫힐 때까지 남은 시간을 초단위로 반환
    public int GetLeftSecondsToEventGachaClose() {
        // Starts at -1, so an empty list returns -1. Otherwise the largest value any schedule's
        // GetLeftSecondsToClose reports is kept.
        int nearestLeftSeconds = -1;
        DateTime now = DataController.Instance.ServerNow;

        for (int i = 0; i < _gachaScheduleList.Count; i++) {
            GachaScheduleInfo gs = _gachaScheduleList[i];
            int leftSeconds = gs.GetLeftSecondsToClose(now);
            if (nearestLeftSeconds == -1 || nearestLeftSeconds < leftSeconds) {
                nearestLeftSeconds = leftSeconds;
            }
        }

        return nearestLeftSeconds;

    }

    public void SetActSchedule(JsonData jsonData) {
        for (int i = 0; i < jsonData.Count; i++) {
            ActScheduleInfo scheduleInfo = new ActScheduleInfo();
            scheduleInfo.InitSchedule(jsonData[i]);
            _actScheduleList.Add(scheduleInfo);
        }
    }

    // 서버에 응답하지 않을 개연성이 있으므로
    // 일차적으로 로컬 데이터를 이용한 판단을 한다.
    // 주의 : 궁극적으로는 서버에 물어서 결정해야 하는 부분이다!
    public bool IsActOpen(int actId) {
        // A schedule counts only if its ActId matches and the player's VIP Grade is at most the
        // schedule's VipGrade. Example: Grade 3 against VipGrade 2 is skipped. VipInfo must be set
        // before this call.
        DateTime now = DataController.Instance.ServerNow;

        for (int i = 0; i < _actScheduleList.Count; i++) {
            ActScheduleInfo scheduleInfo = _actScheduleList[i];
            if (scheduleInfo.ActId != actId) {
                continue;
            }
            if (VipInfo.Grade > scheduleInfo.VipGrade) {
                continue;
            }

            if (scheduleInfo.IsPossible(now)) {
                return true;
            }
        }

        return false;
    }

    // 이후 열릴 때까지 남은 시간을 초단위로 반환
    public int GetLeftSecondsToNextActOpen(int actId) {
        // Uses the same ActId and VIP filter as IsActOpen. Negative results are ignored and the
        // smallest non-negative wait is kept; -1 means no matching schedule reported one.
        int nearestLeftSeconds = -1;
        DateTime now = DataController.Instance.ServerNow;

        for (int i = 0; i < _actScheduleList.Count; i++) {
            ActScheduleInfo scheduleInfo = _actScheduleList[i];
            if (scheduleInfo.ActId != actId) {
                continue;
            }
            if (VipInfo.Grade > scheduleInfo.VipGrade) {
                continue;
            }
            int leftSeconds = scheduleInfo.GetLeftSecondsToNextOpen(now);
            if (leftSeconds >= 0) {
                if (nearestLeftSeconds == -1 || nearestLeftSeconds > leftSeconds) {
                    nearestLeftSeconds = leftSeconds;
                }
            }
        }

        return nearestLeftSeconds;
    }

    // 닫힐 때까지 남은 시간을 초단위로 반환
    public int GetLeftSecondsToActClose(int actId) {
        // Uses the same ActId and VIP filter. -1 means no schedule matched; otherwise the largest
        // value GetLeftSecondsToClose reports among the matches is kept.
        int nearestLeftSeconds = -1;
        DateTime now = DataController.Instance.ServerNow;

        for (int i = 0; i < _actScheduleList.Count; i++) {
            ActScheduleInfo scheduleInfo = _actScheduleList[i];
            if (scheduleInfo.ActId != actId) {
                continue;
            }
            if (VipInfo.Grade > scheduleInfo.VipGrade) {
                continue;
            }

            int leftSeconds = scheduleInfo.GetLeftSecondsToClose(now);
            if (nearestLeftSeconds == -1 || nearestLeftSeconds < leftSeconds) {
                nearestLeftSeconds = leftSeconds;
            }
        }

        return nearestLeftSeconds;
    }
}
