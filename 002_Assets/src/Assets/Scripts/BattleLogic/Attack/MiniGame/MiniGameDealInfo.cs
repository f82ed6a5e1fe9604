/*
 * Defines the attack that a minigame result makes. InitAttackInfo binds the attacker and the
 * MiniGame and sets the common defaults. SetAttackTargets stores the targets and calls Preattack
 * on each one. DoAttack plays an effect on each target, applies BeAttacked, which calls back into
 * GetDamage, and then moves the minigame's combo on by one. GetDamage scales the attacker's damage
 * by the minigame value, the attribute matchup, and the defender's and attacker's buffs. It
 * subtracts defence and clamps the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniGameAttackInfo : BaseAttackInfo
{
	private MiniGame _miniGame;

	public MiniGame MiniGame
	{
		get
		{
			return _miniGame;
		}
		set
		{
			_miniGame = value;
		}
	}

	public float AttackScale
	{
		get;
		set;
	}

	public int AttackIndex
	{
		get;
		set;
	}

	/// <summary>
	/// The base InitAttackInfo runs first. The attack type then comes from the minigame, so
	/// InitAttackInfo must be given a non-null miniGame.
	/// </summary>
	public override void InitAttackInfo(BaseActorObject attacker, MiniGame miniGame)
	{
		InitAttackInfo(attacker);
		base.IsGetRelationSkillPoint = RelationSkillPointType.None;
		MiniGame = miniGame;
		AttackType = MiniGame.AttackType;
		base.AttackCategory = global::AttackCategory.Common;
		AttackScale = 1f;
	}

	public override void SetAttackTargets(List<BaseActorObject> targets)
	{
		// ActivateTime of -1 is set for every target list that this attack gets.
		ActivateTime = -1f;
		base.AttackTargets = targets;
		base.AttackTargets.ForEach(delegate(BaseActorObject obj)
		{
			obj.Preattack(this);
		});
	}

	public override void DoAttack()
	{
		// The combo passed to BattleLogic is the value before this attack's increment at the end.
		BattleLogic.Instance.SetCombo(MiniGame.combo);
		for (int i = 0; i < base.AttackTargets.Count; i++)
		{
			// An effect index of 0 or less, or exactly 1100, plays the attacker's own sprite
			// frames from spriteAnimationInfos[5] as a one-shot effect. Any other index uses a
			// prefab named after the effect.
			if (MiniGame.SkillInfo.SkillEffectIndex <= 0 || MiniGame.SkillInfo.SkillEffectIndex == 1100)
			{
				OneShotSpriteAnimation component = NGUITools.AddChild(BattleLogic.Instance.foregroundPanel, ResourceController.Instance.Effects["SkillEffect_1100"]).GetComponent<OneShotSpriteAnimation>();
				component.SetAnimation(base.Attacker.ActorUI.monsterTextures.mainTexture, base.Attacker.ActorUI.spriteAnimationInfos[5]);
				Vector3 localPosition = base.AttackTargets[i].transform.localPosition;
				// The integer Random.Range leaves out its upper bound, so the y jitter is -15 to
				// -2 and the side offset is 90 to 109.
				float num = Random.Range(-15, -1);
				float num2 = Random.Range(90, 110);
				if (AttackIndex % 2 == 0)
				{
					// An even AttackIndex puts the effect on one side of the target and mirrors it
					// in x, and an odd one puts it on the other side. The side also flips when
					// ActorType is not 0.
					localPosition = ((base.Attacker.ActorType != 0) ? (localPosition + new Vector3(0f - num2, num, 0f)) : (localPosition + new Vector3(num2, num, 0f)));
					component.transform.localScale = new Vector3(component.transform.localScale.x * -1f, component.transform.localScale.y, component.transform.localScale.z);
				}
				else
				{
					localPosition = ((base.Attacker.ActorType != 0) ? (localPosition + new Vector3(num2, num, 0f)) : (localPosition + new Vector3(0f - num2, num, 0f)));
				}
				component.transform.localPosition = localPosition;
			}
			else
			{
				// The index is padded to four digits and the combo cycles through three variants.
				// For example, index 25 with combo 4 gives "SkillEffect_0025_1".
				ResourceController.Instance.MakeEffect("SkillEffect_" + MiniGame.SkillInfo.SkillEffectIndex.ToString("0000") + "_" + MiniGame.combo % 3, base.AttackTargets[i].transform.localPosition, BattleLogic.Instance.foregroundPanel);
			}
			// ElapsedTime is reset right after each hit.
			base.AttackTargets[i].BeAttacked(this);
			base.AttackTargets[i].ElapsedTime = 0f;
		}
		MiniGame.combo++;
	}

	public override int GetDamage(BaseActorObject defender)
	{
		if (!base.AttackTargets.Contains(defender))
		{
			Debug.LogError(string.Empty);
		}
		SetIsThisAttackHit(defender, true);
		SetIsThisAttackCritical(defender, false);
		// Base damage is the attacker's damage times the enhance factor times the minigame value
		// times the scale, divided by 100. For example, 200 × 1.5 × 120 × 1 / 100 = 360.
		int num = Mathf.FloorToInt((float)base.Attacker.CurrentDamage * base.Attacker.EnhanceDamageFactor * (float)MiniGame.Value * AttackScale / 100f);
		float num2 = 1f;
		if (MiniGame.AttackType <= AttackType.Light)
		{
			// This maps the attack type to an attribute by its enum name, so each AttackType up to
			// Light needs a matching MonsterAttribute name.
			MonsterAttribute attribute = MiniGame.AttackType.ToString().ToEnum<MonsterAttribute>();
			MonsterAttribute mainAttribute = defender.MainAttribute;
			num2 = attribute.GetDamageFactor(mainAttribute);
		}
		float num3 = 1f - defender.DamageReduce;
		int num4 = defender.Defence;
		float num5 = 1f;
		int num6 = 1;
		float num7 = 1f;
		for (int i = 0; i < defender.Buffs.Count; i++)
		{
			BaseBuff baseBuff = defender.Buffs[i];
			// ReduceDamage and ImmuneAttack multiply the damage factor, ReduceDefence scales
			// defence, and BubbleRoulette multiplies the final damage. All of these are
			// percentages, except BubbleRoulette, which is a whole-number multiplier.
			switch (baseBuff.skillType)
			{
			case SkillType.ReduceDamage:
				num3 *= baseBuff.CheckCondition2(baseBuff, this) / 100f;
				break;
			case SkillType.ImmuneAttack:
				num3 *= baseBuff.CheckCondition2(baseBuff, this) / 100f;
				break;
			case SkillType.ReduceDefence:
				num5 *= baseBuff.CheckCondition(baseBuff) / 100f;
				break;
			case SkillType.BubbleRoulette:
				num6 *= baseBuff.CheckCondition2(baseBuff, this);
				break;
			}
		}
		// Only EnhanceByAttackOrder buffs on the attacker affect this attack, each as a percentage
		// multiplier.
		for (int j = 0; j < base.Attacker.Buffs.Count; j++)
		{
			BaseBuff baseBuff2 = base.Attacker.Buffs[j];
			SkillType skillType = baseBuff2.skillType;
			if (skillType == SkillType.EnhanceByAttackOrder)
			{
				num7 *= baseBuff2.CheckCondition(baseBuff2) / 100f;
			}
		}
		// The damage is floored and clamped between 1 and the value before reduction and defence.
		// For example, 360 × 1 × 1.5 = 540 as the cap; 540 × 0.8 − 100 gives 332.
		int num8 = Mathf.Clamp(Mathf.FloorToInt((float)num * num7 * num2 * num3 - (float)num4 * num5), 1, Mathf.FloorToInt((float)num * num7 * num2));
		// The BubbleRoulette multiplier is applied after the clamp, so the result can go above the
		// cap.
		SetCalcedDamage(defender, num8 * num6, 0, num8, false);
		return num8 * num6;
	}
}
