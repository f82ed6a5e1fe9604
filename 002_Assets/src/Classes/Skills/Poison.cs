/*
 * Poisons living, monster-bearing opponents of the caster: a Player caster targets _enemyActors
 * and an Enemy caster targets _playerActors. DoSkill(targets) filters the list, optionally plays a
 * PoisonEffect and waits as long as that effect asks, then adds one BaseBuff per target wired to
 * OnBuffBegin and OnBuffCycle. OnBuffBegin copies the caster's damage and HP stats onto this
 * skill. Each OnBuffCycle builds a PoisonAttackInfo from this skill and hits that buff's target
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 중독
/// </summary>
public class Poison : BaseSkill
{
	private int _endAfterThisTurn;
	private CalculationType _calculationType;
	public Poison()
	{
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

    /// <summary>
    /// These hold caster stats copied in OnBuffBegin; every target's buff writes the same four
    /// properties on this one skill instance.
    /// </summary>
    public int CurrentDamage { get; private set; }
    public float EnhanceDamageFactor { get; private set; }
    public int CurrentHp { get; private set; }
    public int MaxHp { get; private set; }

	#region Overrides of BaseSkill
    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        // Both parameters are read from positions of skillInfo.Index through Slice before
        // base.InitSkill is called.
        this.EndAfterThisTurn = skillInfo.Index.Slice(3);
        this.CalculationType = (CalculationType)skillInfo.Index.Slice(4);
        base.InitSkill(skillInfo, level, caster);
    }

    public override bool CanDoSkillNow()
	{
		switch (Caster.ActorType)
		{
			case ActorType.Player:
				return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
			case ActorType.Enemy:
				return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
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
            // Only a non-leader poison buff blocks a new one; a poison buff that comes from a
            // leader skill does not.
            if (t.Buffs.Count(l => !l.SkillInfo.IsLeaderSkill && l.SkillInfo.SkillType == SkillType.Poison) > 0) continue;

            filteredTarget.Add(t);
        }

        return filteredTarget;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        // Targets are filtered before the effect wait below and are not checked again, so the list
        // reflects the actors' state at cast time.
        var filteredTargets = FilterTarget(targets);
        
        if (SkillInfo.SkillEffectIndex > 0)
        {
            var effectName = "SkillEffect_" + SkillInfo.SkillEffectIndex.ToString("0000");
            foreach (var step in ResourceController.Instance.PreLoadEffect(effectName))
                yield return step;

            var waitSeconds = (Instantiate(ResourceController.Instance.Effects[effectName])
                as GameObject).GetComponent<PoisonEffect>().Init(Caster.ActorType);

            yield return new WaitForSeconds(waitSeconds);
        }

        filteredTargets.ForEach(obj =>
        {
            var buff = obj.gameObject.AddComponent<BaseBuff>();
            // EndAfterThisTurn fills both of the buff's count arguments.
            buff.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn, EndAfterThisTurn, obj);

            buff.OnBuffBegin += OnBuffBegin;
            buff.OnBuffCycle += OnBuffCycle;
        });

        yield return null;
    }

	public override IEnumerator DoSkill()
	{
		var targets = new List<BaseActorObject>();
		switch (Caster.ActorType)
		{
			case ActorType.Player:
				for (var i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
				{
					if (BattleLogic.Instance._enemyActors[i].MonsterInfo == null) continue;
					if (BattleLogic.Instance._enemyActors[i].CurrentHp <= 0) continue;
					// These are the same filters as in FilterTarget; DoSkill(targets) applies them
					// a second time.
					if (BattleLogic.Instance._enemyActors[i].Buffs.Count(l => !l.SkillInfo.IsLeaderSkill && l.SkillInfo.SkillType == SkillType.Poison) > 0) continue;

					targets.Add(BattleLogic.Instance._enemyActors[i]);
				}
				break;
			case ActorType.Enemy:
				for (var i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
				{
					if (BattleLogic.Instance._playerActors[i].MonsterInfo == null) continue;
					if (BattleLogic.Instance._playerActors[i].CurrentHp <= 0) continue;
					if (BattleLogic.Instance._playerActors[i].Buffs.Count(l => !l.SkillInfo.IsLeaderSkill && l.SkillInfo.SkillType == SkillType.Poison) > 0) continue;

					targets.Add(BattleLogic.Instance._playerActors[i]);
				}
				break;
		}

        yield return StartCoroutine(DoSkill(targets));
    }
    public void OnBuffBegin(BaseBuff buff)
    {
        if (SkillInfo.TargetBubbleEffectIndex > 0)
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);

        // The values are taken when the buff begins, so they stay fixed from that moment even if
        // the caster's own stats change later.
        CurrentDamage = Caster.CurrentDamage;
        EnhanceDamageFactor = Caster.EnhanceDamageFactor;
        CurrentHp = Caster.CurrentHp;
        MaxHp = Caster.MaxHp;
    }

    public void OnBuffCycle(BaseBuff buff)
    {
        // A new PoisonAttackInfo is built on each cycle and aimed only at the actor that carries
        // this buff.
        var poisonAttackInfo = new PoisonAttackInfo(this);
        poisonAttackInfo.InitAttackInfo(Caster);
        poisonAttackInfo.SetAttackTargets(new List<BaseActorObject>() { buff.Target });
        // This is set after InitAttackInfo, so InitAttackInfo cannot overwrite it before DoAttack
        // runs.
        poisonAttackInfo.ActivateTime = -1;
        poisonAttackInfo.DoAttack();
    }
    #endregion
}
