/*
 * Computes the damage a breath skill deals to one defender. InitAttackInfo binds the Breath and
 * takes its attack type. SetAttackTargets stores the targets and calls Preattack on each of them.
 * GetDamage rolls hit and critical when BattleLogic's critical system is on, and derives raw
 * damage from the breath's calculation type. It then applies attacker and defender buffs,
 * attribute factor, defence and defence mode, records the result per defender through
 * SetCalcedDamage, and returns the final amount.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;

public class BreathAttackInfo : BaseAttackInfo 
{
	Breath _breath;
	public Breath Breath
	{
		get
		{
			return _breath;
		}
		set
		{
			_breath = value;
		}
	}
	
	public override void InitAttackInfo(BaseActorObject attacker, BaseSkill breath)
	{
		InitAttackInfo(attacker);
		// Breath attacks earn no relation skill points. The skill passed in must be a Breath, or
		// the cast throws.
		IsGetRelationSkillPoint = RelationSkillPointType.None;
		Breath = (Breath)breath;
		AttackCategory = AttackCategory.Breath;
		AttackType = Breath.AttackType;

	}
	public override void SetAttackTargets(List<BaseActorObject> targets)
	{
		// Every target gets Preattack with this attack before any damage is computed.
		ActivateTime = -1f;
		AttackTargets = targets;
		AttackTargets.ForEach (obj => {obj.Preattack(this);});
	}
	
	public override int GetDamage(BaseActorObject defender)
	{
		if (!AttackTargets.Contains(defender))
		{
			Debug.LogError(string.Empty);
		}
		
		#region RelationInfo
		
		// This value divides damage. With casters it is twice the relation value but never below
		// 1: relation 0.4 gives 1, leaving damage unchanged, while 0.75 gives 1.5, cutting damage
		// by a third.
		float relationSkillValue = 1.0f;
		if(!ReferenceEquals(_breath.Casters,null) && _breath.Casters.Count > 0) 
		{
			Debug.LogWarning("!");
			relationSkillValue = Mathf.Max(RelationInfo.GetRelativeSkillValue(_breath.Casters) * 2f, 1.0f);	
		}
		#endregion
		
		#region HitOrNot
		
		int attackAccuracy = Attacker.MonsterInfo.TotalAttackAccuracy;
		int defenceDodge = defender.MonsterInfo.TotalAttackDodge;
		// Hit chance is accuracy minus dodge, clamped to 0..100, and the roll is 1..100 inclusive.
		// For example, accuracy 90 and dodge 15 give 75, so rolls 1 to 75 hit.
		int HitPossibility = Mathf.Clamp(attackAccuracy - defenceDodge, 0, 100);
		
		int hitOrNot = UnityEngine.Random.Range(1,101);
        bool isSurvive = false;
		
		// With the critical system off, every attack hits and none is critical. On a miss the
		// critical flag is cleared here; otherwise it is rolled later for elemental types.
		if(BattleLogic.Instance.onCriticalSystem)
		{
			if(hitOrNot <= HitPossibility)
			{
				SetIsThisAttackHit(defender, true);
			}
			else
			{
				SetIsThisAttackHit(defender, false);
				SetIsThisAttackCritical(defender, false);
			}	
		}
		else
		{
			SetIsThisAttackHit(defender, true);
			SetIsThisAttackCritical(defender, false);
		}
		
		#endregion
		
		#region DamageCalculation
		
		// breath 의 calculation type 에 따라 damage 계산
		int rawDamage = 0;
		float multiplyCollect = 1.0f;
		// Fixed uses the breath value directly. DamageProp takes that percentage of the attacker's
		// damage times its enhance factor. HpProp grows as the attacker's HP falls.
		switch(_breath.CalculationType)
		{
		case CalculationType.Fixed:
			rawDamage = _breath.Value;
			break;
		case CalculationType.DamageProp:
			rawDamage = Mathf.FloorToInt(Attacker.CurrentDamage * Attacker.EnhanceDamageFactor * _breath.Value / 100f);
			for(int i = 0 ; i < Attacker.Buffs.Count ; i++)
			{
				BaseBuff buff = Attacker.Buffs[i];
				switch(buff.skillType)
				{
				case SkillType.EnhanceByAttackOrder:
					// Each EnhanceByAttackOrder buff multiplies by its result read as a percent,
					// so 150 gives 1.5.
					multiplyCollect *= buff.CheckCondition.Invoke(buff) / 100f;
					break;
				}
			}
			break;
		case CalculationType.HpProp:
			int currentHp = Attacker.CurrentHp;
			int maxHp = Attacker.MaxHp;
			// HP percent is clamped to 1..100 and mapped from factor 1 at 1% down to 0.1 at 100%.
			// For a breath value of 200, full HP gives 20 and 1% HP gives 200.
			int hpPercent = Mathf.FloorToInt(Mathf.Clamp((float)currentHp / (float)maxHp, 0.01f, 1.0f) * 100f);
			rawDamage = Mathf.FloorToInt(_breath.Value * Mathf.Lerp(1f, 0.1f, (hpPercent - 1) / 99f));
			break;
		}
		
		// Damage 보정 계산
		int damage = 0;
		// remainDamage starts from the defender's flat reduction and is multiplied by each reduce
		// or immune buff's percent. BubbleRoulette and ReturnDamage results are integer
		// multipliers on the returned damage, and a survive value other than 1 also skips the
		// Survive check.
		float remainDamage = 1f - defender.DamageReduce;
		int survive = 1;
		int attackMultifly = 1;
		float absorbation = 0f;
		
		for(int i = 0 ; i < defender.Buffs.Count ; i++)
		{
			BaseBuff buff = defender.Buffs[i];
			switch(buff.skillType)
			{
			case SkillType.BubbleRoulette:
				attackMultifly *= buff.CheckCondition2.Invoke(buff, this);
				break;
			case SkillType.ReduceDamage:
                remainDamage *= buff.CheckCondition2.Invoke(buff, this) / 100f;
				break;
			case SkillType.ReduceBreath:
                remainDamage *= buff.CheckCondition2.Invoke(buff, this) / 100f;
				break;
			case SkillType.ImmuneAttack:
                remainDamage *= buff.CheckCondition2.Invoke(buff, this) / 100f;
				break;
			case SkillType.ReturnDamage:
				survive *= buff.CheckCondition2.Invoke(buff, this);
				break;
			}
		}
		
		// 보정 계산식에 따라 데미지 연산
		switch(Breath.AttackType)
		{
		// Elemental types go through critical, attribute factor, defence and defence mode.
		// Gravity, TrueDamage and Poison skip those steps, and any other type deals 0.
		case AttackType.Red:
		case AttackType.Blue:
		case AttackType.Green:
		case AttackType.Light:
		case AttackType.Dark:
			
			#region Critical
			if(BattleLogic.Instance.onCriticalSystem)
			{
				if(GetIsThisAttackHit(defender))
				{
					int attackerCriticalChance = Attacker.MonsterInfo.TotalCriticalChance;
					int defenderCriticalResist = defender.MonsterInfo.TotalCriticalResist;
					int CriticalPossibility = Mathf.Clamp(attackerCriticalChance - defenderCriticalResist, 0, 100);
					
					int isThisAttackCritical = UnityEngine.Random.Range(1, 101);
					if(isThisAttackCritical <= CriticalPossibility)
					{
						SetIsThisAttackCritical(defender, true);
					}
					else
					{
						SetIsThisAttackCritical(defender, false);
					}
				}
			}
			else
			{
				SetIsThisAttackCritical(defender, false);
			}
			
			// The critical multiplier is TotalCriticalDamage read as a percent, so 150 gives 1.5.
			// Non-critical hits use 1.
			float isCritical = (GetIsThisAttackCritical(defender)) ? (Attacker.MonsterInfo.TotalCriticalDamage / 100f) : 1f;
			#endregion
			
			// The attack type's name is parsed as the MonsterAttribute of the same name to get its
			// factor against the defender's main attribute.
			MonsterAttribute attribute = Breath.AttackType.ToString().ToEnum<MonsterAttribute>();
			MonsterAttribute defenderAttribute = defender.MainAttribute;
			float factor = attribute.GetDamageFactor(defenderAttribute);
			
			int defenderDefence = defender.Defence;
			float remainDefence = 1f;
			
			for(int i = 0 ; i < defender.Buffs.Count ; i++)
			{
				BaseBuff buff = defender.Buffs[i];
				switch(buff.skillType)
				{
				case SkillType.ReduceDefence:
                    remainDefence *= buff.CheckCondition.Invoke(buff) / 100f;
					break;
				case SkillType.AbsorbAttack:
                    // Absorb buffs add up rather than multiply, and their sum sets healAmount.
                    absorbation += buff.CheckCondition2.Invoke(buff, this) / 100f;
					break;
				}
			}
			
			if(defender.IsDefenceMode)
			{
				remainDamage *= (defender.MonsterInfo.MonsterType == MonsterType.Tanker) ? CommonValue.DamageReduceWhenTankerOnDefenceMode : CommonValue.DamageReduceWhenOthersOnDefenceMode;
			}
			// A hit deals at least 1 and at most the damage before reductions and defence. For
			// example, raw 200, factor 1.5, remainDamage 0.8, relation 1 and defence 50 give
			// floor(240 - 50) = 190, under the cap of 300. A miss deals 0.
			damage = (GetIsThisAttackHit(defender)) ? Mathf.Clamp(Mathf.FloorToInt(rawDamage * multiplyCollect * factor * remainDamage * isCritical / relationSkillValue - defenderDefence * remainDefence),
			                                                                                                                      1, Mathf.FloorToInt(rawDamage * multiplyCollect * factor * isCritical)) : 0;

			// Survive buffs are checked only for lethal damage when survive is 1. Every one of
			// them is invoked, and isSurvive becomes true if any returns 1.
			if(survive == 1 && damage >= defender.CurrentHp)
			{
				List<BaseBuff> surviveBuffs = defender.Buffs.Where(l => l.SkillInfo.SkillType == SkillType.Survive).ToList();
				if(surviveBuffs.Count > 0)
					surviveBuffs.ForEach (obj => {isSurvive = (obj.CheckCondition2.Invoke(obj, this) == 1) || isSurvive;});
			}
			break;
		case AttackType.Gravity:
			// Gravity takes rawDamage as a percent of the defender's current HP. For example, 300
			// HP and value 20 give 60 before remainDamage.
			damage = (GetIsThisAttackHit(defender)) ? Mathf.FloorToInt((defender.CurrentHp * rawDamage / 100f) * remainDamage) : 0;
			break;
		case AttackType.TrueDamage:
		case AttackType.Poison:
			damage = (GetIsThisAttackHit(defender)) ? Mathf.FloorToInt(rawDamage * multiplyCollect * remainDamage / relationSkillValue) : 0;
			break;
		}
		
		// The heal uses damage before the survive and bubble multipliers, while the returned and
		// recorded damage include both.
		int healAmount = Mathf.FloorToInt((damage * absorbation));
		SetCalcedDamage(defender, damage * survive * attackMultifly, healAmount, damage, isSurvive);
		
		return damage * survive * attackMultifly;
		#endregion
	}
}
