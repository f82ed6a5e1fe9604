/*
 * Lets a player actor reset the active-skill cooldown of its living allies. DoSkill() gathers
 * teammates other than the caster whose ActiveSkill exists and is not itself ResetCooltime.
 * DoSkill(targets) sets their ElapsedTurn to zero and attaches a one-turn BaseBuff that shows the
 * target bubble effect. Enemy casters can neither use it nor gather targets with it.
 */
using System.Collections.Generic;
using System.Collections;
using UniLinq;
using System;
using UnityEngine;

// 모두 쿨타임 초기화
public class ResetCooltime : BaseSkill
{
	/// <summary>
	/// Only a player caster can use the skill. It needs at least one other living ally that has
	/// MonsterInfo and an active skill that is not ResetCooltime.
	/// </summary>
	public override bool CanDoSkillNow ()
	{
		switch (Caster.ActorType){
		case ActorType.Player:
			return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && 
				l != Caster && 
				l.CurrentHp > 0 && 
				l.ActiveSkill != null && 
				l.ActiveSkill.SkillType != SkillType.ResetCooltime
				) > 0;
		case ActorType.Enemy:
			return false;
		}

		return false;
	}

	/// <summary>
	/// Applies the same rules as CanDoSkillNow except the MonsterInfo test, and it does not look at
	/// side.
	/// </summary>
	public override List<BaseActorObject> FilterTarget (List<BaseActorObject> targets)
	{
		var retVal = new List<BaseActorObject>();

		foreach (var target in targets){
			if (target == Caster) continue;
			if (target.CurrentHp <= 0) continue;
			if (target.ActiveSkill == null) continue;
			if (target.ActiveSkill.SkillType == SkillType.ResetCooltime) continue;

			retVal.Add(target);
		}

		return retVal;
	}

	public override IEnumerator DoSkill (List<BaseActorObject> targets)
	{
		var filteredTargets = FilterTarget (targets);

		filteredTargets.ForEach(obj => {
			// Setting ElapsedTurn to 0 is the reset itself. The buff attached below is given only
			// the OnBuffBegin bubble handler.
			obj.ActiveSkill.ElapsedTurn = 0;

			var buff = obj.gameObject.AddComponent<BaseBuff>();
			// The handler is attached before InitBuff is called, and both turn arguments are set
			// to 1.
			buff.OnBuffBegin += this.OnBuffBegin;
			buff.InitBuff(Caster, SkillInfo, Level, 1, 1, obj);
		});

		yield return null;
	}


	public override IEnumerator DoSkill ()
	{
		//준비
		var targets = new List<BaseActorObject>();

		switch (Caster.ActorType){
		case ActorType.Player:
			for (int i = 0; i < BattleLogic.Instance._playerActors.Count; ++i){
				if (BattleLogic.Instance._playerActors [i] == Caster) continue;
				if (BattleLogic.Instance._playerActors [i].CurrentHp <= 0) continue;
				if (BattleLogic.Instance._playerActors [i].ActiveSkill == null) continue;
				if (BattleLogic.Instance._playerActors [i].ActiveSkill.SkillType == SkillType.ResetCooltime) continue;

				targets.Add (BattleLogic.Instance._playerActors [i]);
			}
			break;
		// Enemy casters gather no targets, so DoSkill(targets) receives an empty list.
		case ActorType.Enemy:
			break;
		}

		//스킬 사용
		yield return StartCoroutine(DoSkill(targets));
	}

	public void OnBuffBegin(BaseBuff buff){
		if (SkillInfo.TargetBubbleEffectIndex > 0) BattleLogic.Instance.MakeBubbleEffect (buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
	}




}
