/*
 * Applies a MassAttack buff to every living, monster-bearing actor on the caster's own side that
 * does not already have one, and shows a bubble effect on each target when its buff begins.
 * CanDoSkillNow only checks that such an ally exists. DoSkill() gathers the candidates from
 * BattleLogic and hands them to DoSkill(targets), which filters them again through FilterTarget
 * before adding one BaseBuff component per target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 광역
/// </summary>
public class MassAttack : BaseSkill
{
	public MassAttack()
	{
	}

	#region Overrides of BaseSkill

	public override bool CanDoSkillNow()
	{
		// Player casters check _playerActors and Enemy casters check _enemyActors, so each checks
		// its own side; any other ActorType cannot cast.
		switch (Caster.ActorType)
		{
			case ActorType.Player:
				return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
			case ActorType.Enemy:
				return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
			default:
				return false;
		}
	}

	public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
	{
		var filteredTarget = new List<BaseActorObject>();
		foreach (var t in targets)
		{
			if (t.MonsterInfo == null) continue;
			if (t.CurrentHp <= 0) continue;
			// An actor that already has a MassAttack buff is skipped, so repeated casts do not
			// stack.
			if (t.Buffs.Count(l => l.SkillInfo.SkillType == SkillType.MassAttack) > 0) continue;

			filteredTarget.Add(t);
		}

		return filteredTarget;
	}

	public override IEnumerator DoSkill(List<BaseActorObject> targets)
	{
		var filteredTargets = FilterTarget(targets);
		filteredTargets.ForEach(obj =>
		{
			var buff = obj.gameObject.AddComponent<BaseBuff>();
			// Value goes in both of the positions where Poison and Polymorph pass their
			// end-after-this-turn count.
			buff.InitBuff(Caster, SkillInfo, Level, Value, Value, obj);

			// Plain assignment replaces any handler already on the delegate, whereas Poison and
			// Polymorph use +=.
			buff.OnBuffBegin = (OnBuffBegin);
		});
		yield return null;
	}

	public override IEnumerator DoSkill()
	{
		var targets = new List<BaseActorObject>();
		// For an ActorType other than Player or Enemy, the list stays empty and nothing is buffed.
		switch (Caster.ActorType)
		{
			case ActorType.Player:
				for (int i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
				{
					if (BattleLogic.Instance._playerActors[i].MonsterInfo == null) continue;
					if (BattleLogic.Instance._playerActors[i].CurrentHp <= 0) continue;
					if (BattleLogic.Instance._playerActors[i].Buffs.Count(l => l.SkillInfo.SkillType == SkillType.MassAttack) > 0) continue;

					targets.Add(BattleLogic.Instance._playerActors[i]);
				}
				break;
			case ActorType.Enemy:
				for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
				{
					if (BattleLogic.Instance._enemyActors[i].MonsterInfo == null) continue;
					if (BattleLogic.Instance._enemyActors[i].CurrentHp <= 0) continue;
					if (BattleLogic.Instance._enemyActors[i].Buffs.Count(l => l.SkillInfo.SkillType == SkillType.MassAttack) > 0) continue;

					targets.Add(BattleLogic.Instance._enemyActors[i]);
				}
				break;
		}

		yield return StartCoroutine(DoSkill(targets));
	}

	public void OnBuffBegin(BaseBuff buff)
	{
		if (SkillInfo.TargetBubbleEffectIndex > 0)
			BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex,
				buff.Target.ActorUI.uiRoot.transform);
	}
	#endregion
}
