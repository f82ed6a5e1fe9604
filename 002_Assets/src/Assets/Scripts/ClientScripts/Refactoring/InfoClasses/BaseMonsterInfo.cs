using System.Linq;

/// <summary>
/// 몬스터 정보 클래스
/// </summary>
public class BaseMonsterInfo
{
    private S2Int _monsterSpriteIndex;
    private S2Int _thumbIndex;
    private S2Int _thumbCoverIndex;
    private S2Int _spiritIndex;
    private S2Int _auraIndex;
    private S2Int _attackEffectIndex;
    private S2Int _cutInIndex;

    private S2Int _monsterSpriteSheetIndex;
    private S2Int _spiritSpriteSheetIndex;

    private AttackMoveType _attackMoveType;
    private S2Int _howManyPuzzleNeed;

    private S2Int _index;
    private string _name;
    private S2Int _stars;

    private MonsterAttribute _mainAttribute;
    private MonsterAttribute _subAttribute;
    private MonsterType _type;
    private MonsterRace _race;

    private S2Int _maxLevel;

    private S2Int _minHp;
    private S2Int _maxHp;

    private S2Int _minDamage;
    private S2Int _maxDamage;

    private S2Int _monsterGroup;
    private int _leaderSkill;
    private int _activeSkill;

    private S2Int _teamCost;
    private S2Int _growthType;
    private S2Int _expTableType;

    private S2Int _rewardExperience;
    private S2Int _rewardGold;

    private S2Int _evolveTo;
    private S2Int _evolveOrder;
    private S2Int _evolveGroup;

    private S2Int _ingredientsForEvolve;
    private S2Int _goldForEvolve;

    private int _killCount;
    private int _getCount;
    private int _orderIndex;
    private int _isTrash;

    private bool _enableAsSoldier;
    private bool _isRenewal;

    /// <summary>
    /// 추가 보상 
    /// </summary>
    private S2Int _followerAdditionalGoldPercentage;

    private S2Int _criticalChance;
    private S2Int _criticalResist;
    private S2Int _criticalDamage;
    private S2Int _attackAccuracy;
    private S2Int _attackDodge;

