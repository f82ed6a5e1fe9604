/*
 * Implements a delayed-death skill. It attaches a SuicideBuff either to the caster or to one
 * randomly chosen living opposing actor. When that buff ends, the target's HP is forced to 0, or
 * to 1 if a Survive buff on it reports its condition met. InitSkill must run first, because it
 * sets the self-target flag and turn count that CanDoSkillNow, DoSkill and the buff setup read.
 * DoSkill() picks the target and passes it to DoSkill(targets), which wires the buff's cycle and
 * end events back to this skill. OnBuffEnd then runs DoSuicide as a coroutine on BattleLogic,
 * which plays the effect and hides a dead target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Suicide : BaseSkill
{
    /// <summary>
    /// Seconds DoSuicide waits after spawning the effect; the battle-wide wait time is set to this
    /// plus one second, 2.4 s with the default.
    /// </summary>
    private float delayTime = 1.4f;

    public Suicide()
    {
    }

    #region Properties
    public int DieAfterThisTurn
    {
        get;
        internal set;
    }

    public bool IsSelfTarget
    {
        get;
        internal set;
    }
    #endregion

    #region Methods
    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        base.InitSkill(skillInfo, level, caster);
        // A zero in this index slice puts the buff on the caster itself; any other value targets
        // the opposing side.
        IsSelfTarget = skillInfo.Index.Slice(2) == 0;
        // Clamped so the countdown is at least one turn and at most 99: a slice of 0 gives 1, and
        // 150 gives 99.
        DieAfterThisTurn = Mathf.Clamp(skillInfo.Index.Slice(3, 4), 1, 99);
    }

    public override bool CanDoSkillNow()
    {
        if (IsSelfTarget)
        {
            if (Caster.MonsterInfo == null) return false;
            if (Caster.CurrentHp <= 0) return false;
        }
        else
        {
            switch (Caster.ActorType)
            {
                case ActorType.Player:
                    // Usable only if at least one enemy is alive, has MonsterInfo and has no
                    // Suicide buff yet. HaveAntiDebuff is not checked here, so DoSkill can still
                    // end with no target.
                    if(BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null &&
                                                                   l.CurrentHp > 0 &&
                                                                   l.Buffs.Count(m => m.skillType == SkillType.Suicide) == 0) == 0) return false;
                    break;
                case ActorType.Enemy:
                    if (BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && 
                                                                      l.CurrentHp > 0 &&
                                                                      l.Buffs.Count(m => m.skillType == SkillType.Suicide) == 0) == 0) return false;
                    break;
            }
        }
        return true;
    }

    public override IEnumerator DoSkill()
    {
        var targets = new List<BaseActorObject>();
        System.Random rnd;
        if (IsSelfTarget)
        {
            // The self-target branch re-checks the caster and skips it if it already carries a
            // Suicide buff, so one caster never gets two countdowns from this path.
            if(CanDoSkillNow() &&
               Caster.Buffs.Count(l => l.skillType == SkillType.Suicide) == 0) targets.Add(Caster);
        }
        else
        {
            var rand = new System.Random();
            rnd = new System.Random();
            switch (Caster.ActorType)
            {
                case ActorType.Player:
                    // Shuffles the indices by sorting on random keys, so the first eligible actor
                    // in this order is a random pick; the loop breaks after one, so at most one
                    // target is chosen.
                    int[] values = Enumerable.Range(0, BattleLogic.Instance._enemyActors.Count).OrderBy(l => rnd.Next()).ToArray();
                    for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
                    {
                        var temp = BattleLogic.Instance._enemyActors[values[i]];
                        if (temp.MonsterInfo == null) continue;
                        if (temp.CurrentHp <= 0) continue;
                        if (temp.HaveAntiDebuff()) continue;
                        if (temp.Buffs.Count(l => l.skillType == SkillType.Suicide) > 0) continue;

                        targets.Add(temp);

                        break;
                    }
                    break;
                case ActorType.Enemy:
                    values = Enumerable.Range(0, BattleLogic.Instance._playerActors.Count).OrderBy(l => rnd.Next()).ToArray();
                    for (int i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
                    {
                        var temp = BattleLogic.Instance._playerActors[values[i]];
                        if (temp.MonsterInfo == null) continue;
                        if (temp.CurrentHp <= 0) continue;
                        if (temp.HaveAntiDebuff()) continue;
                        if (temp.Buffs.Count(l => l.skillType == SkillType.Suicide) > 0) continue;

                        targets.Add(temp);

                        break;
                    }
                    break;
            }
        }
        yield return StartCoroutine(DoSkill(targets));
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        targets.ForEach(obj =>
        {
            var buff = obj.gameObject.AddComponent<SuicideBuff>();
            // The clamped turn count is passed for both turn arguments of InitBuff, and
            // SetTurnUntilSuicide is applied before any event is hooked.
            buff.InitBuff(Caster, SkillInfo, Level, DieAfterThisTurn, DieAfterThisTurn, obj);
            buff.SetTurnUntilSuicide();
            // After each status-effect step and each buff cycle the remaining turns are
            // recomputed; when the buff ends, OnBuffEnd starts DoSuicide.
            buff.OnStatusEffectAfter += this.OnBuffCycle;
            buff.OnBuffEnd += this.OnBuffEnd;
            buff.OnBuffCycle += this.OnBuffCycle;
        });

        yield return null;
    }

    public IEnumerator DoSuicide(BaseBuff buff)
    {
        // Proceeds only once the buff's turns are used up: with DestroyAfterThisTurn 3,
        // ElapsedTurn 2 returns early and 3 proceeds; a DestroyAfterThisTurn of 0 or less always
        // proceeds.
        if (buff.ElapsedTurn < buff.DestroyAfterThisTurn &&
            buff.DestroyAfterThisTurn > 0) yield break;

        BattleLogic.Instance.WaitUntilThisTime = RealTime.time + delayTime + 1f;
        
        bool isSurvive = false;

        for (int i = 0; i < buff.Target.Buffs.Count; i++)
        {
            var temp = buff.Target.Buffs[i].skillType;
            if (temp != SkillType.Survive) continue;
            // CheckCondition2 runs before HP is changed, so a Survive condition sees the target's
            // current HP. One passing Survive buff is enough, and the OR keeps the flag true
            // through later ones.
            isSurvive = buff.Target.Buffs[i].CheckCondition2(buff.Target.Buffs[i], null) == 1 || isSurvive;
        }

        if (isSurvive)
        {
            buff.Target.CurrentHp = 1;
            buff.Target.UIHp = 1;
        }
        else
        {
            buff.Target.CurrentHp = 0;
            buff.Target.UIHp = 0;
        }

        const string effectName = "SkillEffect_5801";

        foreach (var r in ResourceController.Instance.PreLoadEffect(effectName))
        {
            yield return r;
        }
        // The effect is parented next to the monster textures and told to follow their transform.
        var suicideEffect = NGUITools.AddChild(buff.Target.ActorUI.monsterTextures.transform.parent.gameObject, ResourceController.Instance.Effects[effectName]);
        suicideEffect.GetComponent<BaseSkillEffect>().target = buff.Target.ActorUI.monsterTextures.transform;
        yield return new WaitForSeconds(delayTime);
        
        // CheckStatus runs only after the delay, with HP already set; a target kept at 1 HP stays
        // visible.
        buff.Target.CheckStatus();

        if (!isSurvive)
        {
            buff.Target.ActorUI.monsterTextures.gameObject.SetActive(false);
            buff.Target.ActorUI.uiRoot.SetActive(false);
        }
    }

    public void OnBuffCycle(BaseBuff buff)
    {
        ((SuicideBuff)buff).SetTurnUntilSuicide();
    }

    public void OnBuffEnd(BaseBuff buff)
    {
        BattleLogic.Instance.StartCoroutine(DoSuicide(buff));
    }
    #endregion
}
