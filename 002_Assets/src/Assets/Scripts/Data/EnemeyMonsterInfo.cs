/*
 * Carries the combat stats of one enemy unit and the skill patterns it uses. It is filled in one
 * of three ways: from a monster JSON row; from the same row plus critical, accuracy and dodge
 * values; or from a PvP opponent's character row. In the PvP case, base stats come from a
 * PlayerMonsterInfo, and bonuses from reinforcement, transcendence, formation and equipment are
 * summed separately. TotalHp and TotalDamage add those bonuses to the base values.
 * EnemyMonsterSetInfo forwards its stat properties to one of these objects at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class EnemyMonsterInfo
{
    /// <summary>
    /// Numeric fields use S2Int, which converts implicitly to and from int, as the assignments and
    /// getters below show.
    /// </summary>
    private MonsterAttribute _attribute;
    private S2Int _hp;
    private S2Int _damage;
    private S2Int _defence;
    private S2Int _attackTrun;
    private S2Int _id;
    private S2Int _index;

    private S2Int _damageEnhanced; // 강화치가 추가된 공격력
    private S2Int _hpEnhanced; // 강화치가 추가된 체력

    private float _damageReduce; // 버프(진형)로 감소되는 피해

    private S2Int _cutInEffectIndex;
    private S2Int _spriteSize;

    /// <summary>
    /// The JSON row this instance was built from. EnemyMonsterSetInfo passes it to
    /// InitEnemyMonsterInfoForCommon to build fresh copies of a template.
    /// </summary>
    public JsonData backUp;

    private List<BossSkillInfo> _patterns; // 스킬 사용 패턴

    public EnemyMonsterInfo() { }
    public EnemyMonsterInfo(JsonData initData) 
    {
        backUp = initData;
        _index = initData["character_index"].ToInt();
        _id = initData["monster_id"].ToInt();
        _attribute = (MonsterAttribute)initData["attribute"].ToInt();
        _hp = initData["hp"].ToInt();
        TurnForNextAction = initData["attack_turn"].ToInt();
        _damage = initData["damage"].ToInt();
        _defence = initData["defence"].ToInt();
        CutInEffectIndex = initData["cut_in_effect_index"].ToInt();
        SpriteSize = initData["sprite_size"].ToInt();

        Patterns = new List<BossSkillInfo>();

        // The skills field counts as absent when its text is "null". Otherwise each entry becomes
        // a pattern, and the list is sorted by ascending Priority, keeping JSON order among equal
        // priorities.
        if (initData["skills"].ToString() != "null")
        {
            for (int i = 0; i < initData["skills"].Count; i++)
            {
                InitPattern(initData["skills"][i]);
            }

            Patterns = Patterns.OrderBy(l => l.Priority).ToList();
        }
    }

    public void InitEnemyMonsterInfoForCommon(JsonData initData) 
    {
        backUp = initData;
        _index = initData["character_index"].ToInt();
        _id = initData["monster_id"].ToInt();
        _attribute = (MonsterAttribute)initData["attribute"].ToInt();
        _hp = initData["hp"].ToInt();
        TurnForNextAction = initData["attack_turn"].ToInt();
        _damage = initData["damage"].ToInt();
        _defence = initData["defence"].ToInt();
        CutInEffectIndex = initData["cut_in_effect_index"].ToInt();
        SpriteSize = initData["sprite_size"].ToInt();

        Patterns = new List<BossSkillInfo>();

        // Zeroing before adding makes the result equal the JSON values, even when this instance
        // was initialized before.
        CriticalChanceByEquipped = 0;
        CriticalResistByEquipped = 0;
        CriticalDamageByEquipped = 0;
        AttackAccuracyByEquipped = 0;
        AttackDodgeByEquipped = 0;

        CriticalChanceByEquipped += initData["critical_chance"].ToInt();
        CriticalResistByEquipped += initData["critical_resist"].ToInt();
        CriticalDamageByEquipped += initData["critical_damage"].ToInt();
        AttackAccuracyByEquipped += initData["attack_accuracy"].ToInt();
        AttackDodgeByEquipped += initData["attack_dodge"].ToInt();

        if (initData["skills"].ToString() != "null")
        {
            for (int i = 0; i < initData["skills"].Count; i++)
            {
                InitPattern(initData["skills"][i]);
            }

            Patterns = Patterns.OrderBy(l => l.Priority).ToList();
        }
    }

    public void InitEnemyMonsterInfoForPvp(JsonData initData) 
    {
        _index = initData["character_index"].ToInt();
        // For PvP the id is the character's position. It is assigned before the PlayerMonsterInfo
        // call below, which builds its key from Id and _index.
        _id = initData["character_position"].ToInt();

        var character = new PlayerMonsterInfo(Owner.Enemy, Id + "_" + _index, Index, initData["experience"].ToInt(), initData["active_skill_level_1"].ToInt(), initData["reinforced_level"].ToInt(), initData["transcendence_value"].ToString());
        backUp = initData;

        SkillLevel = initData["active_skill_level_1"].ToInt();
        // The attribute comes from the shared monster table by character index rather than from
        // the row, and defence is fixed at 0.
        _attribute = DataController.Instance.Monsters[Index].MainAttribute;
        _hp = character.BaseHp;
        _damage = character.BaseDamage;
        _defence = 0;

        // Bonuses accumulate here in order: reinforcement, then transcendence, then formation and
        // equipment below. Base values stay separate so TotalHp and TotalDamage can add them.
        _hpEnhanced = character.GetHpByReinforce(character.Level, character.ReinforceLevel);
        _damageEnhanced = character.GetDamageByReinforce(character.Level, character.ReinforceLevel);

        _hpEnhanced = _hpEnhanced + character.GetHpByTranscedence(character.Transcedence);
        _damageEnhanced = _damageEnhanced + character.GetDamageByTranscedence(character.Transcedence);

        DamageReduce = 0;

        // The formation is applied only when the formation object and both its index and level are
        // present.
        if (initData["formation"].ToString() != "null" && initData["formation"]["formation_index"].ToString() != "null" && initData["formation"]["formation_level"].ToString() != "null")
        {
            int addDamage = 0;
            int addHp = 0;

            FormationInfo formation = new FormationInfo(string.Empty, initData["formation"]["formation_index"].ToInt(), initData["formation"]["formation_level"].ToInt());

            foreach (var property in formation.Properties)
            {
                switch (property.PropertyType)
                {
                    case PropertyType.IncreaseDamage:
                        addDamage += property.GetValue(formation.Level, formation.MaxLevel, character.BaseDamage);
                        break;
                    case PropertyType.IncreaseHp:
                        addHp += property.GetValue(formation.Level, formation.MaxLevel, character.BaseHp);
                        break;
                    case PropertyType.ReduceDamage:
                        // Damage reduction is computed on a base of 100 and stored as a fraction,
                        // so a property value of 15 adds 0.15.
                        DamageReduce += property.GetValue(formation.Level, formation.MaxLevel, 100) / 100f;
                        break;
                }
            }

            _damageEnhanced = _damageEnhanced + addDamage;
            _hpEnhanced = _hpEnhanced + addHp;
        }

        // When equipment is listed, the character's own equipment is cleared and replaced by the
        // listed items, and the five equipment stats are reset and summed over them. With no
        // equipment, those stats keep their current values.
        if (initData["equipment"].Count > 0)
        {
            character.Equipments.Clear();
            for (int i = 0; i < initData["equipment"].Count; i++)
            {
                uint equipIndex = initData["equipment"][i]["equip_index"].ToUInt();
                byte rating = initData["equipment"][i]["rating"].ToByte();

                character.Equip(new EquipmentInstance(0, DataController.Instance.EquipmentInfos[equipIndex][rating]));
            }

            CriticalChanceByEquipped = 0;
            CriticalResistByEquipped = 0;
            CriticalDamageByEquipped = 0;
            AttackAccuracyByEquipped = 0;
            AttackDodgeByEquipped = 0;

            foreach (KeyValuePair<EquipmentType, EquipmentInstance> e in character.Equipments)
            {
                _damageEnhanced = _damageEnhanced + e.Value.Atk;
                _hpEnhanced = _hpEnhanced + e.Value.Hp;
                CriticalDamageByEquipped += e.Value.CriDamage;
                CriticalChanceByEquipped += e.Value.Cri;
                CriticalResistByEquipped += e.Value.CriRegist;
                AttackAccuracyByEquipped += e.Value.Accuracy;
                AttackDodgeByEquipped += e.Value.Dodge;
            }
        }

        // PvP units get TurnForNextAction 1, no cut-in or sprite size, and an empty pattern list,
        // since no skills are read from this row.
        TurnForNextAction = 1;
        CutInEffectIndex = 0;
        SpriteSize = 0;

        Patterns = new List<BossSkillInfo>();
    }

    /// <summary>
    /// Parses one skill entry into a BossSkillInfo and appends it; the callers in this class sort
    /// Patterns afterwards.
    /// </summary>
    public void InitPattern(JsonData initData)
    {
        BossSkillInfo pattern = new BossSkillInfo();
        pattern.InitPattern(initData);
        Patterns.Add(pattern);
    }

    // 버프(진형)가 추가된 체력
    public int TotalHp
    {
        // During an AutoForPvp battle, the sum is scaled by CommonValue.HpMultiplierForPvp and
        // floored; for example, 1000 base plus 200 bonus with a multiplier of 1.5 gives 1800. With
        // no BattleLogic instance, the plain sum is used.
        get
        {
            if (BattleLogic.Instance != null && BattleLogic.Instance.CurrentPlayType == PlayType.AutoForPvp)
            {
                return Mathf.FloorToInt((BaseHp + _hpEnhanced) * CommonValue.HpMultiplierForPvp);
            }
            else
            {
                return BaseHp + _hpEnhanced;
            }
        }
    }

    public int SkillLevel { get; set; }

    public int CriticalDamageByEquipped
    {
        get;
        set;
    }

    public int CriticalChanceByEquipped
    {
        get;
        set;
    }

    public int CriticalResistByEquipped
    {
        get;
        set;
    }

    public int AttackAccuracyByEquipped
    {
        get;
        set;
    }

    public int AttackDodgeByEquipped
    {
        get;
        set;
    }

    // 버프(진형)가 추가된 공격력
    public int TotalDamage
    {
        get
        {
            // Unlike TotalHp, damage has no PvP multiplier.
            return BaseDamage + _damageEnhanced;
        }
    }

    // 원래 체력
    public int BaseHp
    {
        get
        {
            return _hp;
        }
    }

    // 버프(진형)로 감소되는 피해
    public float DamageReduce
    {
        get { return _damageReduce; }
        set { _damageReduce = value; }
    }

    // 원래 공격력
    public int BaseDamage
    {
        get
        {
            return _damage;
        }
    }

    // 방어력(미사용)
    public int Defence
    {
        get
        {
            return _defence;
        }
    }

    public MonsterAttribute MainAttribute
    {
        get { return _attribute; }
    }

    public List<BossSkillInfo> Patterns
    {
        get { return _patterns; }
        set { _patterns = value; }
    }

    public int TurnForNextAction
    {
        get { return _attackTrun; }
        set { _attackTrun = value; }
    }

    // unique 이미지 / 잠재의 이미지.
    public int SpriteSize
    {
        get { return _spriteSize; }
        set { _spriteSize = value; }
    }

    public int CutInEffectIndex
    {
        get { return _cutInEffectIndex; }
        set { _cutInEffectIndex = value; }
    }

    public int Id
    {
        get
        {
            return _id;
        }

        set
        {
            _id = value;
        }
    }

    public int Index
    {
        get
        {
            return _index;
        }

        set
        {
            _index = value;
        }
    }
}