    /// <summary>
    /// The fields read with int.Parse throw on a missing or non-numeric value. Name is left null
    /// for languages other than Kor and Eng.
    /// </summary>
    public BaseMonsterInfo(LitJson.JsonData initData)
    {
        _index = int.Parse(initData["character_index"].ToString());

        //몬스터 명
        if (LangaugeController.Instance._langaugeType == LangaugeType.Kor)
        {
            _name = initData["character_name"].ToString();
        }
        else if (LangaugeController.Instance._langaugeType == LangaugeType.Eng)
        {
            _name = initData["character_name_eng"].ToString();
        }
        
        //몬스터 등급 구하기
        _stars = int.Parse(initData["rating"].ToString());

        //몬스터 속성
        _mainAttribute = (MonsterAttribute)int.Parse(initData["main_attribute"].ToString());
        _subAttribute = (MonsterAttribute)int.Parse(initData["sub_attribute"].ToString());

        _type = (MonsterType)int.Parse(initData["character_type"].ToString());
        
        //몬스터 종족
        _race = (MonsterRace)int.Parse(initData["race"].ToString());

        //최대 레벨
        _maxLevel = int.Parse(initData["max_level"].ToString());

        //최소 체력
        _minHp = int.Parse(initData["min_hp"].ToString());

        //최대 체력
        _maxHp = int.Parse(initData["max_hp"].ToString());

        //최소 공격력
        _minDamage = int.Parse(initData["min_damage"].ToString());

        //최대 공격력
        _maxDamage = int.Parse(initData["max_damage"].ToString());

        //리더 스킬
        _leaderSkill = initData["leader_skill"].ToInt();

        //액티브 스킬
        _activeSkill = initData["active_skill_1"].ToInt();

        //팀 코스트
        _teamCost  = initData["cost"].ToInt();

        //경험치 증감 수치 타입
        _growthType = initData["growth_type"].ToInt();

        //경험치 테이블 타입
        _expTableType = initData["experience_table_type"].ToInt();

        //배틀 보상 경험치
        _rewardExperience = initData["reward_experience"].ToInt();
          
        //배틀 보상 골드
        _rewardGold = initData["reward_gold"].ToInt();

        //몬스터 처치 카운트 (도감)
        _killCount = initData["kill_count"].ToInt();
        
        //몬스터 획득 카운트 (도감)
        _getCount = initData["get_count"].ToInt();
        
        //진화 그룹 번호
        MonsterGroup = initData["evolution_group_id"].ToInt();

        // The evolution fields are not read from initData. EvolveTo -1 means no next form, because
        // the evolution methods treat only EvolveTo > 0 as having one.
        EvolveTo = -1;
        EvolveOrder = -1;
        EvolveGroup = -1;
        _isRenewal = false;
        _ingredientsForEvolve = 0;
        _goldForEvolve = 0;

        //스프라이트 인덱스
        SpriteIndex = initData["sprite_index"].ToInt();
        MonsterSpriteSheetIndex = initData["character_sheet_index"].ToInt();
        ThumbIndex = initData["thumb_index"].ToInt();
        SpiritSpriteSheetIndex = initData["spirit_sheet_index"].ToInt();
        SpiritIndex = initData["spirit_index"].ToInt();
        AuraIndex = initData["aura_index"].ToInt();

        //공격 모션 종류
        AttackMoveType = (AttackMoveType)initData["move_type"].ToInt();

        //경로에 있는 이펙트 오브젝트가 몇번째 오브젝트인지 판단하기 위해 사용.
        AttackEffectIndex = initData["attack_effect_index"].ToInt();

        //지존작전 캐릭터, 지존작전에서만 쓰임
        CutInIndex = initData["cut_in_index"].ToInt();

        //컴비네이션 퍼즐 조각 수
        HowManyPuzzleNeed = initData["character_piece_count"].ToInt();

        //몬스터 도감 정렬기준
        OrderIndex = initData["character_book_order"].ToInt();

        //몬스터 폐기 필드
        IsTrash = initData["istrash"].ToInt();

        //용병 가능 여부
        EnableAsSoldier = initData["is_soldier"].ToInt() == 0 ? true : false;
        
        //몬스터 팀 인벤토리의 몬스터 Overlay 이미지 (몬스터 얼굴만있는걸로.)
        ThumbCoverIndex = initData["thumb_cover_index"].ToInt();
        
        FollowerAdditionalGoldPercentage = initData["soldier_add_gold_rate"].ToInt();

        // Critical, accuracy and dodge stats always start from the CommonValue defaults, never
        // from the row data.
        BaseCriticalChance = CommonValue.DefaultCriticalChance;
        BaseCriticalResist = CommonValue.DefaultCriticalResist;
        BaseCriticalDamage = CommonValue.DefaultCriticalDamage;
        BaseAttackAccuracy = CommonValue.DefaultAttackAccuracy;
        BaseAttackDodge = CommonValue.DefaultAttackDodge;
    }

    /// <summary>
    /// Each size table has 7 entries. The common and battle tables hold the same values.
    /// </summary>
    private static int[] _commonTextureSize = new int[7]{ 45, 47, 50, 52, 55, 63, 47 };
    private static int[] _battleTextureSize = new int[7]{ 45, 47, 50, 52, 55, 63, 47 };
    private static int[] _enemyTexturesSize = new int[7]{ 34, 45, 50, 52, 55, 60, 45 };

    /// <summary>
    /// 용병 활성 비활성화 여부
    /// </summary>
    public bool EnableAsSoldier 
    { 
        get
        {
            return _enableAsSoldier;
        }
        set
        {
            _enableAsSoldier = value;
        }
    }

    /// <summary>
    /// 몬스터 진화 순번을 가셔온다.
    /// </summary>
    /// <returns></returns>
    public int GetEvolveOrder()
    {
        // EvolveTo values of 0 and -1 both count as no next form.
        if (EvolveTo > 0)
        {
            return EvolveOrder;
        }

        var tempEvolving = DataController.Instance.Monsters.Where(l => l.Value.EvolveTo == Index).ToList();

        if (tempEvolving.Count > 0)
        {
            return tempEvolving.First().Value.EvolveOrder + 1;
        }

        return 1;
    }

