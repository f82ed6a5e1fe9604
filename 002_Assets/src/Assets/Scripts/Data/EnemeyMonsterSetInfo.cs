/*
 * Presents a sequence of enemy units to the battle as a single MonsterInfo. The list of
 * EnemyMonsterInfo objects is built either from one PvP character row or from a MonsterSet whose
 * entries are copied from template infos. CurrentIndex picks the active unit: every stat override
 * forwards to that unit, while sprite, race and model data are looked up in
 * DataController.Instance.Monsters by the active unit's Index. Advancing CurrentIndex switches all
 * of them to the next unit, and IsLast reports when no unit follows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class EnemyMonsterSetInfo : MonsterInfo
{
    /// <summary>
    /// Every forwarding property indexes this list with CurrentIndex, so CurrentIndex must stay
    /// between 0 and Count - 1.
    /// </summary>
    private List<EnemyMonsterInfo> _enemySet;
    private List<RewardInfo> _rewardInfos;
    private S2Int _monsterSetCode;
    private S2Int _currentIndex;
    private S2Int _position;

    public EnemyMonsterSetInfo(JsonData initData)
    {
        // The PvP set holds exactly one unit and no rewards.
        CurrentIndex = 0;
        Position = initData["character_position"].ToInt();

        RewardInfos = new List<RewardInfo>();

        EnemySet = new List<EnemyMonsterInfo>();
        EnemyMonsterInfo monsterInfo = new EnemyMonsterInfo();
        monsterInfo.InitEnemyMonsterInfoForPvp(initData);
        EnemySet.Add(monsterInfo);

        // InitMonsterInfo runs last because its Index argument resolves through
        // EnemySet[CurrentIndex], which is filled just above.
        InitMonsterInfo(Owner.Enemy, Index, 0, monsterInfo.SkillLevel, 0, "000000000000000000000000000000000000");
    }

    public EnemyMonsterSetInfo(Dictionary<int, EnemyMonsterInfo> datas, MonsterSet monster, JsonData initData)
    {
        // Sorting replaces the passed MonsterSet's list with a sorted copy, so the caller's object
        // also sees its entries in MonsterOrder.
        monster.Monsters = monster.Monsters.OrderBy(l => l.MonsterOrder).ToList();
        CurrentIndex = 0;
        EnemySet = new List<EnemyMonsterInfo>();

        EnemyMonsterInfo monsterInfo = null;

        for (int i = 0; i < monster.Monsters.Count; ++i)
        {
            monsterInfo = new EnemyMonsterInfo();
            // Each unit is a new instance rebuilt from the template's stored JSON, so changes to
            // one unit during battle do not touch the template in datas. A MonsterId missing from
            // datas makes the dictionary lookup throw.
            monsterInfo.InitEnemyMonsterInfoForCommon(datas[monster.Monsters[i].MonsterId].backUp);
            EnemySet.Add(monsterInfo);
            monsterInfo = null;
        }

        RewardInfos = new List<RewardInfo>();

        // At most one reward is read. Gold passes reward_value_2 as the third argument, the other
        // listed kinds pass 1, and any other reward type adds nothing.
        if (initData["reward"].ToString() != "null")
        {
            switch ((RewardType)initData["reward"]["reward_type"].ToInt())
            {
                case RewardType.Gold:
                    RewardInfos.Add(new RewardInfo(RewardType.Gold, initData["reward"]["reward_value_1"].ToInt(), initData["reward"]["reward_value_2"].ToInt()));
                    break;
                case RewardType.Monster:
                case RewardType.Candy:
                case RewardType.Item:
                case RewardType.Puzzle:
                case RewardType.Formation:
                    RewardInfos.Add(new RewardInfo((RewardType)initData["reward"]["reward_type"].ToInt(), initData["reward"]["reward_value_1"].ToInt(), 1));
                    break;
            }
        }

        // Called after EnemySet is filled, for the same reason as in the PvP constructor; the
        // first unit in MonsterOrder supplies Index.
        InitMonsterInfo(Owner.Enemy, Index, 0, 1, 0, "000000000000000000000000000000000000");
    }

    /// <summary>
    /// Set from character_position in the PvP constructor; the set constructor does not assign it.
    /// </summary>
    public int Position
    {
        get
        {
            return _position;
        }
        set
        {
            _position = value;
        }
    }

    public override int CurrentIndex
    {
        get { return _currentIndex; }
        set { _currentIndex = value; }
    }

    private List<EnemyMonsterInfo> EnemySet
    {
        get { return _enemySet; }
        set { _enemySet = value; }
    }

    public int MonsterSetCode
    {
        get { return _monsterSetCode; }
        set { _monsterSetCode = value; }
    }

    public override List<RewardInfo> RewardInfos
    {
        get { return _rewardInfos; }
        set { _rewardInfos = value; }
    }

    /// <summary>
    /// True on the final unit; for example, with three units it is true when CurrentIndex is 2. It
    /// is true from the start for the single PvP unit.
    /// </summary>
    public override bool IsLast
    {
        get { return CurrentIndex >= EnemySet.Count - 1; }
    }

    #region EnemyMonsterInfo
    public override int TotalHp
    {
        get { return EnemySet[CurrentIndex].TotalHp; }
    }

    public override float DamageReduce
    {
        get { return EnemySet[CurrentIndex].DamageReduce; }
    }

    public override int TotalDamage
    {
        get { return EnemySet[CurrentIndex].TotalDamage; }
    }

    public override int Index
    {
        get { return EnemySet[CurrentIndex].Index; }
    }

    public override int BaseHp
    {
        get { return EnemySet[CurrentIndex].BaseHp; }
    }

    public override int BaseDamage
    {
        get { return EnemySet[CurrentIndex].BaseDamage; }
    }

    public override int Defence
    {
        get { return EnemySet[CurrentIndex].Defence; }
    }

    public override MonsterAttribute MainAttribute
    {
        get { return EnemySet[CurrentIndex].MainAttribute; }
    }

    public override List<BossSkillInfo> Patterns
    {
        get { return EnemySet[CurrentIndex].Patterns; }
    }

    /// <summary>
    /// These setters write into the active unit only, so a changed turn count, sprite size, skill
    /// level or equipment stat does not carry over when CurrentIndex moves on.
    /// </summary>
    public override int TurnForNextAction
    {
        get { return EnemySet[CurrentIndex].TurnForNextAction; }
        set { EnemySet[CurrentIndex].TurnForNextAction = value; }
    }

    public override int CutInIndex
    {
        get { return EnemySet[CurrentIndex].CutInEffectIndex; }
    }

    // unique 이미지 / 잠재의 이미지.
    public override int SpriteSize
    {
        get { return EnemySet[CurrentIndex].SpriteSize; }
        set { EnemySet[CurrentIndex].SpriteSize = value; }
    }
    #endregion

    #region Monster Infos
    public override int MonsterGroup
    {
        // Static monster data is read from the shared table by the active unit's Index, not stored
        // per unit.
        get { return DataController.Instance.Monsters[EnemySet[CurrentIndex].Index].MonsterGroup; }
    }

    public override int SpriteIndex
    {
        get { return DataController.Instance.Monsters[EnemySet[CurrentIndex].Index].SpriteIndex; }
    }

    public override int SpiritIndex
    {
        get { return DataController.Instance.Monsters[EnemySet[CurrentIndex].Index].SpiritIndex; }
    }

    public override int MonsterSpriteSheetIndex
    {
        get { return DataController.Instance.Monsters[EnemySet[CurrentIndex].Index].MonsterSpriteSheetIndex; }
    }

    public override int SpiritSpriteSheetIndex
    {
        get { return DataController.Instance.Monsters[EnemySet[CurrentIndex].Index].SpiritSpriteSheetIndex; }
    }

    public override MonsterType MonsterType
    {
        get { return DataController.Instance.Monsters[EnemySet[CurrentIndex].Index].MonsterType; }
    }

    public override MonsterRace MonsterRace
    {
        get { return DataController.Instance.Monsters[EnemySet[CurrentIndex].Index].MonsterRace; }
    }

    #endregion

    #region Monster Model Infos
    public override AttackMoveType AttackMoveType
    {
        get { return DataController.Instance.Monsters[EnemySet[CurrentIndex].Index].AttackMoveType; }
    }

    public override int AttackEffectIndex
    {
        get { return DataController.Instance.Monsters[EnemySet[CurrentIndex].Index].AttackEffectIndex; }
    }

    public override int AuraIndex
    {
        get { return DataController.Instance.Monsters[EnemySet[CurrentIndex].Index].AuraIndex; }
    }

    public override int SkillLevel
    {
        get { return EnemySet[CurrentIndex].SkillLevel; }
        set { EnemySet[CurrentIndex].SkillLevel = value; }
    }

    public override int CriticalDamageByEquipped
    {
        get
        {
            return EnemySet[CurrentIndex].CriticalDamageByEquipped;
        }
        set
        {
            EnemySet[CurrentIndex].CriticalDamageByEquipped = value;
        }
    }

    public override int CriticalChanceByEquipped
    {
        get
        {
            return EnemySet[CurrentIndex].CriticalChanceByEquipped;
        }
        set
        {
            EnemySet[CurrentIndex].CriticalChanceByEquipped = value;
        }
    }

    public override int CriticalResistByEquipped
    {
        get
        {
            return EnemySet[CurrentIndex].CriticalResistByEquipped;
        }
        set
        {
            EnemySet[CurrentIndex].CriticalResistByEquipped = value;
        }
    }

    public override int AttackAccuracyByEquipped
    {
        get
        {
            return EnemySet[CurrentIndex].AttackAccuracyByEquipped;
        }
        set
        {
            EnemySet[CurrentIndex].AttackAccuracyByEquipped = value;
        }
    }

    public override int AttackDodgeByEquipped
    {
        get
        {
            return EnemySet[CurrentIndex].AttackDodgeByEquipped;
        }
        set
        {
            EnemySet[CurrentIndex].AttackDodgeByEquipped = value;
        }
    }
    #endregion
}
