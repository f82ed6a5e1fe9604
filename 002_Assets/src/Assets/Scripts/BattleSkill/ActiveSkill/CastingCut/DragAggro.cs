/*
 * Casts a debuff that puts one buff on the caster and a matching buff on each eligible living
 * actor of the opposing side. DoSkill() gathers candidates from the opposing list and passes them
 * to DoSkill(targets), which adds the caster's buff, runs FilterTarget and then buffs each
 * survivor. Every buff routes its CheckCondition3 queries back to this object, which answers with
 * percentages based on AdditionalEffect and Value. InitSkill has to run before either DoSkill,
 * because both read the duration and effect it sets from the skill's Index.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UniLinq;

/// <summary>
/// 傭兵 引火
/// </summary>
public class DragAggro : BaseSkill {

    //持续回合数
    private int _endAfterThisTurn;
    //附加效果
    private DragAggroAdditionalEffect _additionalEffect;

    public DragAggro() { }

    /// <summary>
    /// Casting is allowed only while the opposing side has at least one actor with MonsterInfo set
    /// and HP above 0; any other caster type can never cast.
    /// </summary>
    public override bool CanDoSkillNow() {
        switch (Caster.ActorType) {
            case ActorType.Player:
                return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
            case ActorType.Enemy:
                return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
            default:
                return false;
        }
    }

    /// <summary>
    /// The duration is read from Index position 3 and the effect from position 4, and only then
    /// does the base setup run.
    /// </summary>
    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster) {
        EndAfterThisTurn = skillInfo.Index.Slice(3);
        AdditionalEffect = (DragAggroAdditionalEffect)skillInfo.Index.Slice(4);
        base.InitSkill(skillInfo, level, caster);
    }

    /// <summary>
    /// Drops dead targets, those already carrying any DragAggro buff, those with anti-debuff, and
    /// those holding a same-group buff of equal or better priority. Filtering also has a side
    /// effect: weaker same-group buffs are destroyed on every target that is kept.
    /// </summary>
    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets) {
        List<BaseActorObject> filteredTargets = new List<BaseActorObject>();
        foreach (BaseActorObject obj in targets) {
            if (obj.CurrentHp <= 0) {
                continue;
            }
            //已被引火
            if (obj.Buffs.Count(l => l.SkillInfo.SkillType == SkillType.DragAggro) > 0) {
                continue;
            }
            //不可Debuff
            if (obj.HaveAntiDebuff()) {
                continue;
            }
            //优先顺序
            if (obj.Buffs.Count(l => l.SkillInfo.SkillGroup == SkillInfo.SkillGroup && 
                l.SkillInfo.Priority <= SkillInfo.Priority) > 0) {
                continue;
            }
            // If an existing same-group buff has priority 5 against this skill's 3, that buff is
            // destroyed and the target is kept. The matches are copied to a list before
            // DestroyBuff is called on each one.
            obj.Buffs.Where(l => l.SkillInfo.SkillGroup == SkillInfo.SkillGroup &&
                l.SkillInfo.Priority > SkillInfo.Priority).ToList().ForEach(buff => buff.DestroyBuff());

            filteredTargets.Add(obj);
        }
        return filteredTargets;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets) {
        // The caster's buff lasts one turn longer than the targets' buffs. With EndAfterThisTurn 2
        // the caster gets 3 and each target gets 2; with 0 both get 0.
        BaseBuff temp = Caster.gameObject.AddComponent<BaseBuff>();
        temp.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn > 0 ? EndAfterThisTurn + 1 : 0,
            EndAfterThisTurn > 0 ? EndAfterThisTurn + 1 : 0, Caster);
		temp.CheckCondition3 += CheckCondition;

        // Filtering runs after the caster's buff is already added, so the caster is buffed even
        // when no target survives.
        List<BaseActorObject> filteredTargets = FilterTarget(targets);
        filteredTargets.ForEach(obj => {
            BattleLogic.Instance.AddRelationSkillPoint(obj.ActorType, obj, RelationSkillPointType.Skilled);
            BattleLogic.Instance.MakeBubbleEffect(obj.gameObject, 7, obj.ActorUI.uiRoot.transform);

            temp = obj.gameObject.AddComponent<BaseBuff>();
            temp.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn, EndAfterThisTurn, obj);
            temp.CheckCondition3 += CheckCondition;
            // Only target buffs get OnBuffBegin, so the bubble effect shows on targets and never
            // on the caster.
            temp.OnBuffBegin += OnBuffBegin;
        });
        
        yield return null;
    }

    /// <summary>
    /// The pre-filter skips only non-leader DragAggro buffs. A target holding just a leader-skill
    /// DragAggro buff still reaches FilterTarget, which then drops it anyway.
    /// </summary>
    public override IEnumerator DoSkill() {
        List<BaseActorObject> targets = new List<BaseActorObject>();
        switch (Caster.ActorType) {
            case ActorType.Player:
                for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++) {
                    if (BattleLogic.Instance._enemyActors[i].CurrentHp <= 0) {
                        continue;
                    }
                    //被引火过且非leaderskill
                    if (BattleLogic.Instance._enemyActors[i].Buffs.Count(l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.DragAggro) > 0) {
                        continue;
                    }
                    targets.Add(BattleLogic.Instance._enemyActors[i]);
                }
                break;
            case ActorType.Enemy:
                for (int i = 0; i < BattleLogic.Instance._playerActors.Count; i++) {
                    if (BattleLogic.Instance._playerActors[i].CurrentHp <= 0) {
                        continue;
                    }
                    //被引火过且非leaderskill
                    if (BattleLogic.Instance._playerActors[i].Buffs.Count(l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.DragAggro) > 0) {
                        continue;
                    }
                    targets.Add(BattleLogic.Instance._playerActors[i]);
                }
                break;
            default:
                break;
        }
        yield return StartCoroutine(DoSkill(targets));
    }

    /// <summary>
    /// When the queried index is the configured effect, the answer is that effect's computed
    /// chance; any other index falls back to fixed values. For example, with ReduceDamage
    /// configured and Value 30, asking for ReduceDamage gives 70 and asking for AbsorbAttack gives
    /// 0.
    /// </summary>
    public int CheckCondition(BaseBuff buff, int index) {
        if (index == (int)AdditionalEffect) {
            switch (AdditionalEffect) {
                case DragAggroAdditionalEffect.ReduceDamage:
                    return ReduceDamageCheckCondition(buff);
                case DragAggroAdditionalEffect.ReduceDefence:
                    return ReduceDefenceCheckCondition(buff);
                case DragAggroAdditionalEffect.AbsorbAttack:
                    return AbsorbAttackCheckCondition(buff);
                default:
                    return 100;
            }            
        } else {
            switch ((DragAggroAdditionalEffect)index) {
                case DragAggroAdditionalEffect.ReduceDamage:
                    return 100;
                case DragAggroAdditionalEffect.ReduceDefence:
                    return 100;
                case DragAggroAdditionalEffect.AbsorbAttack:
                    return 0;
                default:
                    return 100;
            }   
        }
    }

    /// <summary>
    /// Uses the same branching and returns the same numbers as CheckCondition for every index.
    /// </summary>
    public int CasterCheckCondition(BaseBuff buff, int index) {
        if (index == (int)AdditionalEffect) {
            switch (AdditionalEffect) {
                case DragAggroAdditionalEffect.ReduceDamage:
                    return ReduceDamageCheckCondition(buff);
                case DragAggroAdditionalEffect.ReduceDefence:
                    return ReduceDefenceCheckCondition(buff);
                case DragAggroAdditionalEffect.AbsorbAttack:
                    return AbsorbAttackCheckCondition(buff);
                default:
                    return 100;
            }
        } else {
            switch ((DragAggroAdditionalEffect)index) {
                case DragAggroAdditionalEffect.ReduceDamage:
                    return 100;
                case DragAggroAdditionalEffect.ReduceDefence:
                    return 100;
                case DragAggroAdditionalEffect.AbsorbAttack:
                    return 0;
                default:
                    return 100;
            }
        }
    }

    //减伤概率
    public int ReduceDamageCheckCondition(BaseBuff buff) {
        // Value is treated as a percentage here, so Value 30 yields 70.
        return 100 - Value;
    }

    //减防概率
    public int ReduceDefenceCheckCondition(BaseBuff buff) {
        return 100 - Value;
    }

    //吸收概率
    public int AbsorbAttackCheckCondition(BaseBuff buff) {
        // The absorb chance is Value itself, unlike the two reduce checks, which return 100 minus
        // Value.
        return Value;
    }

    public void OnBuffBegin(BaseBuff buff) {
        if (SkillInfo.TargetBubbleEffectIndex > 0) {
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
        }
    }

    public DragAggroAdditionalEffect AdditionalEffect {
        get { return _additionalEffect; }
        set { _additionalEffect = value; }
    }

    public int EndAfterThisTurn {
        get { return _endAfterThisTurn; }
        set { _endAfterThisTurn = value; }
    }
}
