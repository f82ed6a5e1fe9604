/*
 * Lowers the damage factor of living opposing actors with a timed buff. InitSkill reads the target
 * count and the duration from the skill Index. DoSkill() picks candidates from BattleLogic's
 * opposing list and passes them to DoSkill(targets). DoSkill(targets) runs them through
 * FilterTarget and attaches a BaseBuff to each actor that remains. The buff calls back OnBuffBegin
 * and OnBuffEnd on this skill, which scale EnhanceDamageFactor down and then back up, so both
 * depend on the same Value.
 */
using System.Collections.Generic;
using System.Collections;
using UniLinq;
using System;
using UnityEngine;

// 적 부채질
public class ReduceAttack : BaseSkill
{
	/// <summary>
	/// Target count taken from Slice(2) of the skill Index. Exactly 1 selects a single target; any
	/// other value selects every eligible opponent.
	/// </summary>
	private int _howManyTarget;
	public int HowManyTarget
	{
		get { return _howManyTarget; }
		set { _howManyTarget = value; }
	}

	/// <summary>
	/// Duration read from Slice(3) and passed unchanged as both turn arguments of InitBuff.
	/// </summary>
	private int _endAfterThisTurn;
	public int EndAfterThisTurn
	{
		get { return _endAfterThisTurn; }
		set { _endAfterThisTurn = value; }
	}

	/// <summary>
	/// True when the opposing side has at least one actor with MonsterInfo and positive HP. A
	/// caster of any other ActorType cannot use the skill.
	/// </summary>
	public override bool CanDoSkillNow ()
	{
		switch (Caster.ActorType){
		case ActorType.Player:
			return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
		case ActorType.Enemy:
			return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
		}

		return false;
	}

	public override void InitSkill (SkillInfo skillInfo, int level, BaseActorObject caster)
	{
		HowManyTarget = skillInfo.Index.Slice(2);
		EndAfterThisTurn = skillInfo.Index.Slice(3);

		base.InitSkill (skillInfo, level, caster);
	}

	/// <summary>
	/// Keeps actors that have MonsterInfo, are alive, lack anti-debuff protection and carry no
	/// non-leader ReduceAttack buff. A regular cast therefore never stacks, while a leader-skill
	/// ReduceAttack buff does not block one.
	/// </summary>
	public override List<BaseActorObject> FilterTarget (List<BaseActorObject> targets)
	{
		var retVal = new List<BaseActorObject>();

		foreach (var target in targets){
			if (target.MonsterInfo == null) continue;
			if (target.CurrentHp <= 0) continue;
			if (target.HaveAntiDebuff()) continue;
			if (target.Buffs.Count(l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.ReduceAttack) > 0) continue;

			retVal.Add(target);
		}

		return retVal;
	}

	public override IEnumerator DoSkill (List<BaseActorObject> targets)
	{
		var filteredTargets = FilterTarget (targets);

		// Each target earns Skilled relation skill points before its buff is attached.
		filteredTargets.ForEach(obj => { 
			BattleLogic.Instance.AddRelationSkillPoint(obj.ActorType, obj, RelationSkillPointType.Skilled);

			var buff = obj.gameObject.AddComponent<BaseBuff>();
			buff.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn, EndAfterThisTurn, obj);
			// Plain assignment replaces any handler already set on these delegates.
			buff.OnBuffBegin = new Action<BaseBuff>(this.OnBuffBegin);
			buff.OnBuffEnd = new Action<BaseBuff>(this.OnBuffEnd);

		});

		yield return null;
	}


	public override IEnumerator DoSkill ()
	{
		//준비
		var targets = new List<BaseActorObject>();

		// Single-target mode. A player caster uses AimedTarget as it is, or else the first
		// eligible enemy in list order. An enemy caster takes the first eligible player.
		if (HowManyTarget ==  1){
			switch (Caster.ActorType){
			case ActorType.Player:
				if (BattleLogic.Instance.AimedTarget != null) targets.Add(BattleLogic.Instance.AimedTarget);
				else
				{
					// HaveAntiDebuff is not checked here. A first candidate that has it is dropped
					// later in FilterTarget, and no other actor is tried.
					for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; ++i) {
						if (BattleLogic.Instance._enemyActors [i].MonsterInfo == null) continue;
						if (BattleLogic.Instance._enemyActors [i].CurrentHp <= 0) continue;
						if (BattleLogic.Instance._enemyActors [i].Buffs.Count (l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.ReduceAttack) > 0) continue;

						targets.Add (BattleLogic.Instance._enemyActors [i]);
						break;
					}
				}
				break;
			case ActorType.Enemy:
				for (int i = 0; i < BattleLogic.Instance._playerActors.Count; ++i) {
					if (BattleLogic.Instance._playerActors [i].MonsterInfo == null) continue;
					if (BattleLogic.Instance._playerActors [i].CurrentHp <= 0) continue;
					if (BattleLogic.Instance._playerActors [i].Buffs.Count (l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.ReduceAttack) > 0) continue;

					targets.Add (BattleLogic.Instance._playerActors [i]);
					break;
				}
				break;
			}
		}
		else{
			// Multi-target mode collects every opponent that passes the same checks.
			switch (Caster.ActorType){
			case ActorType.Player:
				for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; ++i) {
					if (BattleLogic.Instance._enemyActors [i].MonsterInfo == null) continue;
					if (BattleLogic.Instance._enemyActors [i].CurrentHp <= 0) continue;
					if (BattleLogic.Instance._enemyActors [i].Buffs.Count (l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.ReduceAttack) > 0) continue;

					targets.Add (BattleLogic.Instance._enemyActors [i]);
				}
				break;
			case ActorType.Enemy:
				for (int i = 0; i < BattleLogic.Instance._playerActors.Count; ++i) {
					if (BattleLogic.Instance._playerActors [i].MonsterInfo == null) continue;
					if (BattleLogic.Instance._playerActors [i].CurrentHp <= 0) continue;
					if (BattleLogic.Instance._playerActors [i].Buffs.Count (l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.ReduceAttack) > 0) continue;

					targets.Add (BattleLogic.Instance._playerActors [i]);
				}
				break;
			}
		}

		//스킬 사용
		yield return StartCoroutine(DoSkill(targets));
	}

	public void OnBuffBegin(BaseBuff buff){
		// Scales the target's damage factor by (100 - Value) / 100. With Value 30, a factor of 1.0
		// becomes 0.7.
		buff.Target.EnhanceDamageFactor *= (((float)(100 - Value)) / 100);
		if (SkillInfo.TargetBubbleEffectIndex > 0) BattleLogic.Instance.MakeBubbleEffect (buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
	}

	public void OnBuffEnd(BaseBuff buff){
		// Divides by the same ratio to undo OnBuffBegin, so 0.7 / 0.7 returns to 1.0. Value must
		// not change between the two calls for the factor to come back exactly.
		buff.Target.EnhanceDamageFactor /= (((float)(100 - Value)) / 100);
	}
}
