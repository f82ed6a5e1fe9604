/*
 * Provides a survival-condition skill. It puts a plain BaseBuff on each living actor on the
 * caster's own side and hooks the buff's CheckCondition2 to CheckCondition. Suicide's DoSuicide
 * queries that hook on Survive buffs to decide whether a target is left at 1 HP. InitSkill reads
 * its parameters from the skill index before the base setup runs. DoSkill() collects living
 * allies, DoSkill(targets) filters them again and attaches the buffs, and OnBuffBegin shows a
 * bubble effect when a buff starts.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Linq;

public class Survive : BaseSkill {

    private int _howManyTarget,
        _endAfterThisTurn;
    private CalculationType _calculationType;

    #region Properties
    public int EndAfterThisTurn
    {
        get { return _endAfterThisTurn; }
        set { _endAfterThisTurn = value; }
    }

    public int HowManyTarget
    {
        get { return _howManyTarget; }
        set { _howManyTarget = value; }
    }

    public CalculationType CalculationType
    {
        get { return _calculationType; }
        set { _calculationType = value; }
    }
    #endregion

    #region Methods
    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        // The three parameters come from index slices 2, 3 and 4 and are set before base.InitSkill
        // runs.
        HowManyTarget = skillInfo.Index.Slice(2);
        CalculationType = (CalculationType)skillInfo.Index.Slice(3);
        EndAfterThisTurn = skillInfo.Index.Slice(4);

        base.InitSkill(skillInfo, level, caster);
    }

    public override bool CanDoSkillNow()
    {
        switch (Caster.ActorType)
        {
            case ActorType.Player:
                // True when the caster's own side has at least one living actor with MonsterInfo;
                // any other actor type gives false.
                return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null &&
                                                                     l.CurrentHp > 0) > 0;
            case ActorType.Enemy:
                return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null &&
                                                                    l.CurrentHp > 0) > 0;
        }
        return false;
    }

    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
    {
        // Keeps the input order and drops empty slots and actors at 0 HP or below; an empty input
        // gives an empty list.
        List<BaseActorObject> filteredTargets = new List<BaseActorObject>();
        foreach (var r in targets)
        {
            if (r.MonsterInfo == null) continue;
            if (r.CurrentHp <= 0) continue;
            filteredTargets.Add(r);
        }
        return filteredTargets;
    } 

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        // Targets are filtered again here, so a list passed straight to this overload still drops
        // dead or empty slots.
        var filteredTargets = FilterTarget(targets);

        filteredTargets.ForEach(obj =>
        {
            var buff = obj.gameObject.AddComponent<BaseBuff>();
            buff.InitBuff(Caster, SkillInfo, Level, 0, 0, obj);
            buff.OnBuffBegin += this.OnBuffBegin;
            // CheckCondition2 is the hook Suicide.DoSuicide calls on Survive buffs; a return of 1
            // keeps the target at 1 HP.
            buff.CheckCondition2 += this.CheckCondition;
        });

        yield return null;
    }

    public override IEnumerator DoSkill()
    {
        var targets = new List<BaseActorObject>();
        switch (Caster.ActorType)
        {
            case ActorType.Player:
                for (int i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
                {
                    if (BattleLogic.Instance._playerActors[i].MonsterInfo == null) continue;
                    if (BattleLogic.Instance._playerActors[i].CurrentHp <= 0) continue;
                    targets.Add(BattleLogic.Instance._playerActors[i]);
                }
                break;
            case ActorType.Enemy:
                // targets is still empty at this point, so this loop starts at index 0, just like
                // the player branch.
                for (int i = targets.Count; i < BattleLogic.Instance._enemyActors.Count; i++)
                {
                    if (BattleLogic.Instance._enemyActors[i].MonsterInfo == null) continue;
                    if (BattleLogic.Instance._enemyActors[i].CurrentHp <= 0) continue;
                    targets.Add(BattleLogic.Instance._enemyActors[i]);
                }
                break;
        }
        yield return StartCoroutine(DoSkill(targets));
    }

    public void OnBuffBegin(BaseBuff buff)
    {
        // A bubble index of 0 or less means no bubble is shown.
        if (SkillInfo.TargetBubbleEffectIndex > 0)
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
    }

    public int CheckCondition(BaseBuff buff, BaseAttackInfo attackInfo)
    {
        // The HP percentage is floored before it is compared with Value. For example, 45 of 200 HP
        // is 22.5, floored to 22, which passes with Value 20 and fails with Value 25.
        if (Mathf.FloorToInt((float)buff.Target.CurrentHp / (float)buff.Target.MaxHp * 100f) >= Value)
        {
            if (SkillInfo.IsLeaderSkill)
            {
                // For a leader skill the condition also fails once the caster is dead, even if the
                // target's HP passes.
                if (Caster.CurrentHp <= 0) return 0;
            }
            return 1;
        }
        return 0;
    }
    #endregion
}
