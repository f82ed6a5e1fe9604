/*
 * Heals living actors on the caster's own side once and may remove poison from each healed target.
 * InitSkill reads target count, calculation type and two anti-poison chances from the skill index,
 * and fixes the duration at 1. DoSkill() picks either the whole side or a random set of living
 * actors. DoSkill(targets) preloads the heal effect and then calls DoRestoreHp for each living
 * target. DoRestoreHp heals the target, plays the effect, and rolls IsSuccessToAntiPoison when the
 * target carries a poison buff.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

public class RestoreHpAndAntiPoison : BaseSkill
{
    public RestoreHpAndAntiPoison() { }

    public int HowManyTarget { get; internal set; }

    public CalculationType CalculationType { get; internal set; }

    public int EndAfterThisTurn { get; internal set; }

    /// <summary>
    /// Chance percentages at the lowest and highest skill level; a stored 0 becomes 100.
    /// </summary>
    public int MinimumAntiPoisonChance { get; internal set; }
    public int MaximumAntiPoisonChance { get; internal set; }

    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        base.InitSkill(skillInfo, level, caster);
        HowManyTarget = skillInfo.Index.Slice(2);
        CalculationType = (CalculationType)skillInfo.Index.Slice(3);
        EndAfterThisTurn = 1;

        MinimumAntiPoisonChance = (int)skillInfo.Index.Slice(5, 6);
        MinimumAntiPoisonChance = MinimumAntiPoisonChance == 0 ? 100 : MinimumAntiPoisonChance;
        MaximumAntiPoisonChance = (int)skillInfo.Index.Slice(7, 8);
        MaximumAntiPoisonChance = MaximumAntiPoisonChance == 0 ? 100 : MaximumAntiPoisonChance;
    }

    public override bool CanDoSkillNow()
    {
        List<BaseActorObject> checkList = new List<BaseActorObject>();

        switch (Caster.ActorType)
        {
            case ActorType.Player:
                checkList = BattleLogic.Instance._playerActors;
                break;

            case ActorType.Enemy:
                checkList = BattleLogic.Instance._enemyActors;
                break;
        }

        // Only the caster's own side is checked, and HP deficit is not checked, so the skill can
        // run when every actor is at full HP.
        return checkList.Where(l => l.MonsterInfo != null && l.CurrentHp > 0).Count() > 0;
    }

    public bool IsSuccessToAntiPoison()
    {
        // Interpolates linearly by level. Example: minimum 40, maximum 80, MaxLevel 5 and Level 3
        // give t = 0.5 and a chance of 60. With MaxLevel 1 or less, the minimum is used.
        int mixPercent = SkillInfo.MaxLevel > 1 ? Mathf.FloorToInt(Mathf.Lerp(MinimumAntiPoisonChance, MaximumAntiPoisonChance, (Level - 1.0f) / (SkillInfo.MaxLevel - 1f))) : MinimumAntiPoisonChance;
        // The integer overload returns 0 to 99, so success has a mixPercent percent chance, and a
        // chance of 100 always succeeds.
        int roll = UnityEngine.Random.Range(0, 100);

        Debug.LogWarning(roll + ":" + mixPercent);
        return roll < mixPercent;
    }

    /// <summary>
    /// Unlike RestoreHp, there are no attribute or existing-buff checks: every living actor with
    /// MonsterInfo passes.
    /// </summary>
    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
    {
        List<BaseActorObject> filteredTargets = new List<BaseActorObject>();
        foreach (BaseActorObject target in targets)
        {
            if (target.MonsterInfo == null)
                continue;

            if (target.CurrentHp <= 0)
                continue;

            filteredTargets.Add(target);
        }
        return filteredTargets;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        Debug.LogWarning("*&^%$#@!");
        string effectName = "StatusEffect_025";

         // The effect preload runs to completion before any heal reads StatusEffect_025 from
         // Effects.
         foreach( var o in ResourceController.Instance.PreLoadEffect(effectName))
             yield return o;

        List<BaseActorObject> filteredTargets = FilterTarget(targets);

        filteredTargets.ForEach(delegate (BaseActorObject obj)
        {
            DoRestoreHp(obj, 0);
        }
        );

        yield return null;
    }

    public override IEnumerator DoSkill()
    {
        List<BaseActorObject> targets = new List<BaseActorObject>();

        switch (HowManyTarget)
        {
            case 0:     // 전체
                switch (Caster.ActorType)
                {
                    case ActorType.Player:
                        targets = BattleLogic.Instance._playerActors;
                        break;

                    case ActorType.Enemy:
                        targets = BattleLogic.Instance._enemyActors;
                        break;
                }
                break;
            // Any nonzero HowManyTarget is the maximum number of random living actors to pick.
            default:    // 랜덤
                switch (Caster.ActorType)
                {
                    case ActorType.Player:
                        targets = PickRandomTarget(BattleLogic.Instance._playerActors, HowManyTarget);
                        break;
                    case ActorType.Enemy:
                        targets = PickRandomTarget(BattleLogic.Instance._enemyActors, HowManyTarget);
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
        // Shuffles the indices by ordering them on random keys, and the loop then keeps living
        // actors until count is reached. Example: 5 actors with 2 dead and count 4 return the 3
        // living ones.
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
        if (SkillInfo.IsLeaderSkill)
        {
            if (Caster.CurrentHp <= 0)
                return;

            target.SetLeaderSkillEffect();
        }

        // Same amount formulas as RestoreHp: Fixed uses Value, DamageProp uses a percentage of the
        // caster's boosted damage, and HpProp uses a percentage of the target's MaxHp.
        int restoreAmount = 0;
        switch (CalculationType)
        {
            case CalculationType.Fixed:
                restoreAmount = Value;
                break;

            case CalculationType.DamageProp:
                restoreAmount = Mathf.FloorToInt((Caster.CurrentDamage * Caster.EnhanceDamageFactor) * (Value) / 100f);
                break;

            case CalculationType.HpProp:
                restoreAmount = Mathf.FloorToInt(target.MaxHp * (Value) / 100f);
                break;
        }

        var damageLabel = BattleLogic.Instance.GetDamageLabel();
        damageLabel.transform.position = target.transform.TransformPoint(new Vector3(UnityEngine.Random.Range(0, 50), UnityEngine.Random.Range(150, 200), 0f));
        damageLabel.prefix = "+ ";
        damageLabel.color = ColorPreset.RestoreHp;
        damageLabel.criticalOrMiss.gameObject.SetActive(false);
        damageLabel.Play(restoreAmount);

        target.CurrentHp += restoreAmount;
        target.UIHp += restoreAmount;
        target.ActorUI.gameObject.SendMessage("UpdateUI");

        if (Caster != target)   // 자신에게 걸면 스텟 표시안함.
            target.CheckStatus();

        string buffEffectName = "StatusEffect_025";
        var buffEffect = ResourceController.Instance.Effects[buffEffectName];
        NGUITools.AddChild(target.ActorUI.monsterTextures.gameObject, buffEffect).GetComponent<BaseSkillEffect>().target = target.ActorUI.monsterTextures.transform;
        buffEffect = null;

        for (int i = 0; i < target.Buffs.Count; i++)
        {
            Debug.LogWarning(target.Buffs[i].skillType.ToString());
        }

        // One roll covers all poison buffs on the target: on success every Poison and
        // CleanseAndPoison buff is destroyed, and on failure none are. The matches are copied with
        // ToList before DestroyBuff runs.
        if (target.Buffs.Count(l => l.skillType == SkillType.Poison || l.skillType == SkillType.CleanseAndPoison) > 0)
        {
            Debug.LogWarning("Have Poison");
            if (IsSuccessToAntiPoison())
            {
                Debug.LogWarning("Succee To Anti Poison");
                target.Buffs.Where(l => l.skillType == SkillType.Poison || l.skillType == SkillType.CleanseAndPoison).ToList().ForEach(delegate (BaseBuff obj)
                {
                    obj.DestroyBuff();
                }
                );
            }
        }
    }
}
