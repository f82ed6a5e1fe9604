/*
 * Heals actors on the caster's side or the opposing side, either once or as a turn-based buff,
 * with targets limited by an attribute bit mask. InitSkill must run first because it reads target
 * count, calculation type, duration, side and attribute mask from the skill index, and every later
 * check uses those values. DoSkill() picks candidates (a whole side, the caster, or the single
 * most wounded eligible actor) and passes them to DoSkill(targets). That method filters them, then
 * either heals at once or attaches a BaseBuff whose begin and cycle events call back into
 * OnBuffBegin and OnBuffCycle. DoRestoreHp computes, applies and displays every heal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

public class RestoreHp : BaseSkill
{
    public RestoreHp() { }

    /// <summary>
    /// 0 selects the caster's own side and any other value selects the opposing side, both in
    /// CanDoSkillNow and in DoSkill().
    /// </summary>
    public int IsAllyOrOpponent { get; internal set; }

    /// <summary>
    /// Bit mask of accepted main attributes; CheckTarget tests bit
    /// AttributeToInt(target.MainAttribute) against it.
    /// </summary>
    private int _attributeTarget;
    public int AttributeTarget
    {
        get
        {
            return _attributeTarget;
        }
        set
        {
            _attributeTarget = value;
        }
    }


    /// <summary>
    /// 1 means a one-off heal with no buff; any other value becomes the buff's duration and turns
    /// on the no-stacking check in FilterTarget.
    /// </summary>
    private int _endAfterThisTurn;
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
    /// 0 targets a whole side, 9 targets only the caster, and any other value targets the single
    /// eligible actor with the lowest HP ratio.
    /// </summary>
    private int _howManyTarget;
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

    private CalculationType _calculationType;
    public CalculationType CalculationType
    {
        get
        {
            return _calculationType;
        }
        set
        {
            _calculationType = value;
        }
    }

    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        base.InitSkill(skillInfo, level, caster);
        HowManyTarget = skillInfo.Index.Slice(2);
        CalculationType = (CalculationType)skillInfo.Index.Slice(3);
        EndAfterThisTurn = skillInfo.Index.Slice(4);
        AttributeTarget = skillInfo.Index.Slice(6, 7);
        IsAllyOrOpponent = skillInfo.Index.Slice(5);
    }

    public override bool CanDoSkillNow()
    {
        List<BaseActorObject> checkList = new List<BaseActorObject>();

        // A caster that is neither Player nor Enemy leaves checkList empty, so the skill reports
        // that it cannot run.
        switch (Caster.ActorType)
        {
            case ActorType.Player:
                checkList = IsAllyOrOpponent == 0 ? BattleLogic.Instance._playerActors : BattleLogic.Instance._enemyActors;
                break;

            case ActorType.Enemy:
                checkList = IsAllyOrOpponent == 0 ? BattleLogic.Instance._enemyActors : BattleLogic.Instance._playerActors;
                break;
        }

        // Uses the same predicate as the default branch of DoSkill(), so a true result here means
        // that branch finds at least one actor, as long as nothing changes between the two calls.
        return checkList.Where(l => l.MonsterInfo != null && l.CurrentHp > 0 && l.CurrentHp != l.MaxHp && CheckTarget(l)).Count() > 0;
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

            // Over-time heals do not stack: when this skill creates a buff, a target that already
            // carries a non-leader RestoreHp buff is skipped. One-off heals (EndAfterThisTurn 1)
            // ignore existing buffs.
            if (EndAfterThisTurn != 1 && target.Buffs.Where(l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.RestoreHp).Count() > 0)
                continue;

            if (!CheckTarget(target))
                continue;

            filteredTargets.Add(target);
        }
        return filteredTargets;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        if (EndAfterThisTurn == 1)
        {
            List<BaseActorObject> filteredTargets = FilterTarget(targets);

            filteredTargets.ForEach(delegate (BaseActorObject obj)
            {
                DoRestoreHp(obj, 0);
            }
            );
        }
        else
        {
            List<BaseActorObject> filteredTargets = FilterTarget(targets);

            filteredTargets.ForEach(delegate (BaseActorObject obj)
            {
                BaseBuff buff = obj.gameObject.AddComponent<BaseBuff>();
                // The same EndAfterThisTurn value is passed for both duration arguments.
                buff.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn, EndAfterThisTurn, obj);
                buff.OnBuffBegin += OnBuffBegin;
                buff.OnBuffCycle += OnBuffCycle;

                // Non-leader skills also heal immediately on cast, and OnBuffCycle skips the
                // buff's turn 0 so that turn is not healed twice; leader skills heal only through
                // buff cycles.
                if (SkillInfo.IsLeaderSkill == false)
                {
                    DoRestoreHp(obj, 0);
                }
            }
            );
        }

        yield return null;
    }

    public override IEnumerator DoSkill()
    {
        List<BaseActorObject> targets = new List<BaseActorObject>();

        switch (HowManyTarget)
        {
            // The live BattleLogic list is passed as is; FilterTarget builds a new list, so the
            // side list itself is not modified.
            case 0:     // 한팀
                switch (Caster.ActorType)
                {
                    case ActorType.Player:
                        targets = IsAllyOrOpponent == 0 ? BattleLogic.Instance._playerActors : BattleLogic.Instance._enemyActors;
                        break;

                    case ActorType.Enemy:
                        targets = IsAllyOrOpponent == 0 ? BattleLogic.Instance._enemyActors : BattleLogic.Instance._playerActors;
                        break;
                }
                break;
            case 9:     // 본인
                targets.Add(Caster);
                break;
            // Among living, damaged actors that pass CheckTarget, the lowest CurrentHp/MaxHp wins.
            // For example, 300/1000 (0.3) is picked over 450/900 (0.5). At least one such actor
            // must exist, which is what CanDoSkillNow checks.
            default:
                switch (Caster.ActorType)
                {
                    case ActorType.Player:

                        if (IsAllyOrOpponent == 0)
                            targets.Add(BattleLogic.Instance._playerActors.Where(l => l.MonsterInfo != null && l.CurrentHp > 0 && l.CurrentHp != l.MaxHp && CheckTarget(l)).OrderBy(l => (float)l.CurrentHp / (float)l.MaxHp).ToList()[0]);
                        else
                            targets.Add(BattleLogic.Instance._enemyActors.Where(l => l.MonsterInfo != null && l.CurrentHp > 0 && l.CurrentHp != l.MaxHp && CheckTarget(l)).OrderBy(l => (float)l.CurrentHp / (float)l.MaxHp).ToList()[0]);
                        break;

                    case ActorType.Enemy:
                        if (IsAllyOrOpponent == 0)
                            targets.Add(BattleLogic.Instance._enemyActors.Where(l => l.MonsterInfo != null && l.CurrentHp > 0 && l.CurrentHp != l.MaxHp && CheckTarget(l)).OrderBy(l => (float)l.CurrentHp / (float)l.MaxHp).ToList()[0]);
                        else
                            targets.Add(BattleLogic.Instance._playerActors.Where(l => l.MonsterInfo != null && l.CurrentHp > 0 && l.CurrentHp != l.MaxHp && CheckTarget(l)).OrderBy(l => (float)l.CurrentHp / (float)l.MaxHp).ToList()[0]);
                        break;
                }
                break;
        }

        yield return StartCoroutine(DoSkill(targets));
    }

    public List<BaseActorObject> PickRandomTarget(List<BaseActorObject> randomTarget, int count)
    {
        List<BaseActorObject> targets = new List<BaseActorObject>();
        System.Random rnd = new System.Random();
        int[] randomIndex = Enumerable.Range(0, randomTarget.Count).OrderBy(l => rnd.Next()).ToArray();

        for (int i = 0; i < randomIndex.Length; i++)
        {
            if (targets.Contains(randomTarget[randomIndex[i]]))
                continue;

            if (randomTarget[randomIndex[i]].CurrentHp <= 0)
                continue;

            targets.Add(randomTarget[randomIndex[i]]);

            if (targets.Count >= count)
                break;
        }
        return targets;
    }

    public void DoRestoreHp(BaseActorObject target, int index)
    {
        // A leader skill heals nothing once its caster is dead, and this includes cycles of buffs
        // it has already attached.
        if (SkillInfo.IsLeaderSkill)
        {
            if (Caster.CurrentHp <= 0)
                return;

            target.SetLeaderSkillEffect();
        }

        int restoreAmount = 0;
        // Any other CalculationType leaves restoreAmount at 0, but the label and effect still
        // play.
        switch (CalculationType)
        {
            case CalculationType.Fixed:
                restoreAmount = Value;
                break;

            case CalculationType.DamageProp:
                // Example: CurrentDamage 200, EnhanceDamageFactor 1.5 and Value 30 give floor(300
                // * 30 / 100) = 90.
                restoreAmount = Mathf.FloorToInt((Caster.CurrentDamage * Caster.EnhanceDamageFactor) * (Value) / 100f);
                break;

            case CalculationType.HpProp:
                // Example: MaxHp 1234 and Value 15 give floor(185.1) = 185.
                restoreAmount = Mathf.FloorToInt(target.MaxHp * (Value) / 100f);
                break;
        }

        var damageLabel = BattleLogic.Instance.GetDamageLabel();
        // The label appears at a random offset of 0 to 50 horizontally and 150 to 200 vertically
        // in the target's local space.
        damageLabel.transform.position = target.transform.TransformPoint(new Vector3(UnityEngine.Random.Range(0, 50), UnityEngine.Random.Range(150, 200), 0f));
        damageLabel.prefix = "+ ";
        damageLabel.color = ColorPreset.RestoreHp;
        damageLabel.criticalOrMiss.gameObject.SetActive(false);
        damageLabel.Play(restoreAmount);

        // Logical HP and displayed HP are raised by the same amount before the UI is told to
        // refresh.
        target.CurrentHp += restoreAmount;
        target.UIHp += restoreAmount;        
        target.ActorUI.gameObject.SendMessage("UpdateUI");

        if (Caster != target)   // 자신에게 걸면 스텟 표시안함.
            target.CheckStatus();

        // Spawns the heal effect as a child of the target's monster texture and points its
        // BaseSkillEffect at that transform.
        var buffEffect = ResourceController.Instance.Effects["StatusEffect_001"];
        NGUITools.AddChild(target.ActorUI.monsterTextures.gameObject, buffEffect).GetComponent<BaseSkillEffect>().target = target.ActorUI.monsterTextures.transform;
        buffEffect = null;
    }

    public void OnBuffBegin(BaseBuff buff)
    {
        if (SkillInfo.TargetBubbleEffectIndex > 0)
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
    }

    public void OnBuffCycle(BaseBuff buff)
    {
        if (buff.ElapsedTurn == 0 && buff.SkillInfo.IsLeaderSkill == false)
            return;

        // The heal index passed is one more than the buff's elapsed turn count.
        DoRestoreHp(buff.Target, buff.ElapsedTurn + 1);
    }

    public void OnBuffEnd(BaseBuff buff)
    {
    }

    /// <summary>
    /// Cases 0 and default test the same attribute bit, and case 9 accepts only the caster.
    /// Example: AttributeTarget 24 (binary 11000) accepts only Light (bit 3) and Dark (bit 4).
    /// </summary>
    bool CheckTarget(BaseActorObject target)
    {
        switch (HowManyTarget)
        {
            case 0:
                return (AttributeTarget & Mathf.FloorToInt(Mathf.Pow(2, (float)AttributeToInt(target.MainAttribute)))) != 0;
            case 9:
                return Caster == target;
            default:
                return (AttributeTarget & Mathf.FloorToInt(Mathf.Pow(2, (float)AttributeToInt(target.MainAttribute)))) != 0;
        }
    }

    /// <summary>
    /// Maps an attribute to its bit position: Red, Blue and Green use their enum values, Light
    /// gives 3, Dark gives 4, and anything else gives 0.
    /// </summary>
    public static int AttributeToInt(MonsterAttribute attribute)
    {
        switch (attribute)
        {
            case MonsterAttribute.Red:
            case MonsterAttribute.Blue:
            case MonsterAttribute.Green:
                return (int)attribute;
            case MonsterAttribute.Light:
                return 3;
            case MonsterAttribute.Dark:
                return 4;
        }
        return 0;
    }
}
