/*
 * Applies a buff to one actor or to a whole side, tied to one attack attribute; while the buff is
 * active, hits of that attribute report Value + 100 through CheckCondition. InitSkill reads the
 * duration, the attribute and the all-targets flag from SkillInfo.Index through Slice, before
 * base.InitSkill sets Value. DoSkill() chooses candidate actors, and DoSkill(targets) passes them
 * through FilterTarget and attaches a BaseBuff to each one. Actors that already carry a non-leader
 * AbsorbAttack buff of the same attribute are skipped, so the buff does not stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AbsorbAttack : BaseSkill
{
	private int _endAfterThisTurn;
	private AttackType _targetAttribute;
	private bool _isTargetAll;
	#region properties

	public bool IsTargetAll
	{
		get
		{
			return _isTargetAll;
		}
		set
		{
			_isTargetAll = value;
		}
	}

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

	public AttackType TargetAttribute
	{
		get
		{
			return _targetAttribute;
		}
		set
		{
			_targetAttribute = value;
		}
	}

	#endregion

	public override bool CanDoSkillNow()
	{
		switch (Caster.ActorType)
		{
			case ActorType.Player:
				return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
			case ActorType.Enemy:
				return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
			default:
				return false;
		}
	}

	/// <summary>
	/// Drops dead actors, and actors that already hold a non-leader AbsorbAttack buff with the same
	/// attribute. An empty input gives an empty list.
	/// </summary>
	public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
	{
		var ret = new List<BaseActorObject>();

		foreach (var obj in targets) {
			if (obj.CurrentHp <= 0)
				continue;
			if (obj.Buffs.Count(l => !l.SkillInfo.IsLeaderSkill && l.SkillInfo.SkillType == SkillType.AbsorbAttack && l.SkillInfo.Index.Slice(4) == (int)TargetAttribute) > 0)
				continue;
			ret.Add(obj);
		}

		return ret;
	}

	/// <summary>
	/// Filters the targets again, so the caster-only path from DoSkill() is also checked for death
	/// and duplicates. The buff lasts EndAfterThisTurn turns and answers hits through
	/// CheckCondition.
	/// </summary>
	public override IEnumerator DoSkill(List<BaseActorObject> targets)
	{
		var filteredTargets = FilterTarget(targets);
		filteredTargets.ForEach(obj => {
			var buff = obj.gameObject.AddComponent<BaseBuff>();
			buff.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn, EndAfterThisTurn, obj);
			buff.OnBuffBegin = OnBuffBegin;
			
			buff.CheckCondition2 += CheckCondition;
			
		});
		yield return null;
	}

	/// <summary>
	/// Player casters pick from _playerActors and enemy casters from _enemyActors. Any other
	/// ActorType leaves the list empty, so no buff is added.
	/// </summary>
	public override IEnumerator DoSkill()
	{
		var targets = new List<BaseActorObject>();
		switch (Caster.ActorType)
		{
			case ActorType.Player:
				
				if (IsTargetAll)
				{
					for (var i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
					{
						if (BattleLogic.Instance._playerActors[i].CurrentHp <= 0)
							continue;
						if (BattleLogic.Instance._playerActors[i].Buffs.Count(l => !l.SkillInfo.IsLeaderSkill && l.SkillInfo.SkillType == SkillType.AbsorbAttack && l.SkillInfo.Index.Slice(4) == (int)TargetAttribute) > 0)
							continue;
						targets.Add(BattleLogic.Instance._playerActors[i]);
					}
				}
				else
				{

					targets.Add(Caster);
				}
				break;
			case ActorType.Enemy:
				if (IsTargetAll)
				{
					for (var i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
					{
						if (BattleLogic.Instance._enemyActors[i].CurrentHp <= 0)
							continue;
						// Compares against Slice(4) of the index directly. This is the same number
						// InitSkill stored as TargetAttribute.
						if (BattleLogic.Instance._enemyActors[i].Buffs.Count(l => !l.SkillInfo.IsLeaderSkill && l.SkillInfo.SkillType == SkillType.AbsorbAttack && l.SkillInfo.Index.Slice(4) == SkillInfo.Index.Slice(4)) > 0)
							continue;
						targets.Add(BattleLogic.Instance._enemyActors[i]);
					}
				}
				else
				{
					targets.Add(Caster);
				}
				break;
		}

		yield return StartCoroutine(DoSkill(targets));
	}

	public void OnBuffBegin(BaseBuff buff)
	{
        if (this.SkillInfo.TargetBubbleEffectIndex > 0)
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
	}
	/// <summary>
	/// Matching attribute returns Value + 100, and any other attribute returns 0. For example,
	/// Value 30 against a matching hit gives 130.
	/// </summary>
	public int CheckCondition(BaseBuff buff, BaseAttackInfo attackInfo)
	{
		return attackInfo.AttackType == TargetAttribute ? Value + 100 : 0;
	}

	/// <summary>
	/// These fields are set before base.InitSkill, which runs the ElapsedTurn setter and sets
	/// Value.
	/// </summary>
	public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
	{
		EndAfterThisTurn = skillInfo.Index.Slice(3);
		TargetAttribute = (AttackType)skillInfo.Index.Slice(4);
		IsTargetAll = skillInfo.Index.Slice(2) == 1;
		base.InitSkill(skillInfo, level, caster);
	}

}
