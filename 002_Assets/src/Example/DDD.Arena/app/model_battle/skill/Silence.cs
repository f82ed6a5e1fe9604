/*
 * Silences living opponents that have an active skill by attaching a BaseBuff of this skill.
 * DoSkill() picks candidates from the opposing side with FindTargets, waits 0.5 s, then
 * DoSkill(targets) refilters them with FilterTarget. FilterTarget adds a HaveAntiDebuff check that
 * FindTargets lacks, so such actors are chosen first but then dropped. Each remaining target adds
 * a relation skill point and gets the buff. A player target with ElapsedTurn at or below zero also
 * has its skillReady marker hidden, and OnBuffEnd replays that player's button tween under the
 * same condition.
 */
using System.Collections;
using UniLinq;
using System.Collections.Generic;
using UnityEngine;

public class Silence : BaseSkill
{    
	/// <summary>
	/// Checks the opposing side: true if any opponent of the caster has a MonsterInfo and HP above
	/// zero; any other ActorType returns false.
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
        List<BaseActorObject> filteredTargets = new List<BaseActorObject>();
        foreach (var t in targets)
        {
            if (t.MonsterInfo == null)
              continue;

            if (t.CurrentHp <= 0)
              continue;

            if (t.ActiveSkill == null)
              continue;

            // An existing Silence buff excludes the actor, so silences do not stack.
            if (t.Buffs.Count(l => l.SkillInfo.SkillType == SkillType.Silence) > 0)
              continue;
			  
			if (t.HaveAntiDebuff())
				continue;
            bool haveImmue = false;
            // Any ImmuneDebuff buff whose CheckCondition3(buff, 1) returns 1 blocks the silence;
            // the OR stops calling it once one buff matches.
            var ImmuneBuffs = t.Buffs.Where(l => l.SkillInfo.SkillType == SkillType.ImmuneDebuff).ToList();
            if(ImmuneBuffs.Count > 0)
            {
                ImmuneBuffs.ForEach(buff => 
                {
                    haveImmue = haveImmue || buff.CheckCondition3(buff, 1) == 1;
                });
                if (haveImmue) continue;
            }
		   
		   
            filteredTargets.Add(t);
        }
        return filteredTargets;
    }

    /// <summary>
    /// Applies the same exclusions as FilterTarget except HaveAntiDebuff, keeping the input order.
    /// </summary>
    public override List<BaseActorObject> FindTargets(List<BaseActorObject> checkTargets)
    {
        List<BaseActorObject> targets = new List<BaseActorObject>();
        checkTargets.ForEach(obj =>
        {
            if (obj.MonsterInfo == null)
                return;

            if (obj.CurrentHp <= 0)
                return;

            if (obj.ActiveSkill == null)
                return;

            if (obj.Buffs.Count(l => l.SkillInfo.SkillType == SkillType.Silence) > 0)
                return;
                
            bool haveImmue = false;
            var ImmuneBuffs = obj.Buffs.Where(l => l.SkillInfo.SkillType == SkillType.ImmuneDebuff).ToList();
            if(ImmuneBuffs.Count > 0)
            {
                ImmuneBuffs.ForEach(buff => 
                {
                    haveImmue = haveImmue || buff.CheckCondition3(buff, 1) == 1;
                });
                if (haveImmue) return;
            }

            targets.Add(obj);
        });

        return targets;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        List<BaseActorObject> filteredTargets = FilterTarget(targets);
		
        filteredTargets.ForEach(obj =>
        {
            BattleLogic.Instance.AddRelationSkillPoint(obj.ActorType, obj, RelationSkillPointType.Skilled);

            if(obj.ActorType == ActorType.Player)
            {
                if(obj.ActiveSkill.ElapsedTurn <= 0)
                {
                    obj.GetComponent<PlayerActorUI>().Button.skillReady.gameObject.SetActive(false);
                }
            }

            var buff = obj.gameObject.AddComponent<BaseBuff>();
            // Value is passed for both count arguments of InitBuff, and the handlers are added
            // with +=.
            buff.InitBuff(Caster, SkillInfo, Level, Value, Value, obj);
            buff.OnBuffBegin += OnBuffBegin;
            buff.OnBuffEnd += OnBuffEnd;
        });
        yield return null;
    }

    public override IEnumerator DoSkill()
    {
        List<BaseActorObject> targets = new List<BaseActorObject>();

        switch (Caster.ActorType)
        {
            case ActorType.Player:
                targets = FindTargets(BattleLogic.Instance._enemyActors);
                break;
            case ActorType.Enemy:
                targets = FindTargets(BattleLogic.Instance._playerActors);
                break;
        }

        // The 0.5 s wait falls between choosing targets and applying the silence.
        yield return new WaitForSeconds(0.5f);
        
        yield return StartCoroutine(DoSkill(targets));
    }
    
    public void OnBuffBegin(BaseBuff buff)
    {
        if (SkillInfo.TargetBubbleEffectIndex > 0)
        {
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
        }
    }

    public void OnBuffEnd(BaseBuff buff)
    {
        if (buff.Target.ActorType == ActorType.Player)
        {
            if(buff.Target.ActiveSkill.ElapsedTurn <= 0)
            {
                buff.Target.GetComponent<PlayerActorUI>().Button.GetComponent<UIPlayTween>().Play(true);
            }
        }
    }
}
