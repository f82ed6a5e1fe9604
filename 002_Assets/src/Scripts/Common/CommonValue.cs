/*
 * Holds game-wide tuning numbers, content ids, session flags and small helpers, all static, so no
 * instance is needed. The helpers do several jobs: they map sound and reward types to asset names
 * and localized text, and they test LitJson objects for keys. They also sort player monster lists
 * by a chain of keys, clear two VIP shop flags after 18:00 server time, and check whether a
 * monster meets level, reinforce and rating limits. Most fields are public static and not
 * readonly, so they also serve as shared mutable state. CheckVipRefresh reads and writes the VIP
 * flags declared here, and IsPvpWin and EnemyRank are plain storage that any caller can set and
 * read. The nested enums give fixed numeric codes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using LitJson;

public class CommonValue
{
    /// <summary>
    /// 미니게임 최대 재화 획득 수
    /// </summary>
    public static int MaximumMiniGameCombo = 120;

    // 크리 확률
    public static int DefaultCriticalChance = 0;
    // 크리 회피
    public static int DefaultCriticalResist = 0;
    // 크리 데미지
    public static int DefaultCriticalDamage = 150;
    // 명중률
    public static int DefaultAttackAccuracy = 100;
    // 회피율 
    public static int DefaultAttackDodge = 0;

    /// <summary>
    /// 상대의 Hp 증가 배율
    /// </summary>
    public static float HpMultiplierForPvp = 5f;
    public static int MaxTranscendenceLevel = 99;
    /// <summary>
    /// CanRenewalMonster tests ReinforceLevel against the literal 5 rather than reading this field,
    /// so changing one does not change the other.
    /// </summary>
    public static int MaxReinforceLevel = 5;
    public static int SoulStoneRewardForFirstActClear = 5;
    public static int SoulStoneForResetTryCount = 10;
    public static int MultiplierForLevelUp = 50;

    public static int SoulStoneForPremiumGacha = 30;
    public static int SoulStoneForMultiPremiumGacha = 300;

    public static int SoulPointForSoulPointGacha = 200;
    public static int SoulPointForMultiSoulPointGacha = 2000;

    public static int GoldOneGacha = 10000;
    /// <summary>
    /// Derived at type initialization: 9 * 10000 = 90000. Static initializers run in declaration
    /// order, so GoldOneGacha must stay above this line; if it were moved below, it would still be
    /// 0 here and this field would become 0.
    /// </summary>
    public static int GoldMultyGacha = 9 * GoldOneGacha;

    public static int SoulStoneForContinue = 10;
    public static int DefaultSoulStoneForShop = 5;
    public static int SoulStoneForBpRecovery = 20;
    /// <summary>
    /// Unlike most neighbours this is const: 3600 seconds is one hour. Const values are copied into
    /// calling code at compile time rather than read at runtime.
    /// </summary>
    public const int FreeMineSeconds = 3600;
    public const int MaxDailyFreeMineCount = 5;
    public static int SoulStoneForAddTeamCost = 20;
    public const int MiningGoldPrice = 5000;

    public static int MaxMonsterCount = 24;

    #region Tutorial Const

    /// <summary>
    /// Act and stage ids are kept as strings here, while the index fields further down are ints, so
    /// comparisons must use the matching type.
    /// </summary>
    public static string FirstActId = "1000100";
    public static string PvpActId = "1050100";

    public static string FirstStageId = "2000101";

    public static string TutorialActId = "1000000";
    public static string FirstTutorialStageId = "2000001";
    public static string SecondTutorialStageId = "2000002";
    public static string ThirdTutorialStageId = "2000003";
    public static string FourthTutorialStageId = "2000004";

    public static int MinimumTeamLevelForTrainingRoom = 12;
    public static int MinimumTeamLevelForTechnical = 13;
    public static int MinimumTeamLevelForAdvent = 15;
    public static int MinimumTeamLevelForPvp = 10;
    public static int PvpLastRank = 0;
    public static int MinimumTeamLevelForGoAndStop = 7;
    public static int MinimumTeamLevelForAutoPlay = 5;
    public static int MinimumTeamLevelForDailyDungeon = 0;

    #endregion Tutorial Const

	#region Difficult Monster Start Index
	public static int _baseTutorialCharIndex = 1005; //초보 
	public static int _baseTutorialCharIndex1 = 8;  //초보 
	public static int _baseTutorialCharIndex2 = 9; //힐러 
	public static int _baseTutorialEquipIndex = 10; //장비 
	
	public static int _reinforceMat = 122; //차지 변경
	
	public static int _baseTutorialFormationIndex = 1;//진형 
	public static int _baseHowToDeck1 = 4; //일렉 _ 초보 
	public static int _baseHowToDeck2 = 1002;//불 _ 초보 
	
	public static int _baseTutorialFragment = 1002;
	
	public static int _baseSkillLevelUpCharIndx = 401; 
	public static int _baseLevelUpMat = 616;
	
	public static int _baseEvolveBaseCharacterIndex = 453; 
	public static int _evolveMatCharacterIndex = 452; 
	
	public static int _levelUpTutorialCharIndex0 = 501;
	public static int _baseEquipTutorialCharIndex= 401;
	#endregion


	#region Evolve Equipment Tutorial

	/// <summary>
	/// Declared uint, unlike the int indices above, which matches the uint key that
	/// SetPvpRewardIcon casts to when indexing EquipmentInfos.
	/// </summary>
	public static uint _baseEquipmentIndex = 1;
	#endregion


	public static float DamageReduceWhenTankerOnDefenceMode = 0.9f;
    public static float DamageReduceWhenOthersOnDefenceMode = 0.95f;

    public static int RewardQuestId = -1;
    public static int AuthShowQuestId = -1;

    public static int teamLevelPlusFollowCount = 5;
    public static int baseFollowCount = 15;

    public static int PvpVictoryBattlePointReward = 50;
    public static int PvpLoseBattlePointReward = 25;
    public static float AdditionalLevelUpBonus = 0.3f;
    public static string SecurityErrorCode = "SEC000X";
    public static string JsonKey_Contents = "contents";
    public static string JsonKey_ResultCode = "result_code";
    public static string JsonKey_ErrorCode = "error_code";
    public static string ErrorCode_Normal = "0";
    public static string ActiveMethodName_LoadScene = "LoadScene";

    /// <summary>
    /// Each is a power of two, so several can be OR-ed into one int mask, e.g. BaseStat | Equip = 1
    /// | 8 = 9, and tested bit by bit.
    /// </summary>
    public const int MonsterStatInformationBaseStat = 1;
    public const int MonsterStatInformationReinforce = 2;
    public const int MonsterStatInformationTranscdence = 4;
    public const int MonsterStatInformationEquip = 8;
    public const int MonsterStatInformationFormation = 16;
    public const int MonsterStatInformationRelation = 32;

    /// <summary>
    /// Session-wide flags with no reset in this class except in CheckVipRefresh, which clears
    /// GetVipHonorItem and GetVipNormalItem and sets CheckVipRefreshCheck.
    /// </summary>
    public static bool CheckVipRefreshCheck = false;
    public static bool GetVipHonorItem = false;
    public static bool GetEquipItem = false;
    public static bool GetVipNormalItem = false;
    public static bool GetEquip = false;
    public static bool GetPvpStoreItem = false;
    public static bool GetRandomStoreItem = false;
    public static bool isLobbyPlaceMent = false;
    public static bool isShopClickPlaceMent = false;
    public static bool isGachClickPlaceMent = false;
    public static bool isTeamLevelPlaceMent = false;
    public static bool GetFollow = false;
    public static bool GetFollower = false;

    public static int _followFightFriendShipPoint = 20;
    public static int _eatchOtherFriendShipFightPoint = 30;
    public static int _followFightCollTime = 12;
    public static int _eatchOtherFightCollTime = 6;
    public static int _strangerFightCollTime = 6;
    public static int _followerPageIndex = -1;
    public static int _vipNormalShopGrade = 11;
    /// <summary>
    /// Has no initializer, so it is 0 until something assigns it.
    /// </summary>
    public static int _vipHonorItemBuyPossibleGrade;

    public static string GetErrorMessageTitle(string messagePrefix)
    {
        // Builds the localization key by appending Title to the prefix, e.g. prefix Pvp gives
        // PvpTitle.
        return LangaugeController.Instance.GetText(messagePrefix + "Title");
    }

    public static string GetErrorMessageContents(string messagePrefix, int errorCode)
    {
        // The key is prefix + Contents_ + code, e.g. prefix Pvp and code 3 give PvpContents_3, so
        // each error code shown needs its own matching key.
        return LangaugeController.Instance.GetText(messagePrefix + "Contents_" + errorCode);
    }

    /// <summary>
    /// Maps a clip type to an asset file name; several UI types share UI_main. Any type not listed
    /// falls to the default, which returns the literal DontAudioType rather than null.
    /// </summary>
    public static string GetSoundFileName(AudioClipType type)
    {
        switch (type)
        {
            case AudioClipType.Button:
                return "UI_main";

            case AudioClipType.PopupClose:
                return "UI_main";
            case AudioClipType.PopupOpen:
                return "UI_main";
            
            case AudioClipType.ChooseEnemy:
                return "Enemy_choose";
            case AudioClipType.BottomButton:
                return "UI_main";
            case AudioClipType.ShopOpen:
                return "UI_store";

            case AudioClipType.CharacterEnchant:
                return "SFX_Inchant";
            case AudioClipType.CharacterEnchantSuccess:
                return "SFX_InchantSuccess";
            case AudioClipType.CharacterEnchantFail:
                return "SFX_Inchantfail";
            case AudioClipType.GachaDoorKnock:
                return "SFX_door_knock";
            case AudioClipType.GachaDoorOpen:
                return "SFX_door_open";
                
            case AudioClipType.GachaDoorReady:
                return "SFX_door_ready";
            case AudioClipType.GachaDoorShow:
                return "SFX_door_drop";
            case AudioClipType.GachaShowCharacter:
                return "SFX_soul";
            case AudioClipType.BattleAttackButton:
                return "UI_battle";
            case AudioClipType.BattleSkill:
                return "Skill_ready";
            case AudioClipType.BattleSkillCutIn:
                return "SFX_cut_in";
            case AudioClipType.BattleWin:
                return "Bgm_Win";
            case AudioClipType.BattleLose:
                return "Bgm_lose";
            case AudioClipType.BattleResultCharacterLevelUp:
                return "Sfx_level_up";
            case AudioClipType.BattleResultTeamLevelUp:
                return "Sfx_team level_up";
            case AudioClipType.GachaEpik:
                return "SFX_epik";
            case AudioClipType.GachaRare:
                return "SFX_rare";
            case AudioClipType.GachaLegend:
                return "SFX_legend";

            case AudioClipType.EvolveEnd:
                return "SFX_evolution_end";
            case AudioClipType.EvolveBubble:
                return "SFX_bubble";
            case AudioClipType.EvolveDDong:
                return "SFX_soul_2";
            case AudioClipType.EvolveDDongLight:
                return "SFX_soul_2 light";
            case AudioClipType.EvolveCombine:
                return "SFX_combine";

            case AudioClipType.DimeShow:
                return "skill_dime_1";
            case AudioClipType.DimeFly:
                return "skill_dime_2";
            case AudioClipType.DimeDrop:
                return "skill_dime_3";
            case AudioClipType.Xml:
                return "Mawang";
            case AudioClipType.EquipComposeDDock:
                return "Skill_fall_01";
            case AudioClipType.UiSub:
                return "UI_sub";
            case AudioClipType.ItemGetSound:
                return "ItemGetSound";
            default:
                return "DontAudioType";
        }
    }

    /// <summary>
    /// Plays a voice line only when the language is Korean and returns silently for any other. The
    /// clip name is voice_ plus the index, e.g. index 12 looks up voice_12. A missing clip logs an
    /// error and plays nothing, and delay is passed to AudioController unchanged.
    /// </summary>
    public static void PlayVoiceSound(string voiceSoundIndex, float delay = 0f, AudioType audioType = AudioType.Effect)
    {
        if(LangaugeController.Instance._langaugeType != LangaugeType.Kor)
        {
            return;
        }

        AudioClip audioClip = ResourceController.Instance.GetVoiceClip("voice_" + voiceSoundIndex);
        if (audioClip == null)
        {
            Debug.LogError("voice audioClip notfound voiceIndex : " + voiceSoundIndex);
            return;
        }
        AudioController._instance.Play(audioType, audioClip, delay, true, 1f);
    }

    /// <summary>
    /// Backing stores for IsPvpWin and EnemyRank. The properties add no checks, so they behave like
    /// public fields.
    /// </summary>
    private static bool _isPvpWin = false;
    public static int EnemyRank { get { return _enemyRank; } set { _enemyRank = value; } }
    private static int _enemyRank = 0;

    public static bool IsPvpWin
    {
        get { return _isPvpWin; }
        set { _isPvpWin = value; }
    }
    public static float dialogBgmVolume = 0.5f;

    public static void SetPvpRewardIcon(UISprite sprite, StoreInfo storeItemInfo, out string itemName)
    {
        // itemName is set to empty first so the out parameter is assigned on every path, including
        // unknown reward types and unmatched coupon types.
        itemName = string.Empty;

        switch (storeItemInfo.rewardType)
        {
            case RewardType.Monster:
            {
                // Monster and MonsterPuzzle share the thumbnail. ThumbIndex is zero-padded to
                // three digits, e.g. 7 becomes Thumb_007, and the atlas is chosen by the same
                // index. The puzzle case only appends a suffix to the name.
                var monster = DataController.Instance.Monsters[storeItemInfo.index];
                string thumbName = "Thumb_" + monster.ThumbIndex.ToString("000");
                sprite.atlas = ResourceController.Instance.GetMonsterThumbAtlas(monster.ThumbIndex);
                sprite.spriteName = thumbName;
                itemName = monster.Name;
                break;
            }
            case RewardType.MonsterPuzzle:
            {
                var monster = DataController.Instance.Monsters[storeItemInfo.index];
                string thumbName = "Thumb_" + monster.ThumbIndex.ToString("000");
                sprite.atlas = ResourceController.Instance.GetMonsterThumbAtlas(monster.ThumbIndex);
                sprite.spriteName = thumbName;
                itemName = monster.Name + " 조각";
                break;
            }
            case RewardType.EquipmentPuzzle:
            {
                // Equipment is looked up by the index cast to uint and then by key 1. Both
                // equipment cases use the same icon, and the puzzle case adds the name suffix.
                var equipment = DataController.Instance.EquipmentInfos[(uint)storeItemInfo.index][1];
                string thumbName = "EquipThumb_" + equipment.IconIndex.ToString("000");
                sprite.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.EquipmentThumb);
                sprite.spriteName = thumbName;
                itemName = equipment.Name + " 조각";
                break;
            }
            case RewardType.Formation:
            {
                var formation = DataController.Instance.Formations[storeItemInfo.index];
                string thumbName = "Formation_" + formation.SpriteIndex.ToString("000");
                sprite.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Formation);
                sprite.spriteName = thumbName;
                itemName = formation.Name;
                break;
            }
            case RewardType.Equipment:
            {
                var equipment = DataController.Instance.EquipmentInfos[(uint)storeItemInfo.index][1];
                string thumbName = "EquipThumb_" + equipment.IconIndex.ToString("000");
                sprite.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.EquipmentThumb);
                sprite.spriteName = thumbName;
                itemName = equipment.Name;
                break;
            }
            case RewardType.GachaCoupon:
            {
                string cardName = string.Empty;
                string cardGrade = string.Empty;

                // The reward index is reused as a GachaType. A type not listed leaves cardName and
                // cardGrade empty, so the sprite gets the Common atlas with an empty sprite name.
                switch ((GachaType)storeItemInfo.index)
                {
                    case GachaType.COUPON_2_4:
                        cardName = "Card_2_4";
                        cardGrade = "2~4";
                        break;
                    case GachaType.COUPON_3:
                        cardName = "Card_3";
                        cardGrade = "3";
                        break;
                    case GachaType.COUPON_3_5:
                        cardName = "Card_3_5";
                        cardGrade = "3~5";
                        break;
                    case GachaType.COUPON_4:
                        cardName = "Card_4";
                        cardGrade = "4";
                        break;
                    case GachaType.COUPON_4_5:
                        cardName = "Card_4_5";
                        cardGrade = "4~5";
                        break;
                    case GachaType.COUPON_5:
                        cardName = "Card_5";
                        cardGrade = "5";
                        break;
                    case GachaType.EVENT_KEY:
                        cardName = "Card_Event_1";
                        cardGrade = "Event";
                        break;
                }

                sprite.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
                StringBuilder builder = new StringBuilder();
                // The grade text fills the first format item of the localized GachaCardName
                // string, e.g. COUPON_3_5 inserts 3~5.
                itemName = builder.AppendFormat(LangaugeController.Instance.GetText("GachaCardName"), cardGrade).ToString();
                sprite.spriteName = cardName;
                break;
            }
            default:
                // Unknown reward types clear both atlas and sprite name, so no icon from an
                // earlier use of this sprite stays visible.
                sprite.atlas = null;
                sprite.spriteName = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Returns true only for a LitJson object that holds the key; null, arrays and scalar values
    /// give false. The IsObject test comes first so that non-object data is never treated as a
    /// dictionary.
    /// </summary>
    public static bool JsonDataContainsKey(JsonData data, string key)
    {
        if (data == null || !data.IsObject)
        {
            return false;
        }

        IDictionary dictionary = data as IDictionary;
        if (dictionary == null)
        {
            return false;
        }

        return dictionary.Contains(key);
    }

    /// <summary>
    /// Compares two monsters key by key: the first key where they differ decides, later keys only
    /// break ties, and a tie on every key gives 0. A positive result means mon1 has the larger
    /// value, except for Type and Attribute, whose sign is flipped. Example with Level then Rare:
    /// levels 10 and 10 tie, ratings 5 and 4 give 1, so mon1 ranks ahead.
    /// </summary>
    private static int Compare(PlayerMonsterInfo mon1, PlayerMonsterInfo mon2, params SortType[] sortTypes)
    {
        foreach (SortType sortType in sortTypes)
        {
            int result = GetSortValue(mon1, sortType).CompareTo(GetSortValue(mon2, sortType));
            if (result == 0)
            {
                continue;
            }

            if (sortType == SortType.Type || sortType == SortType.Attribute)
            {
                result = -result;
            }
            return result;
        }
        return 0;
    }

    /// <summary>
    /// An in-place quicksort over arr[left..right] that puts elements Compare ranks greater first.
    /// Numeric keys therefore end up highest first, while Type and Attribute, negated in Compare,
    /// end up lowest first. Each pass moves low past items ranked above the pivot and high past
    /// items ranked below it, swaps the out-of-place pair, then recurses on both sides. The sort is
    /// not stable, so equal items can change order.
    /// </summary>
    public static void QuicksortDec(List<PlayerMonsterInfo> arr, int left, int right, params SortType[] sortTypes)
    {
        int low = left;
        int high = right;
        // The middle element is copied into a local before any swap, so the pivot stays the same
        // object even when its slot moves.
        PlayerMonsterInfo pivot = arr[(left + right) / 2];

        while (low <= high)
        {
            while (Compare(arr[low], pivot, sortTypes) > 0)
            {
                low++;
            }
            while (Compare(arr[high], pivot, sortTypes) < 0)
            {
                high--;
            }
            // At worst the inner scans stop at the pivot itself, since it compares equal to
            // itself. This check keeps crossed indexes from swapping.
            if (low <= high)
            {
                PlayerMonsterInfo temp = arr[low];
                arr[low] = arr[high];
                arr[high] = temp;
                low++;
                high--;
            }
        }

        // After the loop high is below low, and each side recurses only if it still holds two or
        // more elements.
        if (left < high)
        {
            QuicksortDec(arr, left, high, sortTypes);
        }
        if (low < right)
        {
            QuicksortDec(arr, low, right, sortTypes);
        }
    }

    /// <summary>
    /// Maps a monster to the int key for one sort type. None and Attack both use TotalDamage. Like
    /// turns favorites into 1 and others into 0, so favorites come first under QuicksortDec. Any
    /// unlisted type returns 0, which makes it a tie for every pair.
    /// </summary>
    public static int GetSortValue(PlayerMonsterInfo monsterInfo, SortType sortType)
    {
        switch (sortType)
        {
            case SortType.None:
            case SortType.Attack:
                return monsterInfo.TotalDamage;
            case SortType.Attribute:
                return (int)monsterInfo.MainAttribute;
            case SortType.New:
                // New uses the Id converted to an int, so larger Ids sort first.
                return CommonDataTypeExtension.ToInt(monsterInfo.Id);
            case SortType.Hp:
                return monsterInfo.TotalHp;
            case SortType.Level:
                return monsterInfo.Level;
            case SortType.Like:
                return monsterInfo.IsFavorite ? 1 : 0;
            case SortType.Rare:
                return monsterInfo.Rating;
            case SortType.Type:
                return (int)monsterInfo.MonsterType;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Sorts the given list in place and returns the same instance, not a copy. The order follows
    /// QuicksortDec, with highest values first for most keys, whatever the method name suggests.
    /// </summary>
    public static List<PlayerMonsterInfo> LowToHigh(List<PlayerMonsterInfo> list, params SortType[] sortTypes)
    {
        // An empty list must return early: right would be -1, and reading the pivot at arr[0]
        // would throw.
        if (list.Count == 0)
        {
            return list;
        }
        QuicksortDec(list, 0, list.Count - 1, sortTypes);
        return list;
    }

    /// <summary>
    /// Clears the two VIP shop flags once per session, when the player logged in before 18:00 and
    /// server time has since reached 18:00. E.g. a login at 10:00 with server time 18:05 clears
    /// them and sets CheckVipRefreshCheck, so later calls return at once. A login at 19:00 never
    /// clears them. Only hours are compared, not dates.
    /// </summary>
    public static void CheckVipRefresh()
    {
        if (CheckVipRefreshCheck)
        {
            return;
        }
        if (DataController.Instance.Player.LoginAt.Hour >= 18)
        {
            return;
        }
        if (DataController.Instance.ServerNow.Hour >= 18)
        {
            GetVipHonorItem = false;
            GetVipNormalItem = false;
            CheckVipRefreshCheck = true;
        }
    }

    /// <summary>
    /// True only when the monster is at its max level, has a ReinforceLevel of at least 5, and has
    /// a rating no lower than the last form in its evolution chain. Example: level 60 of max 60,
    /// reinforce 5 and rating 5, with a final form rated 5, gives true; with rating 4 it gives
    /// false.
    /// </summary>
    public static bool CanRenewalMonster(string id)
    {
        PlayerMonsterInfo monster = DataController.Instance.Player.Monsters[id];
        if (monster.Level < monster.MaxLevel)
        {
            return false;
        }
        if (monster.ReinforceLevel < 5)
        {
            return false;
        }

        int lastEvolveIndex = DataController.Instance.Monsters[monster.Index].GetLastEvolveMonsterIndex();
        int lastEvolveRating = DataController.Instance.Monsters[lastEvolveIndex].Rating;
        return monster.Rating >= lastEvolveRating;
    }

    /// <summary>
    /// Each value is a distinct power of two, though listed out of numeric order, so values can be
    /// OR-ed into one int mask, e.g. SOUL_STONE_MONTHLY | PACKAGE_1 is 1 | 8 = 9.
    /// </summary>
    public enum AutoCheckValueType
    {
        SOUL_STONE_MONTHLY = 1,
        SOUL_STONE_ONLY_ONE_TYPE_1 = 2,
        SOUL_STONE_ONLY_ONE_TYPE_2 = 4,
        PACKAGE_1 = 8,
        PACKAGE_2 = 16,
        PACKAGE_3 = 32,
        SPECIAL_1 = 32768,
        SPECIAL_2 = 65536,
        SOCIAL_REGISTRATION = 128,
        FIRST_GACHA_BONUS = 256,
        FIRST_SOULSTONE_BUY_BONUS_PRODUCT_1 = 512,
        FIRST_SOULSTONE_BUY_BONUS_PRODUCT_2 = 1024,
        FIRST_SOULSTONE_BUY_BONUS_PRODUCT_3 = 2048,
        FIRST_SOULSTONE_BUY_BONUS_PRODUCT_4 = 4096,
        FIRST_SOULSTONE_BUY_BONUS_PRODUCT_5 = 8192,
        FIRST_SOULSTONE_BUY_BONUS_PRODUCT_6 = 16384,
    }

    public enum OSType
    {
        Android = 1,
        iOS = 2,
    }

    public enum QuestStatus
    {
        Closed = 0,
        New = 1,
        OnDoing = 2,
        HaveReward = 3,
        Clear = 4,
    }

    /// <summary>
    /// Values are explicit and have gaps, so an int cast from outside may match no member.
    /// </summary>
    public enum QuestType
    {
        //팀 편성
        SetDeck = 1,
        //레벨 업
        LevelUp = 2,
        //강화하기
        Reinforce = 3,
        //진화하기
        Evolution = 4,
        //뽑기
        Gacha = 7,

        //훈련소
        TrainingRoom = 14,

        //퍼즐 모으기
        CollectingPuzzle = 15,

        //퍼즐 보상 모으기
        GetPuzzleReward = 16,
        //스킬 강화
        SkillUp = 17,
        //진형 강화
        Formation = 18,

        //스테이지 클리어
        StageClear = 100,
    }

    public enum PvpActionType
    {
        BasicAttack = 0,
        ActiveSkill = 1,
        SkipTurn = 2
    }

    /// <summary>
    /// None and NONE share -1, so both names stand for the same value. Members are written out of
    /// numeric order, but every number is explicit.
    /// </summary>
    public enum TutorialType
    {
        None = -1,
        NONE = -1,
        HowToEnterBattle = 0,
        HowToSetDeck = 1,
        HowToLevelUp = 2,
        HowToEvolve = 3,
        HowToReinforce = 4,
        HowToPremiumGacha = 5,

        //나머지 L 
        HowToEnterSpeicalAct = 13, //특별스테이지 가는 방법 알려줌
        HowToEquipItem = 9, //아이템 장비하는 방법 알려줌
        HowToSetFormation = 10,//진형 장비하는 방법 알려줌

        HowToEnterPuzzleBattle = 11,

        //6-2
        HowToTraning = 14,

        //훈련소 튜토리얼 2
        HowToEnterBattle1 = 15,
        HowToEnterBattle2 = 16,

        //6-1
        HowToBasicAttack = 100, //튜토리얼 _ 일반공격
        HowToTargeting = 101,// 튜토리얼 _ 타겟팅하기
        HowToSkipTurn = 102,//튜토리얼 _ 턴스킵
        HowToActivateSkill_1 = 103, // 튜토리얼 _ 스킬발동 : 밑줄
        HowToActivateSkill_2 = 104, //튜토리얼 _ 스킬발동 : 팀버프
        HowToActivateSkill_3 = 105, //튜토리얼 _ 스킬발동 : 적 공격
        HOW_TO_SWITCH_CHAPTER = 12,
        HOW_TO_ENTER_BATTLE_01_02 = 6,
        HOW_TO_ENTER_BATTLE_01_03 = 7,
        HOW_TO_ADD_TEAM_COST = 8,

        HowToSetDeck1 = 17,                    //일렉 진화체 세팅
        HowToFragment = 18,                    //코인 던전 튜토리얼
        HowToSoulPointGacha = 19,                //월궁부속석 뽑기 튜토리얼
        HowToSkillLevelUp = 20,                //스킬 레벨 업 튜토리얼
        HowToSetDeck2 = 21,                    //도전의 탑 등에서 초보를 세팅 하기 위해 추가

        //6-10
        //장비 튜토리얼
        HowToEquip = 40,

        //6-10
        //장비 강화 튜토리얼
        HowToEquipUpgrade = 41,

        // 7-15
        HowToGetQuestReward = 200,
    }

    /// <summary>
    /// A public, non-readonly list kept in the written order, so any code can change its contents
    /// at runtime.
    /// </summary>
    public static List<int> HowToGetQuestRewardTutorialIds = new List<int>
    {
        3000110,
        3000103,
        3000101,
        3000114,
        3000115,
        3000105,
        3000107,
        3000104,
        3000106,
        3000113,
        3000116,
        3000117,
        3000205,
        3000207,
        3000308,
        3000312,
        3000313,
    };
}
