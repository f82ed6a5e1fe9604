/*
 * Brings dead actors on the caster's own side back to life with a percentage of their max HP.
 * DoSkill() shuffles that side's actor indices and keeps dead actors at Position 5 or below that
 * have a MonsterInfo, stopping once HowManyTarget is reached. It then hands the list to
 * DoSkill(targets). That coroutine refilters the list, spawns a revive effect per target, restores
 * HP, reapplies leader-skill buffs cast by a revived leader or qualifying helper, waits, then
 * readies the actors for their turn. _revivedTarget carries the actor being handled into
 * ResetLeaderSkill, so it is set before that call.
 */
using System.Collections;
using UniLinq;
using UnityEngine;
using System.Collections.Generic;

public class Revive : BaseSkill
{
    /// <summary>
    /// Cap on revived actors, read from the skill index; 0 means no cap, since DoSkill() only stops
    /// early when this is above zero.
    /// </summary>
    int _howManyTarget = 0;
    BaseActorObject _revivedTarget = null;

    public int HowManyTarget
    {
        get { return _howManyTarget; }
        set { _howManyTarget = value; }
    }

    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        base.InitSkill(skillInfo, level, caster);
        HowManyTarget = skillInfo.Index.Slice(2);
    }

    /// <summary>
    /// True when the caster's side has at least one actor with a MonsterInfo and HP at or below
    /// zero; any other ActorType returns false.
    /// </summary>
    public override bool CanDoSkillNow()
    {
        switch (Caster.ActorType)
        {
            case ActorType.Player:
                return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp <= 0) > 0;
            case ActorType.Enemy:
                return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp <= 0) > 0;
        }
        return false;
    }

    /// <summary>
    /// Keeps only dead actors with a MonsterInfo and Position at most 5, the same slots DoSkill()
    /// picks from, so a list built elsewhere is narrowed the same way.
    /// </summary>
    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
    {
        List<BaseActorObject> filteredTargets = new List<BaseActorObject>();
        foreach (var t in targets)
        {
            if(t.Position > 5) continue;
            if (t.MonsterInfo == null) continue;
            if (t.CurrentHp > 0) continue;
            filteredTargets.Add(t);
        }
        return filteredTargets;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        List<BaseActorObject> filteredTargets = this.FilterTarget(targets);
        // A SkillEffectIndex of 42 gives "SkillEffect_0042"; zero or below falls back to the fixed
        // default effect name.
        string effectName = this.SkillInfo.SkillEffectIndex > 0 ? "SkillEffect_" + this.SkillInfo.SkillEffectIndex.ToString("0000") : "SkillEffect_6100";

        // The preload runs to completion before the Effects lookup on the next step.
        foreach (var it in ResourceController.Instance.PreLoadEffect(effectName))
        {
            yield return it;
        }

        var temp = ResourceController.Instance.Effects[effectName];
        float delay = 0;
        foreach (var target in filteredTargets)
        {
            _revivedTarget = target;
            // In AutoForPvp either side's leader slot is checked; otherwise only the player side
            // is, and its helper slot counts only when the helper is a Friend or Soldier.
            if (BattleLogic.Instance.CurrentPlayType == PlayType.AutoForPvp)
            {
                var tempTargets = target.ActorType == ActorType.Player ? BattleLogic.Instance._playerActors : BattleLogic.Instance._enemyActors;
                var leaderPosition = target.ActorType == ActorType.Player ? BattleLogic.Instance.PlayerLeaderPosition : BattleLogic.Instance.EnemyLeaderPosition;

                if (tempTargets.IndexOf(target) == leaderPosition && target.MonsterInfo.LeaderSkill != null)
                {
                    ResetLeaderSkill(tempTargets);
                }
            }
            else if (target.ActorType == ActorType.Player)
            {
                var tempTargets = BattleLogic.Instance._playerActors;
                if (tempTargets.IndexOf(target) == BattleLogic.Instance.PlayerLeaderPosition)
                {
                    if (target.MonsterInfo.LeaderSkill != null)
                    {
                        ResetLeaderSkill(tempTargets);
                    }
                }
                else if (tempTargets.IndexOf(target) == BattleLogic.Instance.HelperPosition)
                {
                    if (DataController.Instance.HelperInfo.FriendType == Owner.Friend || DataController.Instance.HelperInfo.FriendType == Owner.Soldier)
                    {
                        if (target.MonsterInfo.LeaderSkill != null)
                        {
                            ResetLeaderSkill(tempTargets);
                        }
                    }
                }
            }

            // Value is a percentage of MaxHp, floored: MaxHp 999 with Value 35 gives 349.65, so
            // CurrentHp becomes 349.
            target.CurrentHp = Mathf.FloorToInt(target.MaxHp * Value / 100f);
            // UIHp mirrors the new HP, and the actor returns to ActorUI.cachedPosition before its
            // effect is spawned.
            target.UIHp = target.CurrentHp;
            target.transform.localPosition = target.ActorUI.cachedPosition;
            ReviveEffect e = ((GameObject)GameObject.Instantiate(temp)).GetComponent<ReviveEffect>();
            e.Init(target);
            // Only the last spawned effect's firstDelayTime survives the loop and sets the single
            // wait below; with no targets the wait is zero.
            delay = e.firstDelayTime;            
        }
        yield return new WaitForSeconds(delay);

        // Readying turns and rebuilding the UI happen after the wait, for all revived actors
        // together, followed by the related-monster death check.
        foreach (var target in filteredTargets)
        {
            target.ReadyForTurn();
            target.ActorUI.InitActorUI(true);
        }
        BattleLogic.Instance.CheckRelatedMonsterIsDie();
        yield return null;
    }

    public override IEnumerator DoSkill()
    {
        List<BaseActorObject> targets = new List<BaseActorObject>();
        System.Random rnd = new System.Random();

        switch (Caster.ActorType)
        {
            case ActorType.Player:
                // Sorting indices by random keys gives a random order, so when HowManyTarget
                // limits the count the revived actors are picked at random.
                var plValues = Enumerable.Range(0, BattleLogic.Instance._playerActors.Count).OrderBy(l => rnd.Next()).ToArray();
                for (int i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
                {
                    if (BattleLogic.Instance._playerActors[plValues[i]].Position > 5) continue;
                    if (BattleLogic.Instance._playerActors[plValues[i]].MonsterInfo == null) continue;
                    if (BattleLogic.Instance._playerActors[plValues[i]].CurrentHp > 0) continue;

                    targets.Add(BattleLogic.Instance._playerActors[plValues[i]]);

                    if (HowManyTarget > 0 && targets.Count >= HowManyTarget)
                        break;
                }
                break;
            case ActorType.Enemy:
                var eValues = Enumerable.Range(0, BattleLogic.Instance._enemyActors.Count).OrderBy(l => rnd.Next()).ToArray();
                for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
                {
                    if (BattleLogic.Instance._enemyActors[eValues[i]].Position > 5) continue;
                    if (BattleLogic.Instance._enemyActors[eValues[i]].MonsterInfo == null) continue;
                    if (BattleLogic.Instance._enemyActors[eValues[i]].CurrentHp > 0) continue;

                    targets.Add(BattleLogic.Instance._enemyActors[eValues[i]]);

                    if (HowManyTarget > 0 && targets.Count >= HowManyTarget)
                        break;
                }
                break;
        }

        yield return StartCoroutine(DoSkill(targets));
    }

    /// <summary>
    /// For each actor on the given side, reruns OnBuffBegin on leader-skill buffs whose caster is
    /// _revivedTarget. It then recomputes HP from the enhance factors if any of those buffs is an
    /// Enhance or SacrificedEnhance type.
    /// </summary>
    void ResetLeaderSkill(List<BaseActorObject> targets)
    {
        foreach (var t in targets)
        {
            var haveEnhanceSkill = false;
            t.Buffs.Where(l => l.SkillInfo.IsLeaderSkill && l.Caster == _revivedTarget).ToList().ForEach(obj =>
                {
                    haveEnhanceSkill = haveEnhanceSkill || obj.skillType == SkillType.Enhance || obj.skillType == SkillType.SacrificedEnhance;
                    if (obj.OnBuffBegin != null) obj.OnBuffBegin(obj);
                });

            if (haveEnhanceSkill) t.UpdateHpByEnhance();
        }
    }
}
