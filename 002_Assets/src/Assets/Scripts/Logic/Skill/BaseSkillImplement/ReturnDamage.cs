/*
 * Attaches a ReturnDamage buff either to the caster or to every eligible living actor on the
 * caster's side. InitSkill sets target count and duration from the skill index and then calls the
 * base. DoSkill() collects the targets, and DoSkill(targets) filters them again. For each target
 * it adds a BaseBuff, with OnBuffBegin showing the bubble effect and CheckCondition registered as
 * the buff's CheckCondition2 handler, which receives the buff and an attack info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

public class ReturnDamage : BaseSkill
{
    public ReturnDamage() { }

    int _endAfterThisTurn;
    public int EndAfterThisTurn
    {
        get
        {
            return _endAfterThisTurn;
        }
        set
        {
            _endAfterThisTurn = value;
        }
    }

    /// <summary>
    /// 1 targets only the caster; any other value targets the whole own side.
    /// </summary>
    int _howManyTarget;
    public int HowManyTarget
    {
        get
        {
            return _howManyTarget;
        }
        set
        {
            _howManyTarget = value;
        }
    }

    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        HowManyTarget = skillInfo.Index.Slice(2);
        EndAfterThisTurn = skillInfo.Index.Slice(3);
        base.InitSkill(skillInfo, level, caster);

    }
    public override bool CanDoSkillNow()
    {

        // Any actor type other than Player or Enemy returns false.
        switch (Caster.ActorType)
        {
            case ActorType.Player:

                return BattleLogic.Instance._playerActors.Where(l => l.MonsterInfo != null && l.CurrentHp > 0).Count() > 0;

            case ActorType.Enemy:

                return BattleLogic.Instance._enemyActors.Where(l => l.MonsterInfo != null && l.CurrentHp > 0).Count() > 0;
        }

        return false;
    }

    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
    {
        List<BaseActorObject> filteredTargets = new List<BaseActorObject>();
        foreach (BaseActorObject target in targets)
        {
            if (target.MonsterInfo == null)
                continue;

            if (target.CurrentHp <= 0)
                continue;

            // A target that already holds a non-leader ReturnDamage buff is skipped so these buffs
            // do not stack; this also applies to the caster when HowManyTarget is 1.
            if (target.Buffs.Where(l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.ReturnDamage).Count() > 0)
                continue;

            filteredTargets.Add(target);
        }
        return filteredTargets;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        List<BaseActorObject> filteredTargets = FilterTarget(targets);

        filteredTargets.ForEach(delegate (BaseActorObject obj)
        {
            BaseBuff buff = obj.gameObject.AddComponent<BaseBuff>();
            // Duration: 0 stays 0 and any other value is raised by one. For example,
            // EndAfterThisTurn 2 passes 3 for both duration arguments.
            buff.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn == 0 ? 0 : EndAfterThisTurn + 1, EndAfterThisTurn == 0 ? 0 : EndAfterThisTurn + 1, obj);
            buff.OnBuffBegin += OnBuffBegin;
            buff.CheckCondition2 += CheckCondition;
        }
        );
        yield return null;
    }

    public override IEnumerator DoSkill()
    {
        List<BaseActorObject> targets = new List<BaseActorObject>();

        if (HowManyTarget == 1)
        {
            targets.Add(Caster);
        }
        else
        {
            // Applies the same three checks as FilterTarget, which runs them again in
            // DoSkill(targets).
            switch (Caster.ActorType)
            {
                case ActorType.Player:
                    for (int i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
                    {
                        if (BattleLogic.Instance._playerActors[i].MonsterInfo == null)
                            continue;

                        if (BattleLogic.Instance._playerActors[i].CurrentHp <= 0)
                            continue;

                        if (BattleLogic.Instance._playerActors[i].Buffs.Where(l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.ReturnDamage).Count() > 0)
                            continue;

                        targets.Add(BattleLogic.Instance._playerActors[i]);
                    }
                    break;

                case ActorType.Enemy:

                    for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
                    {
                        if (BattleLogic.Instance._enemyActors[i].MonsterInfo == null)
                            continue;

                        if (BattleLogic.Instance._enemyActors[i].CurrentHp <= 0)
                            continue;

                        if (BattleLogic.Instance._enemyActors[i].Buffs.Where(l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.ReturnDamage).Count() > 0)
                            continue;

                        targets.Add(BattleLogic.Instance._enemyActors[i]);
                    }
                    break;
            }
        }
        yield return StartCoroutine(DoSkill(targets));
    }

    /// <summary>
    /// Returns 0 for Breath attacks of type Red, Blue, Green, Light or Dark, and 1 for any other
    /// attack type or category.
    /// </summary>
    public int CheckCondition(BaseBuff buff, BaseAttackInfo attackInfo)
    {
        if (attackInfo.AttackCategory == AttackCategory.Breath)
        {
            switch (attackInfo.AttackType)
            {
                case AttackType.Red:
                case AttackType.Blue:
                case AttackType.Green:
                case AttackType.Light:
                case AttackType.Dark:
                    return 0;
            }
            return 1;
        }
        return 1;
    }

    /// <summary>
    /// Shows the skill's bubble effect on the buffed actor when an effect index above 0 is
    /// configured.
    /// </summary>
    public void OnBuffBegin(BaseBuff buff)
    {
        if (SkillInfo.TargetBubbleEffectIndex > 0)
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
    }
}