    /// <summary>
    /// 최종 진화 몬스터의 인덱스를 가져온다.
    /// </summary>
    /// <returns></returns>
    public int GetLastEvolveMonsterIndex()
    {
        var cIndex = Index;
        var cEvolveTo = EvolveTo;

        while (cEvolveTo > 0)
        {
            cIndex = cEvolveTo;
            cEvolveTo = DataController.Instance.Monsters[cIndex].EvolveTo;
        }

        return cIndex;
    }

    /// <summary>
    /// 몬스터 진화 가능 횟수를 가져온다.
    /// </summary>
    /// <returns></returns>
    public int GetHowManyTimesCanEvolve()
    {
        if (EvolveTo > 0)
        {
            var tempEvolving = DataController.Instance.Monsters.Count(l => l.Value.EvolveGroup == EvolveGroup);
            return tempEvolving;
        }
        else
        {
            var tempEvolving = DataController.Instance.Monsters.Where(l => l.Value.EvolveTo == Index).ToList();

            if (tempEvolving.Count > 0)
            {
                return tempEvolving.First().Value.GetHowManyTimesCanEvolve();
            }

            return 0;
        }
    }

    /// <summary>
    /// 몬스터 진화 그룹
    /// </summary>
    public int MonsterGroup
    {
        get
        {
            return _monsterGroup;
        }
        set
        {
            _monsterGroup = value;
        }
    }

    /// <summary>
    /// 몬스터 팀 인벤토리의 몬스터 Overlay 이미지 (몬스터 얼굴만있는걸로.)
    /// </summary>
    public int ThumbCoverIndex
    {
        get
        {
            return _thumbCoverIndex;
        }
        set
        {
            _thumbCoverIndex = value;
        }
    }

    /// <summary>
    /// 몬스터 기본 크리티컬 확률
    /// </summary>
    public int BaseCriticalChance 
    { 
        get
        {
            return _criticalChance;
        }
        set
        {
            _criticalChance = value;
        }
    }

    /// <summary>
    /// 몬스터 기본 크리티컬 저항
    /// </summary>
    public int BaseCriticalResist 
    { 
        get
        {
            return _criticalResist;
        }
        set
        {
            _criticalResist = value;
        }
    }

    /// <summary>
    /// 몬스터 기본 크리티컬 추가 대미지
    /// </summary>
    public int BaseCriticalDamage 
    { 
        get
        {
            return _criticalDamage;
        }
        set
        {
            _criticalDamage = value;
        }
    }

    /// <summary>
    /// 몬스터 기본 명중률
    /// </summary>
    public int BaseAttackAccuracy 
    { 
        get
        {
            return _attackAccuracy;
        }
        set
        {
            _attackAccuracy = value;
        }
    }

    /// <summary>
    /// 몬스터의 기본 회피율
    /// </summary>
    public int BaseAttackDodge 
    { 
        get
        {
            return _attackDodge;
        }
        set
        {
            _attackDodge = value;
        }
    }

    /// <summary>
    /// 현재 스킬 최대 레벨을 가져온다.
    /// </summary>
    public int CurrentSkillMaxLevel 
    {
        get
        {
            // A monster without an active skill has a skill max level of 0.
            if (ActiveSkill == null)
            {
                return 0;
            }

            // Integer division splits the skill max level evenly across the forms. MaxLevel 10
            // with 4 evolutions gives 10 / 5 = 2 per form, so order 3 returns 6. Any remainder is
            // dropped.
            return (GetEvolveOrder()) * (ActiveSkill.MaxLevel / (GetHowManyTimesCanEvolve() + 1));
        }
    }

    /// <summary>
    /// 몬스터 진화 순번
    /// </summary>
    public int EvolveOrder
    {
        get
        {
            return _evolveOrder;
        }
        set
        {
            _evolveOrder = value;
        }
    }

    /// <summary>
    /// 몬스터 진화 그룹
    /// </summary>
    public int EvolveGroup
    {
        get
        {
            return _evolveGroup;
        }
        set
        {
            _evolveGroup = value;
        }
    }

    /// <summary>
    /// 몬스터 폐기 필드
    /// </summary>
    public int IsTrash
    {
        get
        {
            return _isTrash;
        }
        set
        {
            _isTrash = value;
        }
    }

