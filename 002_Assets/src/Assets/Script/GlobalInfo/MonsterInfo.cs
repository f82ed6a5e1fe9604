/*
 * Holds one monster instance's own state: owner, master index, experience, skill and reinforce
 * levels, a transcendence string and equipped items. Descriptive values such as name, rating and
 * stat ranges are read from DataController.Instance.Monsters at that index on each access. Level
 * is derived from experience through a per-monster curve. Base HP and damage are interpolated by
 * level between the master minimum and maximum, and totals add the stored enhancement and
 * equipment bonuses. InitMonsterInfo must run before use, because it creates the equipment map and
 * sets the transcendence string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UniLinq;

public class MonsterInfo
{
    protected Owner _owner;
    /// <summary>
    /// These S2Int fields are converted to and from int in the property accessors below.
    /// </summary>
    protected S2Int _index;
    protected S2Int _experience;
    protected S2Int _reinforceLevel;
    protected S2Int _skillLevel;
    protected S2Int _damageEnhanced;
    protected S2Int _hpEnhanced;
    protected Dictionary<EquipmentType, EquipmentInstance> _equipments;
    protected string _transcedence;

    protected S2Int _damageByEquipped;
    protected S2Int _hpByEquipped;
    protected S2Int _criticalChanceByEquipped;
    protected S2Int _criticalResistByEquipped;
    protected S2Int _criticalDamageByEquipped;
    protected S2Int _attackAccuracyByEquipped;
    protected S2Int _attackDodgeByEquipped;

    protected static int[] _reinforceDamageStats = { 5, 5, 5, 5, 10 };
    protected static int[] _reinforceHpStats = { 5, 5, 5, 5, 10 };
    /// <summary>
    /// Per-point damage bonuses in six rows of three. They are matched in row order to the 18
    /// two-digit values in the transcendence string.
    /// </summary>
    protected static int[,] TranscendenceDamageStats =
    {
        {1, 2, 3}, {2, 3, 4}, {3, 4, 5}, {4, 5, 6}, {5, 6, 7}, {5, 6, 8}
    };

    /// <summary>
    /// The HP counterpart, with the same 6-by-3 layout and order.
    /// </summary>
    protected static int[,] TranscendenceHpStats =
    {
        {5, 8, 12}, {7, 10, 15}, {9, 12, 17}, {11, 15, 20}, {13, 18, 25}, {15, 20, 30}
    };
    /// <summary>
    /// GoldForTranscendence indexes this by Rating minus one, clamped to 0..5.
    /// </summary>
    protected static int[] _goldForTranscendence = { 5000, 10000, 20000, 30000, 40000, 50000 };

    /// <summary>
    /// Rows are Rating minus one (0..5) and columns are the current ReinforceLevel (0..4);
    /// GoldForReinforce clamps both.
    /// </summary>
    protected static int[,] _goldForReinforce =
    {
        {40, 400, 900, 1600, 2500},   {200, 800, 1800, 3200, 5000},
        {300, 1200, 2700, 4800, 7500},  {800, 3200, 7200, 12800, 20000},    
        {1000, 4000, 9000, 16000, 25000},    {1800, 7200, 16200, 28800, 45000}
    };

    /// <summary>
    /// Chosen by the master ExperienceTableType, which scales the whole experience curve in
    /// GetExpbyLevel. A type outside 0..5 throws IndexOutOfRangeException.
    /// </summary>
    protected static float[] _expTableFactors = { 5f, 7.5f, 10f, 12.5f, 15f, 20f };
    public Owner Owner
    {
        get { return _owner; }
    }

    public MonsterInfo()
    {

    }
    public virtual void InitMonsterInfo(Owner owner, JsonData initData)
    {

    }
    public virtual void InitMonsterInfoByLevel(Owner owner, int index, int level, int skillLevel, int reinforcedLevel)
    {
        // Index is set first so that GetExpbyLevel reads this monster's MaxLevel and experience
        // table when converting the level to experience. The remaining fields are then set by
        // InitMonsterInfo.
        Index = index;
        InitMonsterInfo(owner, index, GetExpbyLevel(level), skillLevel, reinforcedLevel, "000000000000000000000000000000000000");
    } 
    public virtual void InitMonsterInfo(Owner owner, int index, int exp, int skillLevel, int reinforcedLevel, string transcedence = "000000000000000000000000000000000000")
    {
        _owner = owner;
        // Index must be assigned before CurrentExperience, because the experience setter clamps
        // against GetExpbyLevel(MaxLevel) of the current index. The default transcendence string
        // is 36 digits, the 18 two-digit pairs that the transcendence readers expect.
        Index = index;
        SkillLevel = skillLevel;
        CurrentExperience = exp;
        ReinforceLevel = reinforcedLevel;
        // A new map is created each time, so re-initializing drops any equipped items.
        _equipments = new Dictionary<EquipmentType, EquipmentInstance>();
        Transcedence = transcedence;
        UpdateEnhanceValue();
    }
    /// <summary>
    /// Does nothing here. Init, Renewal and Evolve all call it after changing index, experience or
    /// reinforce level, so an override runs at each of those points.
    /// </summary>
    public virtual void UpdateEnhanceValue()
    {

    } 
    public void Renewal(MonsterRenewalType renewalType)
    {
        List<MonsterRenewalInfo> renewalInfo;
        // Takes the first renewal option for the current index whose DivergeIndex equals the
        // renewal type; First throws if none matches. Experience and reinforce level reset, and
        // the new index's GetCount rises by one. NewSkill also resets SkillLevel to 1, while
        // Inherit keeps it.
        renewalInfo = DataController.Instance.MonsterRenewalInfos[Index];
        Index = renewalInfo.Where(I => I.DivergeIndex == (int)renewalType).First().EvolvedCharacterIndex;
        CurrentExperience = 0;
        ReinforceLevel = 0;
        UpdateEnhanceValue();
        DataController.Instance.Monsters[Index].GetCount++;
        switch (renewalType)
        {
            case MonsterRenewalType.Inherit:
                break;
            case MonsterRenewalType.NewSkill:
                SkillLevel = 1;
                break;
        }
    }

    public void Evolve()
    {
        // Moves to the master EvolveTo index and resets experience and reinforce level. Skill
        // level, transcendence and equipment are kept. The new index's GetCount is then
        // incremented.
        CurrentExperience = 0;
        Index = EvolveTo;
        ReinforceLevel = 0;
        UpdateEnhanceValue();
        DataController.Instance.Monsters[Index].GetCount++;
    }

    public int GetStatByLevel(int level, int min, int max)
    {
        // Linear interpolation from min at level 1 to max at MaxLevel, truncated and clamped. For
        // example, min 100, max 1000, MaxLevel 50 and level 25 give 100 + 900*24/49 = 540.8, which
        // becomes 540.
        return Mathf.Clamp((int)(min + (max - min) * (level - 1f) / (MaxLevel - 1f)), min, max);
    }
    public int GetHpByLevel(int level)
    {
        return GetStatByLevel(level, MinHp, MaxHp);
    }
    public int GetDamageByLevel(int level)
    {
        return GetStatByLevel(level, MinDamage, MaxDamage);
    }
    public virtual int GetDamageByReinforce(int monsterLevel, int reinforceLevel)
    {
        reinforceLevel = Mathf.Clamp(reinforceLevel, 0, 5);
        // Reinforce levels 1 to 4 add 5% each, and level 5 jumps to 30%; the level is clamped to
        // 0..5. With level damage 540, reinforce 3 gives floor(540*15/100) = 81 and reinforce 5
        // gives 162.
        int reinforceFactor = reinforceLevel > 4 ? 30 : 5 * reinforceLevel;
        return Mathf.FloorToInt(GetDamageByLevel(monsterLevel) * reinforceFactor / 100f);
    }
    public virtual int GetHpByReinforce(int monsterLevel, int reinforceLevel)
    {
        reinforceLevel = Mathf.Clamp(reinforceLevel, 0, 5);
        // Uses the same percentage steps as damage, applied to the HP for the level.
        int reinforceFactor = reinforceLevel > 4 ? 30 : 5 * reinforceLevel;
        return Mathf.FloorToInt(GetHpByLevel(monsterLevel) * reinforceFactor / 100f);
    }

    public virtual int GetDamageByTranscedence(string transcedence)
    {
        int damageAdded = 0;
        for (int i = 0; i < 6 * 3; ++i)
        {
            // Each of the 18 two-digit pairs, parsed with ToInt, is multiplied by its table cell.
            // A string starting 02 then 01, with later pairs 00, gives 1*2 + 2*1 = 4 extra damage.
            // The string must be at least 36 characters long.
            damageAdded += TranscendenceDamageStats[i / 3, i % 3] * transcedence.Substring(i * 2, 2).ToInt();
        }
        return damageAdded;
    }
    public virtual int GetHpByTranscedence(string transcedence)
    {
        int hpAdded = 0;
        for (int i = 0; i < 6 * 3; ++i)
        {
            // Same walk over the HP table: that same 02, 01 start gives 5*2 + 8*1 = 18 extra HP.
            hpAdded += TranscendenceHpStats[i / 3, i % 3] * transcedence.Substring(i * 2, 2).ToInt();
        }
        return hpAdded;
    }

    public int GetExpbyLevel(int level)
    {
        level = Mathf.Clamp(level, 1, MaxLevel);
        // The level is clamped to 1..MaxLevel, then exp = round(factor *
        // round(((level-1)*50/49)^2.5)). Level 1 is always 0, level 2 with factor 5 is
        // 5*round(1.05) = 5, and level 11 with factor 10 is 10*round(332.6) = 3330. Because of the
        // clamp, MaxLevel+1 returns the same value as MaxLevel.
        return Mathf.RoundToInt(_expTableFactors[ExperienceTableType] * Mathf.RoundToInt(Mathf.Pow(Mathf.Clamp(level - 1, 0, MaxLevel - 1) * 50f / 49f, 2.5f)));
    }   
    public int GetLevelByExp(int experience)
    {
      

        // Experience at or above the MaxLevel threshold is handled first. At i = MaxLevel the
        // loop's lower and upper bounds are equal, so that case would never match inside the loop.
        if (experience >= GetExpbyLevel(MaxLevel))
        {
            return MaxLevel;
        }
        for (int i = 1; i <= MaxLevel; i++)
        {
            if (experience >= GetExpbyLevel(i) && experience < GetExpbyLevel(i + 1))
            {
                return Mathf.Clamp(i, 1, MaxLevel);
            }
        }
        // Reached only for experience below GetExpbyLevel(1), that is, negative values.
        return 1;
    }   
    public float GetExpProgress(int experience)
    {
        int level = GetLevelByExp(experience);
      
        if (level < MaxLevel)
        {
            // Fraction of the way from the current level's threshold to the next one. With factor
            // 5, level 1 spans 0 to 5 experience, so 3 experience gives 0.6.
            return (experience - GetExpbyLevel(level)) / (float)(GetExpbyLevel(level + 1) - GetExpbyLevel(level));
        }
        return 1f; 
    }

    public int TranscedenceLevel
    {
        get
        {
            // Sum of the 18 two-digit values in the transcendence string.
            int totalLevel = 0;
            for (int i = 0; i < 6 * 3; ++i)
            {
                totalLevel += Transcedence.Substring(i * 2, 2).ToInt();
            }
            return totalLevel;
        }
    }   
    public string Transcedence
    {
        get
        {
            return _transcedence;
        }
        set
        {
            _transcedence = value;
        }
    }

    public int DamageByEquipped
    {
        get { return _damageByEquipped; }
        set { _damageByEquipped = value; }
    }

    public int HpByEquipped
    {
        get { return _hpByEquipped; }
        set { _hpByEquipped = value; }
    }

    public virtual int CriticalChanceByEquipped
    {
        get { return _criticalChanceByEquipped; }
        set { _criticalChanceByEquipped = value; }
    }

    public virtual int CriticalResistByEquipped
    {
        get { return _criticalResistByEquipped; }
        set { _criticalResistByEquipped = value; }
    }

    public virtual int CriticalDamageByEquipped
    {
        get { return _criticalDamageByEquipped; }
        set { _criticalDamageByEquipped = value; }
    }

    public virtual int AttackAccuracyByEquipped
    {
        get { return _attackAccuracyByEquipped; }
        set { _attackAccuracyByEquipped = value; }
    }

    public virtual int AttackDodgeByEquipped
    {
        get { return _attackDodgeByEquipped; }
        set { _attackDodgeByEquipped = value; }
    }

    public float ExpProgress
    {
        get
        {
            // Same calculation as GetExpProgress, applied to this instance's own experience and
            // level.
            if (Level < MaxLevel)
            {
                return (CurrentExperience - GetExpbyLevel(Level)) / (float)(GetExpbyLevel(Level + 1) - GetExpbyLevel(Level));
            }
            return 1f; // 100%
        }
    }
    public int Level
    {
        get
        {
            // Same search as GetLevelByExp over the stored experience. It is recomputed on every
            // read, with up to MaxLevel calls to GetExpbyLevel.
            if (CurrentExperience >= GetExpbyLevel(MaxLevel))
            {
                return MaxLevel;
            }
            for (int i = 1; i <= MaxLevel; i++)
            {
                if (_experience >= GetExpbyLevel(i) && _experience < GetExpbyLevel(i + 1))
                {
                    return Mathf.Clamp(i, 1, MaxLevel);
                }
            }
            return 1;
        }
    }    
    public int CurrentExperience
    {
        get
        {
            return _experience;
        }
        set
        {
            // Clamps to 0..GetExpbyLevel(MaxLevel), so Index must already point at the right
            // master entry when this is set.
            _experience = Mathf.FloorToInt(Mathf.Clamp(value, 0, GetExpbyLevel(MaxLevel)));
        }
    }    
    public int HpEnhanced
    {
        get { return _hpEnhanced; }
        set { _hpEnhanced = value; }
    }    
    public int DamageEnhanced
    {
        get { return _damageEnhanced; }
        set { _damageEnhanced = value; }
    }
    public int TotalHpEnhanced
    {
        // Stored enhancement plus equipment bonus; TotalHp adds the level-based HP on top of this.
        get { return HpEnhanced + HpByEquipped; }
    }
    public int TotalDamageEnhanced
    {
        get { return DamageEnhanced + DamageByEquipped; }
    }

    public int IsTrash
    {
        get
        {
            return DataController.Instance.Monsters[_index].IsTrash;
        }
    }
    public virtual int MonsterGroup
    {
        get
        {
            return DataController.Instance.Monsters[_index].MonsterGroup;
        }
    }
    public string Name
    {
        get
        {
            return DataController.Instance.Monsters[_index].Name;
        }
    }
    public int Rating
    {
        get
        {
            return DataController.Instance.Monsters[_index].Rating;
        }
    }
    public MonsterAttribute SubAttribute
    {
        get
        {
            return DataController.Instance.Monsters[_index].SubAttribute;
        }
    } 
    public MonsterType CharacterType
    {
        get
        {
            return DataController.Instance.Monsters[_index].MonsterType;
        }
    }   
    public int MaxLevel
    {
        get
        {
            return DataController.Instance.Monsters[_index].MaxLevel;
        }
    }  
    public int MinHp
    {
        get
        {
            return DataController.Instance.Monsters[_index].MinHp;
        }
    }
    public int MaxHp
    {
        get
        {
            return DataController.Instance.Monsters[_index].MaxHp;
        }
    }    
    public int MinDamage
    {
        get
        {
            return DataController.Instance.Monsters[_index].MinDamage;
        }
    }   
    public int MaxDamage
    {
        get
        {
            return DataController.Instance.Monsters[_index].MaxDamage;
        }
    }
    public SkillInfo LeaderSkill
    {
        get
        {
            return DataController.Instance.Monsters[_index].LeaderSkill;
        }
    }
    public SkillInfo ActiveSkill
    {
        get
        {
            return DataController.Instance.Monsters[_index].ActiveSkill;
        }
    }
    public int FollowerAdditionalGoldPercentage
    {
        get
        {
            return DataController.Instance.Monsters[_index].FollowerAdditionalGoldPercentage;
        }
    }
    public virtual int SkillLevel
    {
        get
        {
            return _skillLevel;
        }
        set
        {
            _skillLevel = value;
        }
    }  
    public int TeamCost
    {
        get
        {
            return DataController.Instance.Monsters[_index].TeamCost;
        }
    } 
    public int GrowthType
    {
        get
        {
            return DataController.Instance.Monsters[_index].GrowthType;
        }
    } 
    public int ExperienceTableType
    {
        get
        {
            return DataController.Instance.Monsters[_index].ExperienceTableType;
        }
    } 
    public int RewardExperience
    {
        get
        {
            return DataController.Instance.Monsters[_index].RewardExperience;
        }
    }
    public int RewardGold
    {
        get
        {
            return DataController.Instance.Monsters[_index].RewardGold;
        }
    } 
    public int EvolveTo
    {
        get
        {
            return DataController.Instance.Monsters[_index].EvolveTo;
        }
    }    
    public bool IsRenewal
    {
        get
        {
            return DataController.Instance.Monsters[_index].IsRenewal;
        }
    }    
    public int EvolveGroup
    {
        get
        {
            return DataController.Instance.Monsters[_index].EvolveGroup;
        }
    }    
    public int GetCount
    {
        get
        {
            return DataController.Instance.Monsters[_index].GetCount;
        }
    }    
    public int KillCount
    {
        get
        {
            return DataController.Instance.Monsters[_index].KillCount;
        }
    }    
    public int IngredientsForEvolve
    {
        get
        {
            return DataController.Instance.Monsters[_index].IngredientsForEvolve;
        }
    }   
    public int GoldForEvolve
    {
        get
        {
            return DataController.Instance.Monsters[_index].GoldForEvolve;
        }
    }  
    public int ReinforceLevel
    {
        get
        {
            return _reinforceLevel;
        }
        set
        {
            _reinforceLevel = value;
        }
    }
    public int GoldForTranscendence
    {
        // Rating 3 costs 20000; any rating above 6 uses the last entry, 50000.
        get { return _goldForTranscendence[Mathf.Clamp(Rating - 1, 0, 5)]; }
    }
    public int GoldForReinforce
    {
        // Rating 2 at reinforce level 3 costs 3200; reinforce levels of 4 or more read the last
        // column.
        get { return _goldForReinforce[Mathf.Clamp(Rating - 1, 0, 5), Mathf.Clamp(ReinforceLevel, 0, 4)]; }
    }
    public Dictionary<EquipmentType, EquipmentInstance> Equipments
    {
        get { return _equipments; }
    }

    public virtual List<BossSkillInfo> Patterns
    {
        // Here the getter returns null and the setter discards the value.
        get
        {
            return null;
        }
        set
        {

        }
    }
    public int ThumbCoverIndex
    {
        get
        {
            return DataController.Instance.Monsters[_index].ThumbCoverIndex;
        }
    }
    public virtual int BaseCriticalChance
    {
        get
        {
            return DataController.Instance.Monsters[_index].BaseCriticalChance;
        }
    }
    public virtual int BaseCriticalResist
    {
        get
        {
            return DataController.Instance.Monsters[_index].BaseCriticalResist;
        }
    }
    public virtual int BaseCriticalDamage
    {
        get
        {
            return DataController.Instance.Monsters[_index].BaseCriticalDamage;
        }
    }
    public virtual int BaseAttackAccuracy
    {
        get
        {
            return DataController.Instance.Monsters[_index].BaseAttackAccuracy;
        }
    }

    public virtual int BaseAttackDodge
    {
        get
        {
            return DataController.Instance.Monsters[_index].BaseAttackDodge;
        }
    }

    public virtual int TotalCriticalChance
    {
        get
        {
            // Master base value plus the stored equipment bonus; each other Total combat stat
            // below follows the same pattern.
            return BaseCriticalChance + CriticalChanceByEquipped;
        }
    }

    public virtual int TotalCriticalResist
    {
        get
        {
            return BaseCriticalResist + CriticalResistByEquipped;
        }
    }

    public virtual int TotalCriticalDamage
    {
        get
        {
            return BaseCriticalDamage + CriticalDamageByEquipped;
        }
    }

    public virtual int TotalAttackAccuracy
    {
        get
        {
            return BaseAttackAccuracy + AttackAccuracyByEquipped;
        }
    }

    public virtual int TotalAttackDodge
    {
        get
        {
            return BaseAttackDodge + AttackDodgeByEquipped;
        }
    }
    public virtual int BaseHp
    {
        get
        {
            // Recomputes Level, and through it the experience curve, on every read.
            return GetHpByLevel(Level);
        }
    }    
    public virtual int TotalHp
    {
        get
        {
            return BaseHp + TotalHpEnhanced;
        }
    }   
    public virtual int BaseDamage
    {
        get
        {
            return GetDamageByLevel(Level);
        }
    }
    public virtual int TotalDamage
    {
        get
        {
            return BaseDamage + TotalDamageEnhanced;
        }
    }
    #region Battle Values
    /// <summary>
    /// These battle properties have fixed defaults here: turn 0, no rewards, IsLast true, weight 1,
    /// and zero damage reduction and defence.
    /// </summary>
    public virtual int TurnForNextAction
    {
        get { return 0; }
        set { }
    }
    public virtual List<RewardInfo> RewardInfos
    {
        get 
        {
            return null;
        }
        set
        {

        }
    }
    public virtual bool IsLast
    {
        get
        {
            return true;
        }

    }

    public virtual int Weight
    {
        get
        {
            return 1;
        }

    }

    public virtual int CutInIndex
    {
        get
        {
            return DataController.Instance.Monsters[_index].CutInIndex;
        }
    }
    public virtual int Index
    {
        // Changing Index repoints every master-table property, MaxLevel included, without
        // rescaling the stored experience.
        get { return _index; }
        set { _index = value; }
    }
    public virtual int CurrentIndex
    {
        get { return 0; }
        set { }
    }
    public virtual int OrderIndex
    {
        get
        {
            return DataController.Instance.Monsters[_index].OrderIndex;
        }
    }
    public virtual int SpriteSize
    {
        get { return 0; }
        set { }
    }
    public virtual float DamageReduce
    {
        get { return 0; }
    }
    public virtual int ThumbIndex
    {
        get
        {
            return DataController.Instance.Monsters[_index].ThumbIndex;
        }
    }
    public virtual int SpriteIndex
    {
        get
        {
            return DataController.Instance.Monsters[_index].SpriteIndex;
        }
    }
    public virtual int SpiritIndex
    {
        get
        {
            return DataController.Instance.Monsters[_index].SpiritIndex;
        }
    }
    public virtual int MonsterSpriteSheetIndex
    {
        get
        {
            return DataController.Instance.Monsters[_index].MonsterSpriteSheetIndex;
        }
    }
    public virtual int SpiritSpriteSheetIndex
    {
        get
        {
            return DataController.Instance.Monsters[_index].SpiritSpriteSheetIndex;
        }
    }
    public virtual MonsterAttribute MainAttribute
    {
        get
        {
            return DataController.Instance.Monsters[_index].MainAttribute;
        }
    }
    public virtual MonsterType MonsterType
    {
        get
        {
            return DataController.Instance.Monsters[_index].MonsterType;
        }
    }
    public virtual MonsterRace MonsterRace
    {
        get
        {
            return DataController.Instance.Monsters[_index].MonsterRace;
        }
    }
    public virtual int Defence
    {
        get
        {
            return 0;
        }
    }
    public virtual AttackMoveType AttackMoveType
    {
        get
        {
            return DataController.Instance.Monsters[_index].AttackMoveType;
        }
    }
    public virtual int AttackEffectIndex
    {
        get
        {
            return DataController.Instance.Monsters[_index].AttackEffectIndex;
        }
    }
    public virtual int AuraIndex
    {
        get
        {
            return DataController.Instance.Monsters[_index].AuraIndex;
        }
    }

    public int CurrentSkillMaxLevel
    {
        get
        {
            // Returns 0 when the master entry has no active skill; otherwise returns the master
            // value.
            if (ActiveSkill == null)
            {
                return 0;
            }
            return DataController.Instance.Monsters[_index].CurrentSkillMaxLevel;
        }
    }

    #endregion
    public bool Equip(EquipmentInstance equipment)
    {
        // Equipment whose CharacterType is neither this monster's type nor All is logged and not
        // stored. Otherwise it replaces whatever occupies that equipment slot.
        if (equipment.CharacterType != MonsterType && equipment.CharacterType != global::MonsterType.All)
        {
            Debug.LogError("DontEquip : " + equipment.CharacterType + " / " + MonsterType + " / " + equipment.Index + " / " + Index);
            return true;
        }
     
        if (_equipments.ContainsKey(equipment.Type))
        {
            _equipments[equipment.Type] = equipment;
        }
        else
        {
            _equipments.Add(equipment.Type, equipment);
        }
        return true;
    }   
    public bool IsPossibleEquipment(EquipmentInstance equipment)
    {
        // The same type test Equip applies, without storing anything.
        return equipment.CharacterType == global::MonsterType.All || equipment.CharacterType == MonsterType;
    }
    public bool HasEquip(EquipmentType type)
    {
        // Returns false when the slot has no entry or when its entry is null.
        if (!_equipments.ContainsKey(type)) return false;
        if (_equipments.ContainsKey(type))
        {
            EquipmentInstance targetEquip = _equipments[type];
            if (targetEquip == null) return false;
        }
        return true;        
    }
}
