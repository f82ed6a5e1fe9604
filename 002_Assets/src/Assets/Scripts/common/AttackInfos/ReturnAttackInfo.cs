/*
 * Builds a one-target counterattack that the defender sends back at the original attacker, either
 * as a bubble-roulette hit or as returned damage. Each Init method makes the defender the
 * Attacker, adds the original attacker as the target, stores the damage ahead of time and calls
 * Preattack. GetDamage therefore only returns that stored value, marked as a non-critical hit.
 */
using System;
using UnityEngine;
using System.Linq;

public class ReturnAttackInfo : BaseAttackInfo {
    private bool isRouletteAttack;
    public ReturnAttackInfo()
       
    {
    }

    public override void InitAttackInfo(BaseActorObject attacker)
    {
        base.InitAttackInfo(attacker);
        IsGetRelationSkillPoint = RelationSkillPointType.Skilled;
    }

    public override void DoAttack(int index)
    {
        // An out-of-range index logs a warning and does nothing else.
        if(index >= AttackTargets.Count)
        {
            Debug.LogWarning("Error");
            return;
        }
        AttackTargets[index].BeAttacked(this);
        AttackTargets[index].ElapsedTime = 0;
        // Only the roulette version runs the target's status check immediately.
        if (isRouletteAttack)
        {
            AttackTargets[index].OnWaitForCheckStatus = false;
            AttackTargets[index].CheckStatus();
        }
        // The camera zooms out when this hit leaves a monster target at 0 HP, that target is not a
        // hallucination, it moves in front of the enemy to attack, and it has a current attack.
        if (AttackTargets[index].CurrentHp == 0 && AttackTargets[index].ActorType == ActorType.Monster && AttackTargets[index].IsHalucination ==false && AttackTargets[index].ActorUI.moveType == AttackMoveType.InFrontOfEnemy)
        {
            if (AttackTargets[index].CurrentAttack != null)
                BattleLogic.Instance.actorCamera.ZoomOut();
        }
    }
    public void InitForBubbleRoulette(BaseAttackInfo attackInfo, BaseActorObject defender,BaseBuff buff)
    {
        this.InitAttackInfo(defender);
        this.isRouletteAttack = true;
        ActivateTime = -1;
        Attacker = defender;
        // Roulette hits are true damage sized by the buff's skill value at its level, while
        // returned damage keeps the original attack's type.
        AttackType = AttackType.TrueDamage;

        AttackTargets.Add(attackInfo.Attacker);
        this.SetCalcedDamage(this.AttackTargets[0], buff.SkillInfo.GetValue(buff.Level));
        AttackTargets.ForEach(obj => obj.Preattack(this));
    }
    public void InitForReturnDamage(BaseAttackInfo attackInfo, BaseActorObject defender)
    {
        this.InitAttackInfo(defender);
        this.isRouletteAttack = false;
        ActivateTime = -1;
        Attacker = defender;
        AttackType = attackInfo.AttackType;

        AttackTargets.Add(attackInfo.Attacker);
        this.SetCalcedDamage(this.AttackTargets[0], attackInfo.GetReturnDamage(defender));
        AttackTargets.ForEach(obj => obj.Preattack(this));
    }
    public override int GetDamage(BaseActorObject defender)
    {        
        SetIsThisAttackHit(defender, true);
        SetIsThisAttackCritical(defender, false);
        return GetCalcedDamage(defender);
    }
	
}
