/*
 * Models a poison tick as an attack whose damage comes from either a Poison or a CleanseAndPoison
 * source; each constructor sets one source and nulls the other. DoAttack applies the hit to every
 * target and triggers a status check straight away. GetDamage works out the amount, and the result
 * always counts as a hit and never as a critical.
 */
using System;
using UnityEngine;

public class PoisonAttackInfo : BaseAttackInfo
{
    public Poison Poison { get; internal set; }
    public CleanseAndPoison CleanseAndPoison { get; internal set; }

    public PoisonAttackInfo(Poison poison)
    {
        Poison = poison;
        CleanseAndPoison = null;
        AttackType = AttackType.Poison;
        AttackCategory = AttackCategory.Common;
    }

    public PoisonAttackInfo(CleanseAndPoison cleanseAndPoison)
    {
        CleanseAndPoison = cleanseAndPoison;
        Poison = null;
        AttackType = AttackType.Poison;
        AttackCategory = AttackCategory.Common;
    }
    

    public override void InitAttackInfo(BaseActorObject attacker)
    {
        base.InitAttackInfo(attacker);
        IsGetRelationSkillPoint = RelationSkillPointType.Skilled;
    }

    public override void DoAttack()
    {
        for (int index = 0; index < AttackTargets.Count; index++)
        {
            AttackTargets[index].BeAttacked(this);
            // Each target's ElapsedTime is zeroed and its wait flag cleared before CheckStatus is
            // called right after the hit.
            AttackTargets[index].ElapsedTime = 0;
            AttackTargets[index].OnWaitForCheckStatus = false;
            AttackTargets[index].CheckStatus();
        }
    }

    public override int GetDamage(BaseActorObject defender)
    {
        if (AttackTargets.Contains(defender) == false)
        {
            Debug.LogError("");
        }
        SetIsThisAttackHit(defender, true);
        SetIsThisAttackCritical(defender, false);
        var calcedDamage = 0;
        if (Poison != null)
        {
            switch (this.Poison.CalculationType)
            {
                case CalculationType.Fixed:
                    calcedDamage = Poison.Value;
                    break;
                case CalculationType.DamageProp:
                    // For example, CurrentDamage 200, EnhanceDamageFactor 1.5 and Value 20 give
                    // floor(200 * 1.5 * 20 / 100) = 60.
                    calcedDamage = Mathf.FloorToInt((Poison.CurrentDamage * Poison.EnhanceDamageFactor) * Poison.Value / 100f);
                    break;
                case CalculationType.HpProp:
                    var currentHp = Poison.CurrentHp;
                    var maxHp = Poison.MaxHp;
                    // The HP ratio is clamped to 0.01..1 and scaled to an index from 1 to 100. The
                    // Lerp maps index 1 to a factor of 1 and index 100 to 0.1, so a lower ratio
                    // gives more damage. For example, 50/100 gives index 50 and a factor of about
                    // 0.555; with defender CurrentDamage 100 and Value 40, that gives floor(22.2)
                    // = 22.
                    var index = Mathf.FloorToInt(Mathf.Clamp(currentHp / (float)maxHp, .01f, 1f) * 100f);
                    calcedDamage = Mathf.FloorToInt(defender.CurrentDamage * Poison.Value / 100f * Mathf.Lerp(1f, .1f, (index - 1f) / (100f - 1f)));
                    break;
            }
        }
        else if (CleanseAndPoison != null)
        {
            calcedDamage = Mathf.FloorToInt((CleanseAndPoison.CurrentDamage * CleanseAndPoison.EnhanceDamageFactor) * CleanseAndPoison.Value / 100f);
        }
		
        // The reduction starts at 1 minus the defender's DamageReduce. ReduceDamage and
        // ImmuneAttack buffs scale it by their percentage, EnhanceByAttackOrder scales
        // multiDamage, and BubbleRoulette multiplies an integer multiplier.
        var damageAdjust = 1f - defender.DamageReduce;
        var rouletteMulti = 1;
        var multiDamage = 1f;

        for (var index = 0; index < defender.Buffs.Count; index++)
        {
            var buff = defender.Buffs[index];
            switch (buff.skillType)
            {
                case SkillType.ReduceDamage:
                    damageAdjust *= buff.CheckCondition2(buff, this) / 100f;
                    break;
                case SkillType.ImmuneAttack:
                    damageAdjust *= buff.CheckCondition2(buff, this) / 100f;
                    break;
                case SkillType.BubbleRoulette:
                    rouletteMulti *= buff.CheckCondition2(buff, this);
                    break;
                case SkillType.EnhanceByAttackOrder:
                    multiDamage *= buff.CheckCondition(buff) / 100f;
                    break;
            }
        }

        // The reduced damage is held between 1 and the unreduced amount. For example, 60 with
        // DamageReduce 0.25 gives 45, and a buff that returns 0 still leaves 1. The roulette
        // multiplier is applied after this clamp, so the clamp does not bound it.
        calcedDamage = Mathf.Clamp(Mathf.FloorToInt(calcedDamage * multiDamage * damageAdjust), 1, Mathf.FloorToInt(calcedDamage * multiDamage));
        SetCalcedDamage(defender, calcedDamage * rouletteMulti, 0, calcedDamage, false);
		
        return calcedDamage * rouletteMulti;
    }
	
}
