/*
 * Puts a timed immunity buff on the caster that decides, attack by attack, whether an incoming hit
 * is blocked. InitSkill reads a duration, an only/exclude switch and an ImmuneAttackType from the
 * skill index. DoSkill attaches a BaseBuff to the caster unless it already has a non-leader
 * ImmuneAttack buff, and hooks the bubble effect and CheckCondition to it. CheckCondition maps the
 * attack's element, its category or the attacker's monster type to 0 or 100, and can invert that
 * result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ImmuneAttack : BaseSkill
{
    private ImmuneAttackType _immuneTarget;
    private int _endAfterThisTurn;
    private int _onlyOrExclude;

    public int EndAfterThisTurn
    {
        get { return _endAfterThisTurn; }
        set { _endAfterThisTurn = value; }
    }

    public ImmuneAttackType ImmuneTarget
    {
        get { return _immuneTarget; }
        set { _immuneTarget = value; }
    }

    public int OnlyOrExclude
    {
        get { return _onlyOrExclude; }
        set { _onlyOrExclude = value; }
    }

    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        EndAfterThisTurn = skillInfo.Index.Slice(3);
        // 0 keeps the match result as it is; any other value inverts it.
        OnlyOrExclude = skillInfo.Index.Slice(4);
        ImmuneTarget = (ImmuneAttackType)skillInfo.Index.Slice(5, 6);

        base.InitSkill(skillInfo, level, caster);
    }

    /// <summary>
    /// Checks the caster's whole side for a living actor, although the buff only goes on the
    /// caster; an unknown ActorType gives false.
    /// </summary>
    public override bool CanDoSkillNow()
    {
        switch ((ActorType)Caster.ActorType)
        {
            case ActorType.Player:
                return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
            case ActorType.Enemy:
                return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
        }
        return false;
    }

    /// <summary>
    /// The target list is not read: the buff always lands on the caster, and a second non-leader
    /// ImmuneAttack buff is never added.
    /// </summary>
    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        if (Caster.Buffs.Count(l => l.SkillInfo.IsLeaderSkill == false && l.skillType == global::SkillType.ImmuneAttack) > 0)
            yield break;

        var tempBuff = Caster.gameObject.AddComponent<BaseBuff>();
        tempBuff.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn, EndAfterThisTurn, Caster);
        tempBuff.OnBuffBegin += OnBuffBegin;
        tempBuff.CheckCondition2 += CheckCondition;

        yield return null;
    }

    public override IEnumerator DoSkill()
    {
        var targets = new List<BaseActorObject>();
        targets.Add(Caster);

        yield return StartCoroutine(DoSkill(targets));
    }

    public int CheckCondition(BaseBuff buff, BaseAttackInfo attackInfo)
    {
        // 0 marks an attack the immunity covers and 100 one that passes; unmatched or unlisted
        // immunity types default to 100.
        var passPossibility = 100;

        switch (ImmuneTarget)
        {
            // Covers the five elemental types only; other attack types, such as Poison or
            // ReturnDamage, pass.
            case ImmuneAttackType.AllAttribute:
                switch (attackInfo.AttackType)
                {
                    case AttackType.Red:
                    case AttackType.Blue:
                    case AttackType.Green:
                    case AttackType.Light:
                    case AttackType.Dark:
                        passPossibility = 0;
                        break;
                    default:
                        passPossibility = 100;
                        break;
                }
                break;
            case ImmuneAttackType.Red:
                passPossibility = attackInfo.AttackType == AttackType.Red ? 0 : 100;
                break;
            case ImmuneAttackType.Blue:
                passPossibility = attackInfo.AttackType == AttackType.Blue ? 0 : 100;
                break;
            case ImmuneAttackType.Green:
                passPossibility = attackInfo.AttackType == AttackType.Green ? 0 : 100;
                break;
            case ImmuneAttackType.Light:
                passPossibility = attackInfo.AttackType == AttackType.Light ? 0 : 100;
                break;
            case ImmuneAttackType.Dark:
                passPossibility = attackInfo.AttackType == AttackType.Dark ? 0 : 100;
                break;
            // Blocks every attack regardless of its type or attacker.
            case ImmuneAttackType.AllMonsterType:
                passPossibility = 0;
                break;
            case ImmuneAttackType.Dealer:
                // Compares the attacker's monster type, read by its Index from
                // DataController.Instance.Monsters.
                passPossibility = DataController.Instance.Monsters[attackInfo.Attacker.Index].MonsterType == MonsterType.Dealer ? 0 : 100;
                break;
            case ImmuneAttackType.Healer:
                passPossibility = DataController.Instance.Monsters[attackInfo.Attacker.Index].MonsterType == MonsterType.Healer ? 0 : 100;
                break;
            case ImmuneAttackType.Tanker:
                passPossibility = DataController.Instance.Monsters[attackInfo.Attacker.Index].MonsterType == MonsterType.Tanker ? 0 : 100;
                break;
            case ImmuneAttackType.Magician:
                passPossibility = DataController.Instance.Monsters[attackInfo.Attacker.Index].MonsterType == MonsterType.Magician ? 0 : 100;
                break;
            case ImmuneAttackType.Materials:
                passPossibility = DataController.Instance.Monsters[attackInfo.Attacker.Index].MonsterType == MonsterType.Materials ? 0 : 100;
                break;
            case ImmuneAttackType.Breath:
                // Only breath attacks of the five elements are blocked; a breath of any other type
                // and every non-breath attack pass.
                if (attackInfo.AttackCategory == AttackCategory.Breath)
                {
                    switch (attackInfo.AttackType)
                    {
                        case AttackType.Red:
                        case AttackType.Blue:
                        case AttackType.Green:
                        case AttackType.Light:
                        case AttackType.Dark:
                            passPossibility = 0;
                            break;
                        default:
                            passPossibility = 100;
                            break;
                    }
                }
                else
                {
                    passPossibility = 100;
                }

                break;
            case ImmuneAttackType.Poion:
                passPossibility = attackInfo.AttackType == AttackType.Poison ? 0 : 100;
                break;
            case ImmuneAttackType.ReturnDamage:
                passPossibility = attackInfo.AttackType == AttackType.ReturnDamage ? 0 : 100;
                break;
            default:
                passPossibility = 100;
                break;
        }

        if (OnlyOrExclude == 0)
        {
            return passPossibility;
        }

        // Inverted mode: with ImmuneTarget Red and OnlyOrExclude 1, a Red attack gets 100 and a
        // Blue attack gets 0, so everything except red is blocked.
        return passPossibility > 0 ? 0 : 100;
    }

    /// <summary>
    /// Shows the skill's bubble effect over the buffed actor when an effect index is set.
    /// </summary>
    public void OnBuffBegin(BaseBuff buff)
    {
        if (SkillInfo.TargetBubbleEffectIndex > 0)
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
    }
}
