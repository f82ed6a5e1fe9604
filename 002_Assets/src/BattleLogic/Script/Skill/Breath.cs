/*
 * Damage skill that hits a number of targets chosen by fields read from SkillInfo.Index, then
 * plays a BreathEffect prefab that receives the prepared AttackInfo. CanDoSkillNow runs PreSkill,
 * which resets AttackInfo and picks targets, so it also prepares the attack. PreSkill(targets)
 * sets the targets directly instead. DoSkill then uses whatever AttackInfo holds.
 * DoRelationActiveSkill wraps DoSkill with a move forward and a move back for each caster.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Breath : BaseSkill
{
	private int _howManyTarget;
	private CalculationType _calculationType;
	private AttackType _attackType;
    public int _effectIndex;

    public int skillEffectIndex;

	#region properties

	public AttackType AttackType
	{
		get
		{
			return _attackType;
		}
		set
		{
			_attackType = value;
		}
	}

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

    public int EffectIndex
    {
        get
        {
            return _effectIndex;
        }
        set
        {
            _effectIndex = value;
        }
    }
	#endregion

	/// <summary>
	/// Target count, calculation type, attack type and effect index are read before base.InitSkill.
	/// </summary>
	public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
	{
		HowManyTarget = skillInfo.Index.Slice(2);
		CalculationType = (CalculationType)skillInfo.Index.Slice(3);

		AttackType = (AttackType)skillInfo.Index.Slice(4, 5);
        EffectIndex = (int)skillInfo.Index.Slice(7, 8);
		base.InitSkill(skillInfo, level, caster);

        skillEffectIndex = 1063;
	}

	/// <summary>
	/// Has the side effect of rebuilding AttackInfo and choosing targets. It is false when no
	/// target was found.
	/// </summary>
	public override bool CanDoSkillNow()
	{
		PreSkill();
		if (AttackInfo.AttackTargets.Count <= 0)
			return false;
		return true;
	}
	protected override void PreSkill()
	{
		AttackInfo.InitAttackInfo(Caster, this);
		int count = 0;
    		// A value of 0 targets up to CommonValue.MaxMonsterCount. A value of 7 rolls
    		// Random.Range(1, 7), which gives 1 to 6. Any other value is used as the count itself.
    		switch (HowManyTarget)
		{
			case 0: /* all */
				count = CommonValue.MaxMonsterCount;
				break;
			case 7://random
				count = UnityEngine.Random.Range(1, 7);
				break;
			default:/* there is number */
				count = HowManyTarget;
				break;
		}
		
		AttackInfo.FindAttackTargets(count);
	}

	public override void PreSkill(List<BaseActorObject> targets)
	{
		AttackInfo.InitAttackInfo(Caster, this);
		AttackInfo.SetAttackTargets(targets);
	}

	/// <summary>
	/// Does not read the list directly. The targets come from AttackInfo, which is expected to have
	/// been set by PreSkill(targets).
	/// </summary>
	public override IEnumerator DoSkill(List<BaseActorObject> targets)
	{
		yield return StartCoroutine(DoSkill());
	}

	public override IEnumerator DoSkill()
	{
        // For effect indices 1034 and 1049, no skill animation is started here.
        if(this.SkillInfo.SkillEffectIndex != 1034 && this.SkillInfo.SkillEffectIndex != 1049)
        {
            if(Casters != null && Casters.Count > 0)
            {
                for (int i = 0; i < Casters.Count; i++)
		        {
                    Casters[i].SetAnimation(AnimationType.Skill);
                }
            }
            else
            {
                Caster.ActorUI.SetAnimation(AnimationType.Skill);
            }
        }
	
        // The effect name is the skill effect index padded to four digits; for example, 42 becomes
        // "SkillEffect_0042". An index of 0 or less uses SkillEffect_1000, which is also loaded
        // when the named effect comes back null.
        string effectName = ( this.SkillInfo.SkillEffectIndex > 0 ? "SkillEffect_" + this.SkillInfo.SkillEffectIndex.ToString("0000") : "SkillEffect_1000" );
	
        foreach (object iter in ResourceController.Instance.PreLoadEffect(effectName))
        {
            yield return iter;
        }

        GameObject temp = ResourceController.Instance.Effects[effectName];

        if(temp == null){
            foreach (object iter in ResourceController.Instance.PreLoadEffect("SkillEffect_1000"))
            {
                yield return iter;
            }

            temp = ResourceController.Instance.Effects["SkillEffect_1000"];
        }

        BreathEffect effect = ( Instantiate(temp) as GameObject ).GetComponent<BreathEffect>();

		effect.AttackInfo = AttackInfo;
		// Together, the two waits last the longer of the caster's animation time and the effect's
		// duration.
		yield return new WaitForSeconds(Mathf.Max(Caster.ActorUI.CurrentSpriteAnimationInfo.TotalAnimationTime, effect.effectDuration) - 0.2f);
        yield return new WaitForSeconds(0.2f);

	}

	public override IEnumerator DoRelationActiveSkill()
	{
		float waitTime = 0;
		for (int i = 0; i < Casters.Count; i++)
		{
			// Each caster moves toward a random attack target, offset by (−100, −10).
			// AttackTargets must not be empty. waitTime becomes the longest of the move durations.
			StartCoroutine(Casters[i].ActorUI.MoveForwardForAttack(AttackInfo.AttackTargets[UnityEngine.Random.Range(0, AttackInfo.AttackTargets.Count)].gameObject.transform.localPosition + new Vector3(-100, -10, 0), AttackMoveType.InFrontOfEnemy));
			waitTime = Mathf.Max(waitTime, Casters[i].ActorUI.DurationForMove);
		}
		
		yield return new WaitForSeconds(waitTime);

		switch (SkillInfo.SkillType)
		{
			case SkillType.Breath:
			case SkillType.MultiHit:
			case SkillType.Nothing:
				break;
			default:
				for (int i = 0; i < Casters.Count; i++)
				{
					Casters[i].SetAnimation(AnimationType.Skill);
				}
				break;
		}

		yield return StartCoroutine(DoSkill());

		for (int i = 0; i < Casters.Count; i++)
		{
			StartCoroutine(Casters[i].ActorUI.MoveBackwardForAttack());
			// waitTime is not reset, so the final wait lasts at least as long as the longest
			// forward move.
			waitTime = Mathf.Max(waitTime, Casters[i].ActorUI.DurationForMove);
		}

		yield return new WaitForSeconds(waitTime);
		for (int i = 0; i < Casters.Count; i++)
		{
			Casters[i].CheckStatus();
		}
	}
}
