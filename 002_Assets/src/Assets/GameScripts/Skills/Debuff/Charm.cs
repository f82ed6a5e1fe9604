/*
 * Applies a charm debuff to one opposing actor. The parameterless DoSkill picks the target. For a
 * player caster this is the aimed enemy, or else a random living, uncharmed opponent. It hands
 * that target to DoSkill(targets), which runs FilterTarget and then attaches a BaseBuff carrying
 * this skill's Value to each target that passes. FilterTarget also destroys higher-numbered
 * same-group buffs on each target it accepts, so calling it changes the target's buffs.
 * OnBuffBegin is wired to each new buff to show the target bubble effect.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Charm : BaseSkill
{
    private int _endAfterThisTurn;

    #region OverridedAPI

    public Charm()
    {
    }

    /// <summary>
    /// True when the opposing side has at least one actor with MonsterInfo and positive HP; any
    /// other ActorType yields false.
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

    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
    {
        List<BaseActorObject> result = new List<BaseActorObject>();
        foreach (BaseActorObject obj in targets)
        {
            if (result.Contains(obj))
                continue;

            if (obj.CurrentHp <= 0)
                continue;

            // 1. 최대 1회
            if (obj.Buffs.Count(l => l.SkillInfo.SkillType == SkillType.Charm) > 0)
                continue;

            // 2. 디버프에 대한 저항력이 있다면.
            if (obj.HaveAntiDebuff())
                continue;

            // 3. 그룹에 똑같은 효과는 한개만
            // 4. 같은 Group에서 이전 효과는 덮어씌워짐.
            if (obj.Buffs.Count(l => l.SkillInfo.SkillGroup == SkillInfo.SkillGroup && l.SkillInfo.Priority <= SkillInfo.Priority) > 0)
                continue;
            // The same-group rule decides by Priority. An existing group buff whose Priority is
            // less than or equal to this skill's blocks the charm, while higher-numbered ones are
            // destroyed here. E.g. with this skill at 2, an existing 1 or 2 skips the target, but
            // an existing 3 is removed and the target is accepted.
            obj.Buffs.Where(l => l.SkillInfo.SkillGroup == SkillInfo.SkillGroup && l.SkillInfo.Priority > SkillInfo.Priority).ToList().ForEach(delegate (BaseBuff buff)
            {
                buff.DestroyBuff();
            });

            result.Add(obj);
        }
        return result;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        List<BaseActorObject> filteredTargets = FilterTarget(targets);

        // 실제 Buff 계산.
        filteredTargets.ForEach(delegate (BaseActorObject obj)
        {
            Debug.Log(Caster.name + "->" + obj.name);
            // Pass Point
            BattleLogic.Instance.AddRelationSkillPoint(obj.ActorType, obj, RelationSkillPointType.Skilled);

            BaseBuff buff = obj.gameObject.AddComponent<BaseBuff>();
            // Value fills both of InitBuff's count arguments. Assigning OnBuffBegin with =
            // replaces any handler already set on the new buff.
            buff.InitBuff(Caster, SkillInfo, Level, Value, Value, obj);
            buff.OnBuffBegin = this.OnBuffBegin;
        });
        yield return null;
    }

    public override IEnumerator DoSkill()
    {
        System.Random rnd = new System.Random();
        List<BaseActorObject> targets = new List<BaseActorObject>();
        switch (Caster.ActorType)
        {
            case ActorType.Player:
                if (BattleLogic.Instance.AimedTarget != null)
                {
                    // The aimed target is added without the living and charm checks; FilterTarget
                    // screens it later in DoSkill(targets).
                    targets.Add(BattleLogic.Instance.AimedTarget);
                }
                else
                {
                    // Sorting the indices 0..Count-1 by random keys gives a shuffled order. The
                    // loop tries enemies in that order and stops after the first living, uncharmed
                    // one. If none qualify, targets stays empty and DoSkill(targets) applies
                    // nothing.
                    int[] randIndex = Enumerable.Range(0, BattleLogic.Instance._enemyActors.Count).OrderBy(l => rnd.Next()).ToArray();
                    for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
                    {
                        if (targets.Count >= 1)
                            break;

                        if (targets.Contains(BattleLogic.Instance._enemyActors[randIndex[i]]))
                            continue;

                        if (BattleLogic.Instance._enemyActors[randIndex[i]].CurrentHp <= 0)
                            continue;

                        if (BattleLogic.Instance._enemyActors[randIndex[i]].Buffs.Count(l => l.SkillInfo.SkillType == SkillType.Charm) > 0)
                            continue;

                        targets.Add(BattleLogic.Instance._enemyActors[randIndex[i]]);
                    }
                }
                break;

            case ActorType.Enemy:
                {
                    int[] randIndex = Enumerable.Range(0, BattleLogic.Instance._playerActors.Count).OrderBy(l => rnd.Next()).ToArray();
                    for (int i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
                    {
                        if (targets.Count >= 1)
                            break;

                        if (targets.Contains(BattleLogic.Instance._playerActors[randIndex[i]]))
                            continue;

                        if (BattleLogic.Instance._playerActors[randIndex[i]].CurrentHp <= 0)
                            continue;

                        if (BattleLogic.Instance._playerActors[randIndex[i]].Buffs.Count(l => l.SkillInfo.SkillType == SkillType.Charm) > 0)
                            continue;

                        targets.Add(BattleLogic.Instance._playerActors[randIndex[i]]);
                    }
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
