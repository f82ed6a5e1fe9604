/*
 * Puts a BubbleRouletteBuff on the caster that rolls one of five attributes when it begins and
 * again on each cycle. CheckCondition returns 1 for hits of the rolled attribute. DoSkill() only
 * adds the buff if the caster is alive and has no BubbleRoulette buff yet, so the buff never
 * stacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BubbleRoulette : BaseSkill
{
    #region properties

    public int EndAfterThisTurn
    {
        get;
        internal set;
    }

	#endregion
	public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
	{
		EndAfterThisTurn = skillInfo.Index.Slice(3, 4);

		base.InitSkill(skillInfo, level, caster);
	}

	public override bool CanDoSkillNow()
	{
		return Caster.MonsterInfo != null && Caster.CurrentHp > 0;
	}

	/// <summary>
	/// If the caster is dead, or already holds the buff, the list stays empty and DoSkill(targets)
	/// adds nothing.
	/// </summary>
	public override IEnumerator DoSkill()
	{
		var targets = new List<BaseActorObject>();
		if(CanDoSkillNow())
			if (Caster.Buffs.Count(l => l.skillType == SkillType.BubbleRoulette) == 0)
				targets.Add(Caster);

		yield return StartCoroutine(DoSkill(targets));
	}

	public override IEnumerator DoSkill(List<BaseActorObject> targets)
	{
		targets.ForEach(obj => {
			var buff = obj.gameObject.AddComponent<BubbleRouletteBuff>();
			buff.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn, EndAfterThisTurn, obj);
			buff.OnBuffBegin += OnBuffBegin;
			buff.OnBuffCycle += OnBuffCycle;
			buff.CheckCondition2 += CheckCondition;
		});
		yield return null;
	}

	/// <summary>
	/// Random.Range(0, 5) gives an integer from 0 to 4, which is cast to AttackType.
	/// </summary>
	private AttackType RollAttributeDice()
	{
		var num = UnityEngine.Random.Range(0, 5);
		return (AttackType)num;
	}
	/// <summary>
	/// Returns 1 when the caster of a leader skill is dead, or when the hit's attribute matches the
	/// rolled one; otherwise it returns 0. The buff passed in must be a BubbleRouletteBuff.
	/// </summary>
	public int CheckCondition(BaseBuff buff, BaseAttackInfo attackInfo)
	{
		if (SkillInfo.IsLeaderSkill && Caster.CurrentHp <= 0)
			return 1;
		switch (attackInfo.AttackType)
		{
			case AttackType.Red:
			case AttackType.Blue:
			case AttackType.Green:
			case AttackType.Light:
			case AttackType.Dark:
                if (attackInfo.AttackType == (( BubbleRouletteBuff )buff).TargetAttribute)
					return 1;
				return 0;
			default:
				return 0;
		}
	}

	public void OnBuffBegin(BaseBuff buff)
	{
		(( BubbleRouletteBuff )buff).TargetAttribute = RollAttributeDice();
	}

	public void OnBuffCycle(BaseBuff buff)
	{
		(( BubbleRouletteBuff )buff).TargetAttribute = RollAttributeDice();
	}

}
