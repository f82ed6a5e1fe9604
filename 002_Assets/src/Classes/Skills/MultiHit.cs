/*
 * Skill that attacks up to HowManyTarget opponents through a BreathEffect. InitSkill reads its
 * parameters out of the skill index. CanDoSkillNow runs PreSkill to build AttackInfo and its
 * targets, and DoSkill(targets) can replace those targets. DoSkill() then loads and spawns the
 * effect, gives it that AttackInfo, plays the caster's skill animation and finally moves the
 * camera to the caster.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 무차별 공격
/// </summary>
public class MultiHit : BaseSkill
{
	private int _howManyTarget;
    private CalculationType _calculationType;
    private AttackType _attackType;
    public int _effectIndex;
    public MultiHit()
	{
	}

	#region Overrides of BaseSkill

	public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
	{
		// All four fields are read from positions of skillInfo.Index through Slice before
		// base.InitSkill is called.
		HowManyTarget = skillInfo.Index.Slice(2);
		CalculationType = (CalculationType)skillInfo.Index.Slice(3);
        AttackType = (AttackType)skillInfo.Index.Slice(4, 5);
        EffectIndex = skillInfo.Index.Slice(7, 8);
		base.InitSkill(skillInfo, level, caster);
	}

	public override bool CanDoSkillNow()
	{
		// This check has a side effect: AttackInfo is reset and retargeted every time it runs.
		PreSkill();
		return AttackInfo.AttackTargets.Count > 0;
	}

	protected override void PreSkill()
	{
		AttackInfo.InitAttackInfo(Caster);
		// A HowManyTarget of 0 or less falls back to CommonValue.MaxMonsterCount.
		AttackInfo.FindAttackTargets((HowManyTarget > 0) ? HowManyTarget : CommonValue.MaxMonsterCount);
	}

	public override IEnumerator DoSkill(List<BaseActorObject> targets)
	{
		AttackInfo.InitAttackInfo(Caster);
		AttackInfo.SetAttackTargets(targets);
        yield return null;
	}

	public override IEnumerator DoSkill()
	{
        // DoSkill() does not rebuild AttackInfo; it uses whatever PreSkill or DoSkill(targets)
        // last left there.
        var effect = null as BreathEffect;
        if (SkillInfo.SkillEffectIndex <= 0)
        {
            foreach (var step in ResourceController.Instance.PreLoadEffect("SkillEffect_1000"))
                yield return step;
            effect = (Instantiate(ResourceController.Instance.Effects["SkillEffect_1000"])
                as GameObject).GetComponent<BreathEffect>();
        }
        else
        {
            // The index is zero-padded to four digits, so 23 gives "SkillEffect_0023"; an index of
            // 0 or less uses SkillEffect_1000 instead.
            var effectName = "SkillEffect_" + SkillInfo.SkillEffectIndex.ToString("0000");
            foreach (var step in ResourceController.Instance.PreLoadEffect(effectName))
                yield return step;
            effect = (Instantiate(ResourceController.Instance.Effects[effectName])
                as GameObject).GetComponent<BreathEffect>();
        }

        effect.AttackInfo = AttackInfo;
        
        // Four animation pulses 0.35 s apart, plus the 0.2 s wait below, take 1.6 s before the
        // camera starts following.
        for (var i = 0; i < 4; i++)
        {
            Caster.ActorUI.SetAnimation(AnimationType.Skill);
            yield return new WaitForSeconds(0.35f);
        }

        yield return new WaitForSeconds(0.2f);

        BattleLogic.Instance.actorCamera.StartFollowing(Caster.transform, 0.62f, 0f);
	}

	#endregion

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
}