    /// <summary>
    /// 몬스터 도감에서 정렬을 위한 인덱스.
    /// </summary>
    public int OrderIndex
    {
        get
        {
            return _orderIndex;
        }
        set
        {
            _orderIndex = value;
        }
    }

    /// <summary>
    /// 지존작전 캐릭터 WINDOW_DI_AVATAR의 Texture. int로 Write.
    /// </summary>
    public int CutInIndex
    {
        get
        {
            return _cutInIndex;
        }
        set
        {
            _cutInIndex = value;
        }
    }

    /// <summary>
    /// 마을에서 몬스터 Sprite 적용을 위한 index. int로 Write.
    /// </summary>
    public int MonsterSpriteSheetIndex
    {
        get
        {
            return _monsterSpriteSheetIndex;
        }
        set
        {
            _monsterSpriteSheetIndex = value;
        }
    }

    /// <summary>
    /// 일관성을 위해 몬스터와 같은 방식을 사용. int로 Write.
    /// </summary>
    public int SpiritSpriteSheetIndex
    {
        get
        {
            return _spiritSpriteSheetIndex;
        }
        set
        {
            _spiritSpriteSheetIndex = value;
        }
    }

    /// <summary>
    /// 몬스터 스프라이트 이미지명. NGUI AtalsName.sp_monster_{0}. int로 데이터 작성.
    /// </summary>
    public int SpriteIndex
    {
        get
        {
            return _monsterSpriteIndex;
        }
        set
        {
            _monsterSpriteIndex = value;
        }
    }

    /// <summary>
    /// string Format 자체도 그렇지만, hex2.ID를 AtlasName.ap_thum_monster_{0}의 형태로 호출하게만들어서 ToString()을 원천적으로 막기 위함. int로 데이터 작성.
    /// </summary>
    public int ThumbIndex
    {
        get
        {
            return _thumbIndex;
        }
        set
        {
            _thumbIndex = value;
        }
    }

    /// <summary>
    /// 진화재료 아이콘 이미지 인덱스. (protein_{0}). int로 Write.
    /// </summary>
    public int SpiritIndex
    {
        get
        {
            return _spiritIndex;
        }
        set
        {
            _spiritIndex = value;
        }
    }

    /// <summary>
    /// 몬스터 오라 이미지 인덱스. int로 Write.
    /// </summary>
    public int AuraIndex
    {
        get
        {
            return _auraIndex;
        }
        set
        {
            _auraIndex = value;
        }
    }

    /// <summary>
    /// 공격타입 : 0(근접), 1(원거리, 투사체), 2(원거리, 직접 날라감), 3(원거리, 직접 선타겟 지정), 4(원거리, 적 진영 위까지)
    /// </summary>
    public AttackMoveType AttackMoveType
    {
        get
        {
            return _attackMoveType;
        }
        set
        {
            _attackMoveType = value;
        }
    }

    /// <summary>
    /// 몬스터 공격 이펙트의 index. 몬스터는 공격 상황에서 이펙트를 각기 달리 사용함. 경로 + 인덱스로 이펙트 호출.
    /// </summary>
    public int AttackEffectIndex
    {
        get
        {
            return _attackEffectIndex;
        }
        set
        {
            _attackEffectIndex = value;
        }
    }

    /// <summary>
    /// 몬스터의 고유 인덱스
    /// </summary>
    public int Index
    {
        get
        {
            return _index;
        }
    }

    /// <summary>
    /// 몬스터 이름
    /// </summary>
    public string Name
    {
        get
        {
            return _name;
        }
    }

    /// <summary>
    /// 몬스터 별 갯수
    /// </summary>
    public int Rating
    {
        get
        {
            return _stars;
        }
    }

    /// <summary>
    /// 몬스터 주 속성
    /// </summary>
    public MonsterAttribute MainAttribute
    {
        get
        {
            return _mainAttribute;
        }
    }

    /// <summary>
    /// 몬스터 부속성
    /// </summary>
    public MonsterAttribute SubAttribute
    {
        get
        {
            return _subAttribute;
        }
    }

    /// <summary>
    /// 몬스터 타입
    /// </summary>
    public MonsterType MonsterType
    {
        get
        {
            return _type;
        }
    }

