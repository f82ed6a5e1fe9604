/*
 * Gives living actors on the caster's own side a timed buff that cuts breath damage taken.
 * DoSkill() gathers the caster's side, and DoSkill(targets) filters them and attaches a BaseBuff
 * to each. The buff's CheckCondition2 callback returns the percentage of an incoming attack that
 * remains. The buff lasts one turn longer than the duration read from the skill Index.
 */
using System.Collections.Generic;
using System.Collections;
using UniLinq;
using System;
using UnityEngine;

// 적 숨결 약화
public class ReduceBreath : BaseSkill
{
	private int _endAfterThisTurn;
	public int EndAfterThisTurn
	{
		get { return _endAfterThisTurn; }
		set { _endAfterThisTurn = value; }
	}

	/// <summary>
	/// Checks the caster's own side, not the opponents, for a living actor with MonsterInfo.
	/// </summary>
	public override bool CanDoSkillNow ()
	{
		switch (Caster.ActorType){
		case ActorType.Player:
			return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
		case ActorType.Enemy:
			return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
		}

		return false;
	}

	public override void InitSkill (SkillInfo skillInfo, int level, BaseActorObject caster)
	{
		EndAfterThisTurn = skillInfo.Index.Slice(3);

		base.InitSkill (skillInfo, level, caster);
	}

	/// <summary>
	/// Unlike CanDoSkillNow, this does not test MonsterInfo. A target is dropped only if it is dead
	/// or already holds a non-leader ReduceBreath buff.
	/// </summary>
	public override List<BaseActorObject> FilterTarget (List<BaseActorObject> targets)
	{
		var retVal = new List<BaseActorObject>();

		foreach (var target in targets){
			if (target.CurrentHp <= 0) continue;
			if (target.Buffs.Count(l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.ReduceBreath) > 0) continue;

			retVal.Add(target);
		}

		return retVal;
	}

	public override IEnumerator DoSkill (List<BaseActorObject> targets)
	{
		BattleLogic.Instance.MakeBubbleEffect (Caster.gameObject, 9, Caster.ActorUI.uiRoot.transform);

		var filteredTargets = FilterTarget (targets);

		filteredTargets.ForEach(obj => { 
			BattleLogic.Instance.MakeSkillActivateEffect (obj.gameObject, 1, obj.ActorUI.monsterTextures.transform);

			var buff = obj.gameObject.AddComponent<BaseBuff>();
			// A positive duration gets one extra turn, so 2 becomes 3; a duration of 0 stays 0.
			buff.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn > 0 ? EndAfterThisTurn + 1 : 0, EndAfterThisTurn > 0 ? EndAfterThisTurn + 1 : 0, obj);
			// Handlers are added with +=, so they combine with any already on the buff.
			buff.CheckCondition2 += new BaseBuff.CheckConditionDelegate2(this.CheckCondition);
			buff.OnBuffBegin += new Action<BaseBuff>(this.OnBuffBegin);

		});

		yield return null;
	}


	public override IEnumerator DoSkill ()
	{
		//준비
		var targets = new List<BaseActorObject>();

		switch (Caster.ActorType){
		case ActorType.Player:
			for (int i = 0; i < BattleLogic.Instance._playerActors.Count; ++i) {
				if (BattleLogic.Instance._playerActors [i].CurrentHp <= 0) continue;
				if (BattleLogic.Instance._playerActors [i].Buffs.Count (l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.ReduceBreath) > 0) continue;

				targets.Add (BattleLogic.Instance._playerActors [i]);
			}
			break;
		case ActorType.Enemy:
			for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; ++i) {
				if (BattleLogic.Instance._enemyActors [i].CurrentHp <= 0) continue;
				if (BattleLogic.Instance._enemyActors [i].Buffs.Count (l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.ReduceBreath) > 0) continue;

				targets.Add (BattleLogic.Instance._enemyActors [i]);
			}
			break;
		}

		//스킬 사용
		yield return StartCoroutine(DoSkill(targets));
	}

	public void OnBuffBegin(BaseBuff buff){
		if (SkillInfo.TargetBubbleEffectIndex > 0) BattleLogic.Instance.MakeBubbleEffect (buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
	}

	/// <summary>
	/// Returns the percentage of damage kept. A Breath attack with Value 40 keeps 60, and any other
	/// category keeps 100. A leader-skill buff whose caster is dead keeps 100, so the effect lapses
	/// with its caster.
	/// </summary>
	public int CheckCondition(BaseBuff buff, BaseAttackInfo attackInfo){
        if (SkillInfo.IsLeaderSkill && Caster.CurrentHp <= 0) return 100;

		switch (attackInfo.AttackCategory){
		case AttackCategory.Breath:
			return 100 - Value;
		}
				
		return 100;
	}
}
