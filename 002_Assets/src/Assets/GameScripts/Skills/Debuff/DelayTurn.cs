/*
 * Pushes back the next action of opposing monsters. The parameterless DoSkill gathers every living
 * opposing monster not already under a non-leader DelayTurn buff. DoSkill(targets) plays the delay
 * effect, waits one second, and drops targets with anti-debuff resistance through FilterTarget. It
 * then adds Value to each remaining target's RemainTurnForNextAction and attaches a BaseBuff
 * recording the delay. OnBuffBegin shows the skill's target bubble when a buff starts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DelayTurn : BaseSkill
{
    #region OverridedAPI

    public DelayTurn()
    {
    }

    /// <summary>
    /// True when at least one opposing actor with MonsterInfo is alive; any other ActorType yields
    /// false.
    /// </summary>
    public override bool CanDoSkillNow()
    {
        switch (Caster.ActorType)
        {
            case ActorType.Player:
                return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;

            case ActorType.Enemy:
                return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
        }
        return false;
    }

    /// <summary>
    /// Accepts only living monsters with no non-leader DelayTurn buff and no anti-debuff
    /// resistance, so a second delay never stacks on an already delayed monster.
    /// </summary>
    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
    {
        List<BaseActorObject> result = new List<BaseActorObject>();
        foreach (BaseActorObject obj in targets)
        {
            if (obj.MonsterInfo == null)
                continue;

            if (obj.CurrentHp <= 0)
                continue;

            // 리더스킬이 아닌 지연 효과가 이미 걸려 있다면.
            if (obj.Buffs.Count(l => !l.SkillInfo.IsLeaderSkill && l.SkillInfo.SkillType == SkillType.DelayTurn) > 0)
                continue;

            // 지연에 대한 저항력이 있다면.
            if (obj.HaveAntiDebuff())
                continue;

            result.Add(obj);
        }
        return result;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        ResourceController.Instance.MakeEffect("DelayTurnEffect");
        yield return new WaitForSeconds(1.0f);

        // Filtering runs after the one-second wait, so targets are checked against their state at
        // that moment.
        List<BaseActorObject> filteredTargets = FilterTarget(targets);

        // 실제 Buff 계산.
        filteredTargets.ForEach(delegate (BaseActorObject obj)
        {
            // Pass Point
            BattleLogic.Instance.AddRelationSkillPoint(obj.ActorType, obj, RelationSkillPointType.Skilled);

            BattleLogic.Instance.MakeBubbleEffect(obj.gameObject, 6, obj.ActorUI.uiRoot.transform);
            // The delay is added to the turn counter before the buff exists. E.g.
            // RemainTurnForNextAction 2 and Value 1 give 3, and the buff is then initialised with
            // 1 and 3.
            obj.RemainTurnForNextAction += Value;

            BaseBuff buff = obj.gameObject.AddComponent<BaseBuff>();
            buff.InitBuff(Caster, SkillInfo, Level, Value, obj.RemainTurnForNextAction, obj);
            // Assigning with = replaces any handler already set on the new buff.
            buff.OnBuffBegin = this.OnBuffBegin;
        });
        yield return null;
    }

    public override IEnumerator DoSkill()
    {
        // Leader-skill DelayTurn buffs don't exclude a monster here or in FilterTarget.
        List<BaseActorObject> targets = new List<BaseActorObject>();
        switch (Caster.ActorType)
        {
            case ActorType.Player:
                for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
                {
                    if (BattleLogic.Instance._enemyActors[i].MonsterInfo == null)
                        continue;

                    if (BattleLogic.Instance._enemyActors[i].CurrentHp <= 0)
                        continue;

                    // 이미 리더스킬이 아닌 지연 효과가 걸린 몹을 스킵하게 만든다.
                    if (BattleLogic.Instance._enemyActors[i].Buffs.Count(l => !l.SkillInfo.IsLeaderSkill && l.SkillInfo.SkillType == SkillType.DelayTurn) > 0)
                        continue;

                    targets.Add(BattleLogic.Instance._enemyActors[i]);
                }
                break;

            case ActorType.Enemy:
                for (int i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
                {
                    if (BattleLogic.Instance._playerActors[i].MonsterInfo == null)
                        continue;

                    if (BattleLogic.Instance._playerActors[i].CurrentHp <= 0)
                        continue;

                    // 이미 리더스킬이 아닌 지연 효과가 걸린 몹을 스킵하게 만든다.
                    if (BattleLogic.Instance._playerActors[i].Buffs.Count(l => !l.SkillInfo.IsLeaderSkill && l.SkillInfo.SkillType == SkillType.DelayTurn) > 0)
                        continue;

                    targets.Add(BattleLogic.Instance._playerActors[i]);
                }
                break;
        }
        yield return StartCoroutine(DoSkill(targets));
    }
    #endregion

    #region OnBuff
    public void OnBuffBegin(BaseBuff buff)
    {
        if (SkillInfo.TargetBubbleEffectIndex > 0)
        {
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
        }
    }
    #endregion
}
