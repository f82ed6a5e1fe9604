/*
 * Puts a stacking Fury buff on the caster alone and turns its stack count into a bonus. DoSkill()
 * adds the caster only when it is alive and carries no Fury buff. The list overload attaches a
 * FuryBuff starting at stack 0, wires both refresh hooks to OnBuffCycle and sets CheckCondition as
 * the condition hook.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class Fury : BaseSkill
{
    public int EndAfterThisTurn { get; internal set; }
    public int MaxStack { get; internal set; }

    public override bool CanDoSkillNow()
    {
        if (Caster.MonsterInfo == null)
            return false;

        if (Caster.CurrentHp <= 0)
            return false;

        return true;
    }

    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        EndAfterThisTurn = skillInfo.Index.Slice(3);
        MaxStack = skillInfo.Index.Slice(7, 8);

        base.InitSkill(skillInfo, level, caster);
    }

    public override IEnumerator DoSkill()
    {
        // 자신에게 버프 건다.
        var targets = new List<BaseActorObject>();

        // Any existing Fury buff blocks a new one, whether or not it comes from a leader skill.
        if (CanDoSkillNow() && Caster.Buffs.Count(l => l.skillType == global::SkillType.Fury) == 0)
            targets.Add(Caster);

        yield return StartCoroutine(DoSkill(targets));
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        targets.ForEach(obj =>
        {
            var tempBuff = obj.gameObject.AddComponent<FuryBuff>();
            tempBuff.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn, EndAfterThisTurn, obj);
            tempBuff.CurrentStack = 0;
            tempBuff.MaxStack = MaxStack;
            tempBuff.OnStatusEffectAfter += OnBuffCycle;
            tempBuff.OnBuffCycle += OnBuffCycle;
            tempBuff.CheckCondition = CheckCondition;

            tempBuff.UpdateLabel();
        });

        yield return null;
    }

    /// <summary>
    /// Returns 100 plus the per-level value times the stack, with the stack capped at MaxStack, and
    /// destroys the buff once the cap is reached; with value 10, MaxStack 3 and stack 3 it returns
    /// 130 and ends the buff.
    /// </summary>
    public int CheckCondition(BaseBuff buff)
    {
        var fury = (FuryBuff)buff;
        var stack = Mathf.Min(fury.CurrentStack, fury.MaxStack);
        var value = buff.SkillInfo.GetValue(buff.Level) * stack;

        if (fury.CurrentStack >= fury.MaxStack)
            buff.DestroyBuff();

        return 100 + value;
    }

    public void OnBuffCycle(BaseBuff buff)
    {
        var fury = (FuryBuff)buff;
        fury.UpdateLabel();
    }
}
