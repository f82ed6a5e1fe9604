/*
 * Self-buff skill: DoSkill puts one buff on the caster and first removes any earlier non-leader
 * buff of this type. The new buff's CheckCondition returns a percent that grows with the target's
 * attack order in the turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniLinq;

/// <summary>
/// 공격 순서 강화: 자신에게 버프를 걸어, 이번 턴에 늦게 공격할수록 (공격 순서 × Value)% 만큼 데미지가 오른다.
/// </summary>
public class EnhanceByAttackOrder : BaseSkill {
    /// <summary>
    /// 몇 턴 동안 지속되는지
    /// </summary>
    public int EndAfterThisTurn { get; set; }

    public override bool CanDoSkillNow() {
        return Caster.MonsterInfo != null && Caster.CurrentHp > 0;
    }

    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster) {
        // The buff's duration comes from the skill index through Slice(3), and it is read before
        // base.InitSkill runs.
        EndAfterThisTurn = skillInfo.Index.Slice(3);
        base.InitSkill(skillInfo, level, caster);
    }

    public override IEnumerator DoSkill() {
        List<BaseActorObject> targets = new List<BaseActorObject>();
        // A caster without monster info or with no HP gets an empty list, so no buff is added.
        if (CanDoSkillNow()) {
            targets.Add(Caster);
        }
        yield return StartCoroutine(DoSkill(targets));
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets) {
        targets.ForEach(obj => {
            obj.Buffs.Where(buff => buff.skillType == SkillType.EnhanceByAttackOrder && !buff.SkillInfo.IsLeaderSkill).ToList().ForEach(buff => buff.DestroyBuff());
            BaseBuff temp = obj.gameObject.AddComponent<BaseBuff>();
            temp.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn, EndAfterThisTurn, obj);
            temp.CheckCondition = new BaseBuff.CheckConditionDelegate(CheckCondition);
        });

        yield return null;
    }

    public int CheckCondition(BaseBuff buff) {
        // Percent multiplier: with Value 10 at attack order 3 it returns 100 + 10 × 3 = 130.
        return 100 + buff.SkillInfo.GetValue(buff.Level) * buff.Target.currentAttackOrder;
    }
}