    /// <summary>
    /// 몬스터 종족
    /// </summary>
    public MonsterRace MonsterRace
    {
        get
        {
            return _race;
        }
    }

    /// <summary>
    /// 몬스터 최대 레벨
    /// </summary>
    public int MaxLevel
    {
        get
        {
            return _maxLevel;
        }
    }

    /// <summary>
    /// 몬스터 최소 체력
    /// </summary>
    public int MinHp
    {
        get
        {
            return _minHp;
        }
    }

    /// <summary>
    /// 몬스터 최대 체력
    /// </summary>
    public int MaxHp
    {
        get
        {
            return _maxHp;
        }
    }

    /// <summary>
    /// 몬스터 최소 공격력
    /// </summary>
    public int MinDamage
    {
        get
        {
            return _minDamage;
        }
    }

    /// <summary>
    /// 몬스터 최대 공격력
    /// </summary>
    public int MaxDamage
    {
        get
        {
            return _maxDamage;
        }
    }
    
    /// <summary>
    /// 리더 스킬
    /// </summary>
    public SkillInfo LeaderSkill
    {
        get
        {
            // A skill id with no entry gives null instead of a lookup exception.
            if (DataController.Instance.Skills.ContainsKey(_leaderSkill) == false)
            {
                return null;
            }

            return DataController.Instance.Skills[_leaderSkill];
        }
    }

    /// <summary>
    /// 몬스터 액티브 스킬
    /// </summary>
    public SkillInfo ActiveSkill 
    {
        get
        {
            // As with LeaderSkill, an unknown id returns null. CurrentSkillMaxLevel relies on that
            // null.
            if (DataController.Instance.Skills.ContainsKey(_activeSkill) == false)
            {
                return null;
            }

            return DataController.Instance.Skills[_activeSkill];
        }
    }
    
    /// <summary>
    /// 팀 코스트
    /// </summary>
    public int TeamCost
    {
        get
        {
            return _teamCost;
        }
    }

    /// <summary>
    /// 경험치 증감 수치 타입
    /// </summary>
    public int GrowthType
    {
        get
        {
            return _growthType;
        }
    }

    /// <summary>
    /// 경험치 테이블 타입
    /// </summary>
    public int ExperienceTableType
    {
        get
        {
            return _expTableType;
        }
    }

    /// <summary>
    /// 배틀 보상 경험치
    /// </summary>
    public int RewardExperience
    {
        get
        {
            return _rewardExperience;
        }
    }
    
    /// <summary>
    /// 배틀 보상 골드
    /// </summary>  
    public int RewardGold
    {
        get
        {
            return _rewardGold;
        }
    }

    /// <summary>
    /// EvolveTo
    /// </summary>
    public int EvolveTo
    {
        get
        {
            return _evolveTo;
        }
        set
        {
            _evolveTo = value;
        }
    }

    public bool IsRenewal { 
        get
        {
            return _isRenewal;
        }
        set
        {
            _isRenewal = value;
        }
    }

    public int IngredientsForEvolve
    {
        get
        {
            return _ingredientsForEvolve;
        }
        set
        {
            _ingredientsForEvolve = value;
        }
    }

    public int GoldForEvolve
    {
        get
        {
            return _goldForEvolve;
        }
        set
        {
            _goldForEvolve = value;
        }
    }
    
    /// <summary>
    /// 몬스터 처치 카운트 (도감)
    /// </summary>
    public int KillCount
    {
        get
        {
            return _killCount;
        }
        set
        {
            _killCount = value;
        }
    }

    /// <summary>
    /// 몬스터 획득 카운트 (도감)
    /// </summary>
    public int GetCount
    {
        get
        {
            return _getCount;
        }
        set
        {
            _getCount = value;
        }
    }

    public int HowManyPuzzleNeed
    {
        get
        {
            return _howManyPuzzleNeed;
        }
        set
        {
            _howManyPuzzleNeed = value;
        }
    }

    public int FollowerAdditionalGoldPercentage
    {
        get
        {
            return _followerAdditionalGoldPercentage;
        }
        set
        {
            _followerAdditionalGoldPercentage = value;
        }
    }
    

}
