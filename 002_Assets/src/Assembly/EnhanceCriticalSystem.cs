/*
 * Grants a timed buff that raises selected critical, accuracy and dodge stats on actors from the
 * caster's own side. DoSkill() picks targets from the battle lists according to HowManyTargets.
 * The list overload then filters them, optionally plays an effect and waits for it, and attaches
 * one BaseBuff per target. Each buff adds Value to every stat flagged in TargetCriticalCategory
 * through OnBuffBegin and subtracts it through OnBuffEnd. InitSkill must run before DoSkill
 * because it fills all three fields from the skill index.
 */
using System;
using UniLinq;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;


public class EnhanceCriticalSystem : BaseSkill
{
    /// <summary>
    /// Read from the skill index: 0 means the caster's whole side, 9 means the caster alone, and
    /// any other value picks that many living allies at random.
    /// </summary>
    public int HowManyTargets { get; internal set; }
    public int EndAfterThisTurn { get; internal set; }
    /// <summary>
    /// Bit flags tested with CheckBitValue: Unit1 to Unit5 select critical chance, critical resist,
    /// critical damage, attack accuracy and attack dodge, and several may be set at once.
    /// </summary>
    public int TargetCriticalCategory { get; internal set; }

    /// <summary>
    /// True while the caster's side has at least one actor with MonsterInfo and positive HP; an
    /// ActorType other than Player or Enemy gives false.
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

    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        HowManyTargets = skillInfo.Index.Slice(2);
        EndAfterThisTurn = skillInfo.Index.Slice(3);
        TargetCriticalCategory = skillInfo.Index.Slice(7, 8);

        base.InitSkill(skillInfo, level, caster);
    }

    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
    {
        var newTargets = new List<BaseActorObject>();

        foreach (var obj in targets)
        {
            if (obj.MonsterInfo == null) continue;
            if (obj.CurrentHp <= 0) continue;
            // Actors already carrying a non-leader EnhanceCriticalSystem buff are skipped, so
            // repeated casts do not stack the bonus; a leader-skill buff of the same type does not
            // block it.
            if (obj.Buffs.Count(l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.EnhanceCriticalSystem) > 0) continue;

            newTargets.Add(obj);
        }

        return newTargets;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        var filteredTargets = FilterTarget(targets);

        // When an effect index is set, the effect is preloaded by draining the loader's
        // enumerator, then instantiated, and the coroutine waits the seconds returned by
        // PoisonEffect.Init before any buff is applied.
        if (SkillInfo.SkillEffectIndex > 0)
        {
            string effectName = "SkillEffect_" + SkillInfo.SkillEffectIndex.ToString("0000");
            foreach (var item in ResourceController.Instance.PreLoadEffect(effectName))
                yield return item;

            GameObject _gameObject = Instantiate(ResourceController.Instance.Effects[effectName]) as GameObject;
            int _effectSeconds = _gameObject.GetComponent<PoisonEffect>().Init(Caster.ActorType);
            yield return new WaitForSeconds(_effectSeconds);
        }

        filteredTargets.ForEach(obj =>
        {
            var tempBuff = obj.gameObject.AddComponent<BaseBuff>();
            // The hooks are assigned with = rather than +=, which is fine here because the
            // component was just created.
            tempBuff.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn, EndAfterThisTurn, obj);
            tempBuff.OnBuffBegin = OnBuffBegin;
            tempBuff.OnBuffEnd = OnBuffEnd;
        });

        yield return null;
    }

    public override IEnumerator DoSkill()
    {
        var targets = new List<BaseActorObject>();

        switch (HowManyTargets)
        {
            case 0:
                switch ((ActorType)Caster.ActorType)
                {
                    case ActorType.Player:
                        // This is the battle list itself, but it is not changed, because
                        // FilterTarget copies the survivors into a new list.
                        targets = BattleLogic.Instance._playerActors;
                        break;
                    case ActorType.Enemy:
                        targets = BattleLogic.Instance._enemyActors;
                        break;
                }
                break;
            case 9:
                targets.Add(Caster);
                break;
            default:
                var rnd = new System.Random();
                switch ((ActorType)Caster.ActorType)
                {
                    case ActorType.Player:
                        // Random keys from rnd.Next() shuffle the living allies, and Take keeps
                        // the first HowManyTargets; with 3 living allies and HowManyTargets 5, all
                        // 3 are chosen.
                        targets.AddRange(BattleLogic.Instance._playerActors.Where(l => l.MonsterInfo != null && l.CurrentHp > 0).OrderBy(l => rnd.Next()).Take(HowManyTargets));
                        break;
                    case ActorType.Enemy:
                        targets.AddRange(BattleLogic.Instance._enemyActors.Where(l => l.MonsterInfo != null && l.CurrentHp > 0).OrderBy(l => rnd.Next()).Take(HowManyTargets));
                        break;
                }
                break;
        }

        yield return StartCoroutine(DoSkill(targets));
    }

    public void OnBuffBegin(BaseBuff buff)
    {
        // Each flag is checked on its own, so a category with Unit1 and Unit3 set adds Value to
        // both CriticalChanceByEquipped and CriticalDamageByEquipped.
        if ((TargetCriticalCategory.CheckBitValue(BinaryUnit.Unit1)))
            buff.Target.MonsterInfo.CriticalChanceByEquipped += Value;
        if ((TargetCriticalCategory.CheckBitValue(BinaryUnit.Unit2)))
            buff.Target.MonsterInfo.CriticalResistByEquipped += Value;
        if ((TargetCriticalCategory.CheckBitValue(BinaryUnit.Unit3)))
            buff.Target.MonsterInfo.CriticalDamageByEquipped += Value;
        if ((TargetCriticalCategory.CheckBitValue(BinaryUnit.Unit4)))
            buff.Target.MonsterInfo.AttackAccuracyByEquipped += Value;
        if ((TargetCriticalCategory.CheckBitValue(BinaryUnit.Unit5)))
            buff.Target.MonsterInfo.AttackDodgeByEquipped += Value;

        if (SkillInfo.TargetBubbleEffectIndex > 0)
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
    }

    public void OnBuffEnd(BaseBuff buff)
    {
        // This mirrors OnBuffBegin exactly; if Value or TargetCriticalCategory changed while the
        // buff was active, the subtraction would not cancel the earlier addition.
        if ((TargetCriticalCategory.CheckBitValue(BinaryUnit.Unit1)))
            buff.Target.MonsterInfo.CriticalChanceByEquipped -= Value;
        if ((TargetCriticalCategory.CheckBitValue(BinaryUnit.Unit2)))
            buff.Target.MonsterInfo.CriticalResistByEquipped -= Value;
        if ((TargetCriticalCategory.CheckBitValue(BinaryUnit.Unit3)))
            buff.Target.MonsterInfo.CriticalDamageByEquipped -= Value;
        if ((TargetCriticalCategory.CheckBitValue(BinaryUnit.Unit4)))
            buff.Target.MonsterInfo.AttackAccuracyByEquipped -= Value;
        if ((TargetCriticalCategory.CheckBitValue(BinaryUnit.Unit5)))
            buff.Target.MonsterInfo.AttackDodgeByEquipped -= Value;
    }
}
