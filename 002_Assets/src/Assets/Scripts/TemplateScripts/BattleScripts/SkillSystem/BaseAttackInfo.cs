/*
 * Works out how one attack resolves against a set of targets: choosing targets, rolling hit and
 * critical, computing damage and recorded side values, and then applying the attack. Every
 * per-target result lives in fixed arrays sized CommonValue.MaxMonsterCount, indexed by the
 * target's position in AttackTargets. Because of that, the usual order is InitAttackInfo, then a
 * FindAttackTargets overload or SetAttackTargets, then GetDamage per target, then DoAttack. Any
 * target passed to the per-target getters and setters must already be in AttackTargets: IndexOf
 * returns -1 otherwise, and the array access throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class BaseAttackInfo
{
    private BaseActorObject _attacker;
    /// <summary>
    /// The position of each actor in this list is the slot it uses in every per-target array below.
    /// </summary>
    private List<BaseActorObject> _attackTargets;

    //단체공격
    public BaseAttackInfo()
    {
        // Slots match AttackTargets positions, so an attack can hold at most MaxMonsterCount
        // targets.
        Damage = new int[CommonValue.MaxMonsterCount];
        CachedHp = new int[CommonValue.MaxMonsterCount];
        RestoredHp = new int[CommonValue.MaxMonsterCount];
        ReturnDamage = new int[CommonValue.MaxMonsterCount];
        AttackTargets = new List<BaseActorObject>();
        IsSurviveFromDeath = new bool[CommonValue.MaxMonsterCount];
        IsThisAttackHit = new bool[CommonValue.MaxMonsterCount];
        IsThisAttackCritical = new bool[CommonValue.MaxMonsterCount];
    }

    private Vector3 _moveTo;
    private AttackType _attackType;
    private AttackCategory _attackCategory;
    private float _activateTime;
    private int[] _damage;       //공격력
    private int[] _returnDamage; //반사데미지
    private int[] _cachedHp;     //타겟의 데미지를 계산하기 직전의 현재 체력
    private int[] _restoredHp;   //머시레스 뱀파이어에서 흡수할 체력
    private bool[] _isSurviveFromDeath;
    private int _index;    //몇번 째 공격인지 나타낸다. 0이면 첫번째 공격.
    private int _length;   //몇번 공격하는지 나타낸다. 1이면 한번 공격.
    private bool[] _isThisAttackHit; //방어력 판정이 통과됐는지 여부
    private bool[] _isThisAttackCritical; //치명타인지 나타냄. True면 치명타.
    /// <summary>
    /// InitAttackInfo resets this to None, and BasicAttackInfo then sets it to Attacked.
    /// </summary>
    private RelationSkillPointType _isGetRelationSkillPoint;

    public RelationSkillPointType IsGetRelationSkillPoint
    {
        get { return _isGetRelationSkillPoint; }
        set { _isGetRelationSkillPoint = value; }
    }
    public bool[] IsThisAttackHit
    {
        get { return _isThisAttackHit; }
        set { _isThisAttackHit = value; }
    }

    public bool[] IsThisAttackCritical
    {
        get { return _isThisAttackCritical; }
        set { _isThisAttackCritical = value; }
    }

    //각종 Hp 연산은 데미지 계산 직후 바로 이뤄지면 안되고, 공격 모션이 수신되는 시점에 이뤄져야 한다.(누적합이 반영되므로)
    public virtual int GetDamage(BaseActorObject defender)
    {
        // Logs but goes on; the per-target setters below still need defender to be in
        // AttackTargets.
        if (!AttackTargets.Contains(defender))
        {
            Debug.LogError(string.Empty);
        }

        #region 치명타 계산
        int attackAccuracy = Attacker.MonsterInfo.TotalAttackAccuracy;
        int attackDodge = defender.MonsterInfo.TotalAttackDodge;
        // Hit chance in percent: accuracy 95 against dodge 10 gives 85. The integer roll of 1 to
        // 100 then hits on 85 of its 100 values.
        int hitRate = Mathf.Clamp(attackAccuracy - attackDodge, 0, 100);
        int hitRollResult = UnityEngine.Random.Range(1, 101);

        // With the critical system off, every attack hits and none is critical.
        if (BattleLogic.Instance.onCriticalSystem)
        {
            if (hitRollResult <= hitRate)//명중
            {
                int criticalChance = Attacker.MonsterInfo.TotalCriticalChance;
                int criticalResist = defender.MonsterInfo.TotalCriticalResist;
                // Clamped the same way as hit rate, and rolled only after a hit.
                int criticalRate = Mathf.Clamp(criticalChance - criticalResist, 0, 100);
                int critRollResult = UnityEngine.Random.Range(1, 101);

                SetIsThisAttackHit(defender, true);
                if (critRollResult <= criticalRate)//치명타
                {
                    SetIsThisAttackCritical(defender, true);
                }
                else
                {
                    SetIsThisAttackCritical(defender, false);
                }
            }
            else//빗맞음
            {
                SetIsThisAttackHit(defender, false);
                SetIsThisAttackCritical(defender, false);
            }
        }
        else
        {
            SetIsThisAttackHit(defender, true);
            SetIsThisAttackCritical(defender, false);
        }
        #endregion

        // TotalCriticalDamage is a percentage, so 150 becomes a 1.5 multiplier;
        // GetIsThisAttackCritical reads false for a miss.
        float criticalDamage = GetIsThisAttackCritical(defender) ? Attacker.MonsterInfo.TotalCriticalDamage / 100f : 1;

        #region 최종 데미지 연산
        // Attack after the attacker's enhance factor, floored; a CurrentDamage of 90 with factor
        // 1.2 gives 108.
        int scaledAttack = Mathf.FloorToInt(Attacker.CurrentDamage * Attacker.EnhanceDamageFactor);
        float attributeFactor = GOHExtension.GetDamageFactor(Attacker.MonsterInfo.MainAttribute, defender.MainAttribute);

        float damageFactor = 1;
        float enhanceFactor = 1;    //버프수치
        int originDefence = defender.Defence;
        // Turns the defender's reduction share into a multiplier on damage taken: a DamageReduce
        // of 0.2 leaves 0.8.
        float damageReduce = 1 - defender.DamageReduce;   //확률
        float restoreHpFactor = 0;
        float defenceReduceFactor = 1;  //방깍수치
        int returnDamage = 1;
        int critRateControl = 1;

        // Defence mode stacks a further multiplier, with Tankers using a different constant from
        // other monster types.
        if (defender.IsDefenceMode)
        {
            damageReduce *= defender.MonsterInfo.MonsterType == MonsterType.Tanker
                ? CommonValue.DamageReduceWhenTankerOnDefenceMode
                : CommonValue.DamageReduceWhenOthersOnDefenceMode;
        }

        // Attacker buffs: Polymorph scales damage taken, EnhanceByAttackOrder scales
        // enhanceFactor, and Enhance and Fury scale damageFactor, each by a percentage divided by
        // 100.
        for (int i = 0; i < Attacker.Buffs.Count; i++)
        {
            BaseBuff buf = Attacker.Buffs[i];
            switch (buf.skillType)
            {
                case SkillType.Polymorph:
                    damageReduce *= buf.CheckCondition(null) / 100f; //공격피해계산하는 시점에서 변신이면 깍는다        
                    break;

                case SkillType.EnhanceByAttackOrder:
                    enhanceFactor *= buf.CheckCondition(buf) / 100f;
                    break;

                case SkillType.Enhance:
                    damageFactor *= buf.CheckCondition(buf) / 100f;
                    break;

                case SkillType.Fury:
                    damageFactor *= buf.CheckCondition(buf) / 100f;
                    break;
            }
        }

        // Defender buffs: percentage results scale damage taken, defence or life restore, while
        // BubbleRoulette and ReturnDamage give whole-number multipliers that apply to the final
        // result.
        for (int i = 0; i < defender.Buffs.Count; i++)
        {
            BaseBuff buf = defender.Buffs[i];

            switch (buf.skillType)
            {
                case SkillType.BubbleRoulette:
                    critRateControl *= (int) buf.CheckCondition2(buf, this);
                    break;

                case SkillType.ReduceDamage: //공격자가 디버프로 들고있던 버프를 쿼리하여 디펜더의 데미지 리덕션을 갱신해야 한다.
                    damageReduce *= buf.CheckCondition2(buf, this) / 100f;
                    break;

                case SkillType.ImmuneAttack:
                    damageReduce *= buf.CheckCondition2(buf, this) / 100f;
                    break;

                // One branch scales damage taken and adds a restore share from the buff's first
                // and third values; the other scales defence by its second value.
                case SkillType.DragAggro:
                    if (buf.Caster == buf.Target == defender)
                    {
                        damageReduce *= buf.CheckCondition3(buf, 0) / 100f;
                        restoreHpFactor += buf.CheckCondition3(buf, 2) / 100f;
                    }
                    else if (buf.Caster != buf.Target == defender)
                    {
                        defenceReduceFactor *= buf.CheckCondition3(buf, 1) / 100f;
                    }

                    break;

                case SkillType.ReduceDefence:
                    defenceReduceFactor *= buf.CheckCondition(buf) / 100f;
                    break;

                case SkillType.Polymorph: //피격자의 변신
                    defenceReduceFactor *= buf.CheckCondition(buf) / 100f;
                    break;

                case SkillType.ReturnDamage: //디펜더를 쿼리한다
                    // Integer multiplier; any value other than 1 also skips the Survive check
                    // below.
                    returnDamage *= (int) buf.CheckCondition2(buf, this);
                    break;

                case SkillType.AbsorbAttack:
                    restoreHpFactor += buf.CheckCondition2(buf, this) / 100f;
                    break;
            }
        }

        // Zero on a miss or a reduction of exactly 0; otherwise between 1 and the undefended
        // attack. Example: attack 100, other factors 1, reduce 0.8, critical 1.5, defence 20 gives
        // 120 − 20 = 100, within the range 1 to 150.
        int damage = (damageReduce == 0) || !GetIsThisAttackHit(defender)
            ? 0
            : Mathf.Clamp(Mathf.FloorToInt(
                scaledAttack * damageFactor * enhanceFactor * attributeFactor *
                damageReduce * criticalDamage - originDefence * defenceReduceFactor), 1,
                Mathf.FloorToInt(scaledAttack * damageFactor * enhanceFactor * attributeFactor * criticalDamage));

        bool isSurvive = false;

        // Survive buffs are consulted only when this hit would bring the defender to zero or
        // below.
        if (returnDamage == 1 && damage >= defender.CurrentHp)
        {
            List<BaseBuff> survives = defender.Buffs.Where(l => l.SkillInfo.SkillType == SkillType.Survive).ToList();
            if (survives.Count > 0)
            {
                // Each Survive buff's check runs, because it is evaluated before the OR; one
                // result of 1 is enough to keep isSurvive true.
                survives.ForEach(obj =>
                    isSurvive = (obj.CheckCondition2(obj, this) == 1) || isSurvive
                );
            }
        }

        // Restore comes from the unmultiplied damage: 100 damage with a factor of 0.3 restores 30.
        int restoredHp = Mathf.FloorToInt((int) damage * restoreHpFactor);

        // The Damage slot gets the multiplied value, while the ReturnDamage slot gets the plain
        // damage before the return and roulette multipliers.
        SetCalcedDamage(defender, (int) damage * returnDamage * critRateControl, restoredHp, damage, isSurvive);

        return (int) damage * returnDamage * critRateControl;
        #endregion
    }

    /// <summary>
    /// Picks a single target and returns whether one was found. A DragAggro buff cast by another
    /// actor who is still alive forces that caster; otherwise one living target with MonsterInfo is
    /// chosen at random.
    /// </summary>
    public virtual bool FindAttackTargets(List<BaseActorObject> targets)
    {
        List<BaseActorObject> _targets = new List<BaseActorObject>();
        List<BaseBuff> drags =
            Attacker.Buffs.Where(l => l.SkillInfo.SkillType == SkillType.DragAggro && l.Caster != l.Target).ToList();
        if (drags.Count > 0)
        {
            if (drags[0].Caster.CurrentHp > 0)
            {
                _targets.Add(drags[0].Caster);

                SetAttackTargets(_targets);
                return true;
            }
        }
        // Sorting by random keys shuffles the living candidates, so the first one is a random
        // pick.
        System.Random rand = new System.Random();
        _targets = (from l in targets
            where (l.MonsterInfo != null) && l.CurrentHp > 0
            orderby rand.Next()
            select l).ToList();
        if (_targets != null && _targets.Count > 0)
        {
            SetAttackTargets(new List<BaseActorObject> {_targets[0]});
            return true;
        }

        return false;
    }


    //몇명을 선택할 것인가 --> 결국 이것 말고는 타겟을 모름.
    public virtual void FindAttackTargets(int count)
    {
        // Fills up to count targets, then stores them through SetAttackTargets; if nothing
        // qualifies, it returns without changing AttackTargets.
        System.Random rnd = new System.Random();
        int[] randomArray;
        List<BaseActorObject> sortedTargets = new List<BaseActorObject>();

        // A charmed attacker turns on its own side, drawing random living allies other than
        // itself.
        List<BaseBuff> charms = Attacker.Buffs.Where(l => l.SkillInfo.SkillType == SkillType.Charm).ToList();
        if (charms.Count > 0)
        {
            switch (Attacker.ActorType)
            {
                case ActorType.Enemy:
                    // A shuffled index order over the side's list gives the random draw while
                    // still checking each actor once.
                    randomArray = Enumerable.Range(0, BattleLogic.Instance._enemyActors.Count).OrderBy(l => rnd.Next())
                        .ToArray();
                    for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
                    {
                        if (sortedTargets.Count >= count) break;
                        if (BattleLogic.Instance._enemyActors[randomArray[i]].MonsterInfo == null)
                            continue;
                        if (BattleLogic.Instance._enemyActors[randomArray[i]].CurrentHp <= 0)
                            continue;
                        if (Attacker == BattleLogic.Instance._enemyActors[randomArray[i]])
                            continue;
                        if (sortedTargets.Contains(BattleLogic.Instance._enemyActors[randomArray[i]]))
                            continue;
                        sortedTargets.Add(BattleLogic.Instance._enemyActors[randomArray[i]]);
                    }

                    break;
                case ActorType.Player:
                    randomArray = Enumerable.Range(0, BattleLogic.Instance._playerActors.Count).OrderBy(l => rnd.Next())
                        .ToArray();
                    for (int i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
                    {
                        if (sortedTargets.Count >= count) break;
                        if (BattleLogic.Instance._playerActors[randomArray[i]].MonsterInfo == null)
                            continue;
                        if (BattleLogic.Instance._playerActors[randomArray[i]].CurrentHp <= 0)
                            continue;
                        if (Attacker == BattleLogic.Instance._playerActors[randomArray[i]])
                            continue;
                        if (sortedTargets.Contains(BattleLogic.Instance._playerActors[randomArray[i]]))
                            continue;
                        sortedTargets.Add(BattleLogic.Instance._playerActors[randomArray[i]]);
                    }

                    break;
            }

            if (sortedTargets == null) return;
            if (sortedTargets.Count == 0) return;

            // Trims anything past count; with count 2 and three entries, only the third is
            // removed.
            for (int i = sortedTargets.Count - 1; i >= count; i--)
            {
                sortedTargets.RemoveAt(i);
            }

            SetAttackTargets(sortedTargets);
            // Replaces the RealTime stamp that SetAttackTargets has just stored.
            ActivateTime = -1; //우선 실행되게
        }
        else
        {
            // A live DragAggro caster, then the player's aimed target, are placed ahead of any
            // other choice.
            List<BaseBuff> drags =
                Attacker.Buffs.Where(l => l.SkillInfo.SkillType == SkillType.DragAggro && l.Caster != l.Target)
                    .ToList();
            if (drags.Count > 0)
            {
                if (drags[0].Caster.CurrentHp > 0)
                {
                    sortedTargets.Add(drags[0].Caster);
                }
            }

            switch (Attacker.ActorType)
            {
                case ActorType.Player:
                    if (BattleLogic.Instance.AimedTarget != null)
                    {
                        if (BattleLogic.Instance.AimedTarget.MonsterInfo != null)
                            if (BattleLogic.Instance.AimedTarget.CurrentHp > 0)
                                if (!sortedTargets.Contains(BattleLogic.Instance.AimedTarget))
                                    sortedTargets.Add(BattleLogic.Instance.AimedTarget);
                    }

                    if (BattleLogic.Instance.CurrentPlayType == PlayType.AutoForPvp)
                    {
                        // In auto PvP, when living enemies don't exceed count, all of them are
                        // taken in list order; otherwise the weighted draw picks them.
                        if (BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) <= count)
                        {
                            for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
                            {
                                if (sortedTargets.Count >= count) break;
                                if (BattleLogic.Instance._enemyActors[i].MonsterInfo == null) continue;
                                if (BattleLogic.Instance._enemyActors[i].CurrentHp <= 0) continue;
                                if (sortedTargets.Contains(BattleLogic.Instance._enemyActors[i])) continue;
                                sortedTargets.Add(BattleLogic.Instance._enemyActors[i]);
                            }
                        }
                        else
                        {
                            var possibleTargets = GetTargetByCoin(BattleLogic.Instance._enemyActors, count);

                            for (int i = 0; i < possibleTargets.Count; i++)
                            {
                                if (sortedTargets.Count >= count)
                                    break;

                                BaseActorObject possibleTarget = possibleTargets[i];
                                if (!sortedTargets.Contains(possibleTarget))
                                    sortedTargets.Add(possibleTarget);
                            }
                        }
                    }
                    else
                    {
                        // Outside auto PvP, the remaining slots are filled from enemies in random
                        // order.
                        randomArray = Enumerable.Range(0, BattleLogic.Instance._enemyActors.Count).OrderBy(l => rnd.Next())
                        .ToArray();
                        for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
                        {
                            if (sortedTargets.Count >= count) break;
                            if (BattleLogic.Instance._enemyActors[randomArray[i]].MonsterInfo == null) continue;
                            if (BattleLogic.Instance._enemyActors[randomArray[i]].CurrentHp <= 0) continue;
                            if (sortedTargets.Contains(BattleLogic.Instance._enemyActors[randomArray[i]])) continue;
                            sortedTargets.Add(BattleLogic.Instance._enemyActors[randomArray[i]]);
                        }
                    }
                    break;

                case ActorType.Enemy:
                    // Enemy attackers take every living player when there are few enough;
                    // otherwise they use the weighted draw.
                    if (BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) <= count)
                    {
                        for (int i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
                        {
                            if (sortedTargets.Count >= count) break;
                            if (BattleLogic.Instance._playerActors[i].MonsterInfo == null) continue;
                            if (BattleLogic.Instance._playerActors[i].CurrentHp <= 0) continue;
                            if (sortedTargets.Contains(BattleLogic.Instance._playerActors[i])) continue;
                            sortedTargets.Add(BattleLogic.Instance._playerActors[i]);
                        }
                    }
                    else if (sortedTargets.Count < count)
                    {
                        // The draw can return actors already chosen, and those are skipped, so
                        // fewer than count may be added.
                        var possibleTargets = GetTargetByCoin(BattleLogic.Instance._playerActors, count);

                        for (int i = 0; i < possibleTargets.Count; i++)
                        {
                            if (sortedTargets.Count >= count)
                                break;

                            BaseActorObject possibleTarget = possibleTargets[i];
                            if (!sortedTargets.Contains(possibleTarget))
                                sortedTargets.Add(possibleTarget);
                        }
                    }
                    break;
            }

            if (sortedTargets == null) return;
            if (sortedTargets.Count == 0) return;

            for (int i = sortedTargets.Count - 1; i >= count; i--)
            {
                sortedTargets.RemoveAt(i);
            }

            SetAttackTargets(sortedTargets);
        }
    }

    //단체공격
    public virtual void SetAttackTargets(List<BaseActorObject> targets)
    {
        // Stamps the battle's recent-attack times and this attack's ActivateTime with the current
        // time.
        if (Attacker.ActorUI.moveType == AttackMoveType.InFrontOfEnemy)
        {
            BattleLogic.Instance.RecentInfrontAttackTime = RealTime.time;
        }

        BattleLogic.Instance.RecentAttackTime = RealTime.time;
        ActivateTime = RealTime.time;
        // Stores the given list object itself, so InitAttackInfo's Clear later empties that same
        // list.
        AttackTargets = targets;
        // Each target is told about the attack as soon as targets are assigned.
        AttackTargets.ForEach(obj => obj.Preattack(this));
    }

    public List<BaseActorObject> GetTargetByCoin(List<BaseActorObject> targets, int count)
    {
        // Weighted draw without repeats over living actors, with weights set by list position.
        // Each pick removes its weight from the pool, and once the pool is empty further rounds
        // add nothing.
        List<BaseActorObject> result = new List<BaseActorObject>();
        Dictionary<int, int> weights = new Dictionary<int, int>();
        int maxWeights = 0;

        for (int i = 0; i < targets.Count; ++i)
        {
            if (targets[i].MonsterInfo == null)
                continue;
            if (targets[i].CurrentHp <= 0)
                continue;

            // Slots 2 and 4 weigh 80, slots 0, 5 and any beyond 5 weigh 50, and slots 1 and 3
            // weigh 20.
            switch (i)
            {
                case 1:
                case 3:
                    maxWeights += 20;
                    weights.Add(i, 20);
                    break;
                case 0:
                case 5:
                    maxWeights += 50;
                    weights.Add(i, 50);
                    break;
                case 2:
                case 4:
                    maxWeights += 80;
                    weights.Add(i, 80);
                    break;
                default:
                    maxWeights += 50;
                    weights.Add(i, 50);
                    break;
            }
        }

        // Example: living slots 0, 1 and 2 weigh 50, 20 and 80, for 150 in total. A roll of 60
        // passes 50 but not 70, so slot 1 is taken and the total drops to 130.
        for (int i = 0; i < count; ++i)
        {
            int currentMaxWeight = UnityEngine.Random.Range(0, maxWeights);
            int accumWeight = 0;
            for (int j = 0; j < weights.Count; ++j)
            {
                accumWeight += weights.ElementAt(j).Value;
                if (currentMaxWeight < accumWeight)
                {
                    int index = weights.ElementAt(j).Key;
                    result.Add(targets[index]);
                    maxWeights = maxWeights - weights[index];
                    weights.Remove(index);
                    break;
                }
            }
        }
        return result;
    }

    public void SetCalcedDamage(BaseActorObject target, int damage)
    {
        // Shorthand with no restore and no survive, storing the same value as both damage and
        // return damage.
        SetCalcedDamage(target, damage, 0, damage, false);
    }

    public void SetCalcedDamage(BaseActorObject target, int damage, int restoreHp, int returnDamage,
        bool isSurviveFromDeath)
    {
        int targetIndex = _attackTargets.IndexOf(target);
        this.Damage[targetIndex] = damage;
        this.ReturnDamage[targetIndex] = returnDamage;
        // Records the target's displayed HP at this moment, before any of this damage is applied.
        this.CachedHp[targetIndex] = target.UIHp;
        this.RestoredHp[targetIndex] = restoreHp;
        IsSurviveFromDeath[targetIndex] = isSurviveFromDeath;
    }

    public bool IsSurvive(BaseActorObject target)
    {
        return IsSurviveFromDeath[_attackTargets.IndexOf(target)];
    }

    public bool GetIsThisAttackCritical(BaseActorObject target)
    {
        // A miss always reads as non-critical, whatever the critical slot holds.
        return GetIsThisAttackHit(target) ? IsThisAttackCritical[_attackTargets.IndexOf(target)] : false;
    }

    public bool GetIsThisAttackHit(BaseActorObject target)
    {
        return IsThisAttackHit[_attackTargets.IndexOf(target)];
    }

    public void SetIsThisAttackCritical(BaseActorObject target, bool isThisAttackCritical)
    {
        IsThisAttackCritical[_attackTargets.IndexOf(target)] = isThisAttackCritical;
    }

    public void SetIsThisAttackHit(BaseActorObject target, bool isThisAttackHit)
    {
        IsThisAttackHit[_attackTargets.IndexOf(target)] = isThisAttackHit;
    }

    public int GetRestoreHp(BaseActorObject target)
    {
        return RestoredHp[_attackTargets.IndexOf(target)];
    }

    public int GetCachedHp(BaseActorObject target)
    {
        return CachedHp[_attackTargets.IndexOf(target)];
    }

    public int GetCalcedDamage(BaseActorObject target)
    {
        return Damage[_attackTargets.IndexOf(target)];
    }

    public int GetReturnDamage(BaseActorObject target)
    {
        return ReturnDamage[_attackTargets.IndexOf(target)];
    }

    public int AttributeToInt(MonsterAttribute attribute)
    {
        // Red, Blue and Green return their own enum values; Light and Dark map to 3 and 4, and
        // anything else maps to 0. BasicAttackInfo casts the result to AttackType.
        switch (attribute)
        {
            case MonsterAttribute.Red:
            case MonsterAttribute.Blue:
            case MonsterAttribute.Green:
                return (int) attribute;
            case MonsterAttribute.Light:
                return 3;
            case MonsterAttribute.Dark:
                return 4;
            default:
                return 0;
        }
    }

    public virtual void DoAttack()
    {
        // Applies the attack to each target in list order.
        for (int i = 0; i < AttackTargets.Count; i++)
        {
            DoAttack(i);
        }
    }

    public virtual void DoAttack(BaseActorObject target)
    {
        if (!AttackTargets.Contains(target))
        {
            Debug.LogWarning("Error");
            return;
        }

        DoAttack(AttackTargets.IndexOf(target));
    }

    public virtual void DoAttack(int index)
    {
        // Only the upper bound is checked, so a negative index would still reach the list.
        if (index >= AttackTargets.Count)
        {
            Debug.LogWarning("Error");
            return;
        }

        // Lets the target take the attack, then restarts its ElapsedTime.
        AttackTargets[index].BeAttacked(this);
        AttackTargets[index].ElapsedTime = 0f;
    }

    public virtual void InitAttackInfo(BaseActorObject attacker, BaseSkill skill)
    {
    }

    public virtual void InitAttackInfo(BaseActorObject attacker, MiniGame miniGame)
    {
    }

    public virtual void InitAttackInfo(BaseActorObject attacker)
    {
        // Clears every slot, not just those used last time, so stale per-target results can't
        // carry over.
        for (int i = 0; i < Damage.Length; i++)
        {
            Damage[i] = 0;
            CachedHp[i] = 0;
            RestoredHp[i] = 0;
            ReturnDamage[i] = 0;
            IsSurviveFromDeath[i] = false;
            IsThisAttackHit[i] = false;
            IsThisAttackCritical[i] = false;
        }
        // Empties the current list instance, which may be one a caller handed to SetAttackTargets.
        AttackTargets.Clear();
        Attacker = attacker;
        _moveTo = Vector3.zero;
        Index = 0;
        Length = 1;
        IsGetRelationSkillPoint = RelationSkillPointType.None;
    }

    public AttackCategory AttackCategory
    {
        get { return _attackCategory; }
        set { _attackCategory = value; }
    }
    public int[] ReturnDamage
    {
        get { return _returnDamage; }
        set { _returnDamage = value; }
    }

    public int Index
    {
        get { return _index; }
        set { _index = value; }
    } //몇번 째 공격인지 나타낸다. 0이면 첫번째 공격.

    public int Length
    {
        get { return _length; }
        set { _length = value; }
    } //몇번 공격하는지 나타낸다. 1이면 한번 공격.

    public AttackType AttackType
    {
        get { return _attackType; }
        set { _attackType = value; }
    }

    public BaseActorObject Attacker
    {
        get { return _attacker; }
        protected set { _attacker = value; }
    }

    public List<BaseActorObject> AttackTargets
    {
        get { return _attackTargets; }
        set { _attackTargets = value; }
    }

    private int[] Damage
    {
        get { return _damage; }
        set { _damage = value; }
    }

    private bool[] IsSurviveFromDeath
    {
        get { return _isSurviveFromDeath; }
        set { _isSurviveFromDeath = value; }
    }

    public int[] CachedHp
    {
        get { return _cachedHp; }
        set { _cachedHp = value; }
    }//타겟의 데미지를 계산하기 직전의 현재 체력

    public int[] RestoredHp
    {
        get { return _restoredHp; }
        set { _restoredHp = value; }
    } //머시레스 뱀파이어에서 흡수할 체력

    /// <summary>
    /// Set to the current RealTime when targets are assigned, or to -1 for a charmed attacker.
    /// </summary>
    public float ActivateTime
    {
        get { return _activateTime; }
        set { _activateTime = value; }
    }
}
