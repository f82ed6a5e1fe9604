/*
 * Boosts the damage and/or HP multipliers of living actors on the caster's own side that match a
 * category filter. InitSkill reads the category, a bitmask code, the boost kind and the duration
 * from the skill's Index. DoSkill() pre-selects same-side actors, and DoSkill(targets) filters
 * them again, removes their earlier non-leader Enhance buffs and attaches a new buff. That buff's
 * begin and end callbacks multiply and then divide by the same factor to undo the boost. The
 * static CheckTarget repeats the match using only a buff's SkillInfo, for callers that hold no
 * Enhance instance.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UniLinq;

/// <summary>
/// 妖精，超人族，魔人族强化专用
/// </summary>
public class Enhance : BaseSkill {
    /// <summary>
    /// 持续到第几回合结束
    /// </summary>
    private int _endAfterThisTurn;
    /// <summary>
    /// 强化对象种类类型
    /// </summary>
    private EnhanceCategory _category;
    /// <summary>
    /// 强化对象种类编号（二进制位记忆）
    /// 属性类 1/2/4/8/16
    /// 种族类 1/2/4/8/16/32/64~1024
    /// </summary>
    private int _categoryCode;
    /// <summary>
    /// 强化对象类型
    /// 0 攻防
    /// 1 HP
    /// 2 BOTH
    /// </summary>
    private int _target;
    
    public int EndAfterThisTurn {
        get { return _endAfterThisTurn; }
        set { _endAfterThisTurn = value; }
    }
    public EnhanceCategory Category {
        get { return _category; }
        set { _category = value; }
    }
    public int CategoryCode {
        get { return _categoryCode; }
        set { _categoryCode = value; }
    }
    public int Target {
        get { return _target; }
        set { _target = value; }
    }

    /// <summary>
    /// Unlike the debuff skills, this checks the caster's own side for at least one living actor
    /// with MonsterInfo.
    /// </summary>
    public override bool CanDoSkillNow() {
        switch (Caster.ActorType) {
            case ActorType.Player:
                return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
            case ActorType.Enemy:
                return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
            default:
                return false;
        }
    }

    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster) {
        // Index position 2 holds the category, positions 3 to 5 the bitmask, position 6 the boost
        // kind and position 7 the duration; the static CheckTarget reads the same positions.
        Category = (EnhanceCategory)skillInfo.Index.Slice(2);
        CategoryCode = skillInfo.Index.Slice(3, 5);
        Target = skillInfo.Index.Slice(6);
        EndAfterThisTurn = skillInfo.Index.Slice(7);
        base.InitSkill(skillInfo, level, caster);
    }

    /// <summary>
    /// 检查强化对象
    /// </summary>
    public static bool CheckTarget(BaseBuff buff, BaseActorObject target) {
        // Only boost kinds 0 (attack/defence) and 2 (both) count as a match, so HP-only and kind 3
        // buffs never pass, whatever their category.
        if (buff.SkillInfo.Index.Slice(6) != 0 && buff.SkillInfo.Index.Slice(6) != 2) {
            return false;
        }
        int categoryCode = buff.SkillInfo.Index.Slice(3, 5);
        switch ((EnhanceCategory)buff.SkillInfo.Index.Slice(2)) {
            case EnhanceCategory.Attribute:
                // Each attribute or type value selects one bit as 2 to its power. For a Light
                // target, AttributeToInt gives 3, which selects bit 8; a code of 12 (8 plus 4)
                // contains it, so the result is true.
                return !((categoryCode & Mathf.FloorToInt(Mathf.Pow(2, (int)AttributeToInt(target.MainAttribute)))) == 0);
            case EnhanceCategory.MonsterType:
                return !((categoryCode & Mathf.FloorToInt(Mathf.Pow(2, (int)target.MonsterInfo.MonsterType))) == 0);
            case EnhanceCategory.MonsterRace:
                return !((categoryCode & Mathf.FloorToInt(Mathf.Pow(2, (int)target.MonsterInfo.MonsterRace))) == 0);
            case EnhanceCategory.Self:
                // Self compares object references, so only the actor that cast the buff matches.
                return buff.Caster == target;
            default:
                return false;
        }
    }

    /// <summary>
    /// 检查强化对象
    /// </summary>
    private bool CheckTarget(BaseActorObject target) {
        // Applies the same test as the static overload, but reads this skill's own fields instead
        // of decoding them from a buff.
        switch (Category) {
            case EnhanceCategory.Attribute:
                return !((CategoryCode & Mathf.FloorToInt(Mathf.Pow(2, (int)AttributeToInt(target.MainAttribute)))) == 0);
            case EnhanceCategory.MonsterType:
                return !((CategoryCode & Mathf.FloorToInt(Mathf.Pow(2, (int)target.MonsterInfo.MonsterType))) == 0);
            case EnhanceCategory.MonsterRace:
                return !((CategoryCode & Mathf.FloorToInt(Mathf.Pow(2, (int)target.MonsterInfo.MonsterRace))) == 0);
            case EnhanceCategory.Self:
                return Caster == target;
            default:
                return false;
        }
    }

    /// <summary>
    /// 选择目标（怪物存活，满足强化条件）
    /// </summary>
    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets) {
        List<BaseActorObject> filteredTargets = new List<BaseActorObject>();

        foreach (BaseActorObject obj in targets) {
            // The MonsterInfo null check has to come first, because the MonsterType and
            // MonsterRace branches of CheckTarget dereference MonsterInfo.
            if (obj.MonsterInfo == null) {
                continue;
            }
            if (obj.CurrentHp <= 0) {
                continue;
            }
            if (!CheckTarget(obj)) {
                continue;
            }
            filteredTargets.Add(obj);
        }
        return filteredTargets;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets) {
        List<BaseActorObject> filteredTargets = FilterTarget(targets);

        filteredTargets.ForEach(obj => {
            // Every non-leader Enhance buff on the target is destroyed before the new one is
            // added, so non-leader enhances never stack; leader-skill enhances stay and multiply
            // together with the new one.
            obj.Buffs.ForEach(buff => {
                if (buff.skillType == SkillType.Enhance && !buff.SkillInfo.IsLeaderSkill) {
                    buff.DestroyBuff();
                }
            });
            BaseBuff temp = obj.gameObject.AddComponent<BaseBuff>();
            temp.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn, EndAfterThisTurn, obj);
            temp.OnBuffBegin = new Action<BaseBuff>(OnBuffBegin);
            temp.OnBuffEnd = new Action<BaseBuff>(OnBuffEnd);
            temp.CheckCondition = new BaseBuff.CheckConditionDelegate(CheckCondition);
        });
        
        yield return null;
    }

	/// <summary>
	/// Only boost kind 3 reports Value through this check; every other kind reports 100. Kind 3
	/// also changes neither factor in OnBuffBegin.
	/// </summary>
	public int CheckCondition(BaseBuff buff) {
		if (buff.SkillInfo.Index.Slice(6) == 3) {
			return Value;
		}
		return 100;
	}

    /// <summary>
    /// This pre-selection uses the same three checks as FilterTarget, so DoSkill(targets) re-checks
    /// the same actors and finds them unchanged.
    /// </summary>
    public override IEnumerator DoSkill() {
        List<BaseActorObject> targets = new List<BaseActorObject>();
        switch (Caster.ActorType) {
            case ActorType.Player:
                for (int i = 0; i < BattleLogic.Instance._playerActors.Count; i++) {
                    if (BattleLogic.Instance._playerActors[i].MonsterInfo == null) {
                        continue;
                    }
                    if (BattleLogic.Instance._playerActors[i].CurrentHp <= 0) {
                        continue;
                    }
                    if (!CheckTarget(BattleLogic.Instance._playerActors[i])) {
                        continue;
                    }
                    targets.Add(BattleLogic.Instance._playerActors[i]);
                }
                break;
            case ActorType.Enemy:
                for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++) {
                    if (BattleLogic.Instance._enemyActors[i].MonsterInfo == null) {
                        continue;
                    }
                    if (BattleLogic.Instance._enemyActors[i].CurrentHp <= 0) {
                        continue;
                    }
                    if (!CheckTarget(BattleLogic.Instance._enemyActors[i])) {
                        continue;
                    }
                    targets.Add(BattleLogic.Instance._enemyActors[i]);
                }
                break;
            default:
                break;
        }
        yield return StartCoroutine(DoSkill(targets));
    }

    /// <summary>
    /// Value is a percentage multiplier. With Value 150 and EnhanceDamageFactor 1.0, kind 0 sets
    /// the factor to 1.5. Because the factor is multiplied rather than overwritten, several buffs
    /// combine in any order.
    /// </summary>
    public void OnBuffBegin(BaseBuff buff) {
        switch (Target) {
            case 0:
                buff.Target.EnhanceDamageFactor = buff.Target.EnhanceDamageFactor * (Value / 100f);
                break;
            case 1:
                buff.Target.EnhanceHpFactor = buff.Target.EnhanceHpFactor * (Value / 100f);
                break;
            case 2:
                buff.Target.EnhanceDamageFactor = buff.Target.EnhanceDamageFactor * (Value / 100f);
                buff.Target.EnhanceHpFactor = buff.Target.EnhanceHpFactor * (Value / 100f);
                break;
        }

        if (SkillInfo.TargetBubbleEffectIndex > 0) {
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
        }
    }

    /// <summary>
    /// Dividing by the same Value / 100 undoes OnBuffBegin exactly, for example 1.5 / 1.5 = 1.0,
    /// even when other buffs changed the factor in between. This relies on Value and Target being
    /// unchanged since the buff began.
    /// </summary>
    public void OnBuffEnd(BaseBuff buff) {
        switch (Target) {
            case 0:
                buff.Target.EnhanceDamageFactor = buff.Target.EnhanceDamageFactor / (Value / 100f);
                break;
            case 1:
                buff.Target.EnhanceHpFactor = buff.Target.EnhanceHpFactor / (Value / 100f);
                break;
            case 2:
                buff.Target.EnhanceDamageFactor = buff.Target.EnhanceDamageFactor / (Value / 100f);
                buff.Target.EnhanceHpFactor = buff.Target.EnhanceHpFactor / (Value / 100f);
                break;
        }
    }

    /// <summary>
    /// Red, Blue and Green keep their own enum values, while Light and Dark map to 3 and 4. Any
    /// other attribute maps to 0 and so tests the lowest bit.
    /// </summary>
    public static int AttributeToInt(MonsterAttribute attribute) {
        switch (attribute) {
            case MonsterAttribute.Red:
            case MonsterAttribute.Blue:
            case MonsterAttribute.Green:
                return (int)attribute;
            case MonsterAttribute.Light:
                return 3;
            case MonsterAttribute.Dark:
                return 4;
            default:
                return 0;
        }
    }
}
