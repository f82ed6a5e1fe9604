/*
 * Gives living actors on the caster's side a timed buff that raises damage while sacrificing HP.
 * Targets are actors with a MonsterInfo and HP above zero that do not already carry a non-leader
 * SacrificedEnhance buff. Their main attribute must match TargetAttribute, or, when
 * TargetAttribute is 9, the target must be the caster. DoSkill() gathers them and DoSkill(targets)
 * refilters, plays an effect and attaches a BaseBuff wired to OnBuffBegin and OnBuffEnd. For a
 * non-leader skill, each target then attacks in turn. OnBuffBegin applies the factors and
 * OnBuffEnd divides them back out.
 */
using System.Collections;
using UniLinq;
using UnityEngine;
using System.Collections.Generic;
using System;

public class SacrificedEnhance : BaseSkill
{
    int _endAfterThisTurn = 0;
    int _targetAttribute = 0;
    /// <summary>
    /// Percentage read by OnBuffBegin: a multiplier on EnhanceHpFactor under type 0, or the HP
    /// value itself under type 1.
    /// </summary>
    int _hpSacrificedRatio;
    int _hpSacrificeType = 0;

    // 0: attribute 상성 관계에 기초한 희생 HP 를 적용
	// 1: 절대값으로써 목표 HP 치가 정해져 있음     

    public int HpSacrificedRatio
    {
        get { return _hpSacrificedRatio; }
        set { _hpSacrificedRatio = value; }
    }

    public int EndAfterThisTurn
    {
        get { return _endAfterThisTurn; }
        set { _endAfterThisTurn = value; }
    }

    public int TargetAttribute
    {
        get { return _targetAttribute; }
        set { _targetAttribute = value; }
    }

    public int HpSacrificeType
    {
        get { return _hpSacrificeType; }
        set { _hpSacrificeType = value; }
    }
	
	/// <summary>
	/// True if the caster's side has any living actor with a MonsterInfo; other ActorType values
	/// return false.
	/// </summary>
	public override bool CanDoSkillNow()
    {
        switch (Caster.ActorType)
        {
            case ActorType.Player:
                return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
            case ActorType.Enemy:
                return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
        }
        return false;
    }

    /// <summary>
    /// All four parameters come from slices of the skill index; a TargetAttribute of 9 later
    /// restricts the buff to the caster.
    /// </summary>
    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        TargetAttribute = skillInfo.Index.Slice(2);
        EndAfterThisTurn = skillInfo.Index.Slice(3);
        HpSacrificedRatio = skillInfo.Index.Slice(6, 8);
        HpSacrificeType = skillInfo.Index.Slice(5);
		
        base.InitSkill(skillInfo, level, caster);
    }

    /// <summary>
    /// Static form that needs only a buff: compares Index.Slice(6, 8) of the buff's skill with the
    /// target's attribute code from AttributeToInt.
    /// </summary>
    public static bool CheckTarget(BaseBuff buff, BaseActorObject target)
    {
        var TargetAttribute = buff.SkillInfo.Index.Slice(6, 8);
        return TargetAttribute == SacrificedEnhance.AttributeToInt(target.MainAttribute);
    }

    /// <summary>
    /// TargetAttribute 9 is the self-only case; any other value must equal AttributeToInt of the
    /// target's MainAttribute, so 3 matches only Light.
    /// </summary>
    bool CheckTarget(BaseActorObject target)
    {
        if (TargetAttribute == 9)
        {
            return target == Caster;
        }
        else
        {
            return TargetAttribute == SacrificedEnhance.AttributeToInt(target.MainAttribute);
        }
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

            // Actors already holding a non-leader SacrificedEnhance buff are skipped so the buff
            // does not stack; leader-skill copies do not block it.
            if(t.Buffs.Count(l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.SacrificedEnhance) > 0)
                continue;
			
            // 스킬에 지정된 속성이 몬스터 속성과 일치 하지 않으면 continue
            if(CheckTarget(t) == false)
                continue;

            filteredTargets.Add(t);
        }
        return filteredTargets;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        List<BaseActorObject> filteredTargets = this.FilterTarget(targets);
		
        // Effects play only when SkillEffectIndex is positive; the wait uses the waitTime of the
        // last effect attached and is skipped when that is zero.
        if (SkillInfo.SkillEffectIndex > 0)
        {
            string effectName = "SkillEffect_" + SkillInfo.SkillEffectIndex.ToString("0000");

            foreach (var it in ResourceController.Instance.PreLoadEffect(effectName))
            {
                yield return it;
            }

            var waitTime = 0f;
            for (int i = 0; i < filteredTargets.Count; i++)
            {
                var temp = NGUITools.AddChild(filteredTargets[i].gameObject, ResourceController.Instance.Effects[effectName]);
                temp.GetComponent<CommonSkillEffect>().target = filteredTargets[i].transform;
                temp.GetComponent<CommonSkillEffect>().SetCaster(Caster);
                waitTime = temp.GetComponent<CommonSkillEffect>().waitTime;
            }
            if (waitTime > 0) yield return new WaitForSeconds(waitTime);
        }
		
        // 버프 추가
        filteredTargets.ForEach(obj =>
        {
            var buff = obj.gameObject.AddComponent<BaseBuff>();
            // EndAfterThisTurn is passed for both count arguments of InitBuff; the callbacks are
            // assigned with =, so this skill's handlers replace any already on the buff.
            buff.InitBuff(Caster, SkillInfo, Level, EndAfterThisTurn, EndAfterThisTurn, obj);
            buff.OnBuffBegin = OnBuffBegin;
            buff.OnBuffEnd = OnBuffEnd;
        });

        yield return null;

        // Only the non-leader form triggers attacks: each target's BeginAttack runs to completion,
        // then 0.2 s passes before the next target.
        if (SkillInfo.IsLeaderSkill == false)
        {
            for (int i = 0; i < filteredTargets.Count; i++)
            {
                yield return StartCoroutine(filteredTargets[i].BeginAttack());
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    /// <summary>
    /// Builds the candidate list with the same checks as FilterTarget, in list order and with no
    /// cap on the count.
    /// </summary>
    public override IEnumerator DoSkill()
    {
        List<BaseActorObject> targets = new List<BaseActorObject>();

        switch (Caster.ActorType)
        {
            case ActorType.Player:
                for (int i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
                {
                    if (BattleLogic.Instance._playerActors[i].MonsterInfo == null) continue;
                    if (BattleLogic.Instance._playerActors[i].CurrentHp <= 0) continue;
                    if (BattleLogic.Instance._playerActors[i].Buffs.Count(l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.SacrificedEnhance) > 0) continue;
                    if (CheckTarget(BattleLogic.Instance._playerActors[i]) == false) continue;
                    targets.Add(BattleLogic.Instance._playerActors[i]);
                }
                break;
            case ActorType.Enemy:
                for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
                {
                    if (BattleLogic.Instance._enemyActors[i].MonsterInfo == null) continue;
                    if (BattleLogic.Instance._enemyActors[i].CurrentHp <= 0) continue;
                    if (BattleLogic.Instance._enemyActors[i].Buffs.Count(l => l.SkillInfo.IsLeaderSkill == false && l.SkillInfo.SkillType == SkillType.SacrificedEnhance) > 0) continue;
                    if (CheckTarget(BattleLogic.Instance._enemyActors[i]) == false) continue;
                    targets.Add(BattleLogic.Instance._enemyActors[i]);
                }
                break;
        }

        yield return StartCoroutine(DoSkill(targets));
    }

    public void OnBuffBegin(BaseBuff buff)
    {
        // Value is a percent multiplier: Value 150 turns an EnhanceDamageFactor of 1 into 1.5, and
        // OnBuffEnd divides by the same 1.5 to return it to 1.
        buff.Target.EnhanceDamageFactor *= Value / 100f;

        switch (HpSacrificeType)
        {
            case 0:
                // Type 0 example: HpSacrificedRatio 50 halves EnhanceHpFactor. Type 1 sets
                // CurrentHp straight to HpSacrificedRatio. Any other type changes only the damage
                // factor.
                buff.Target.EnhanceHpFactor *= HpSacrificedRatio / 100f;
                break;
            case 1:
                buff.Target.CurrentHp = HpSacrificedRatio;
                break;
        }
        // HP is recomputed from the new factors before CheckStatus runs.
        buff.Target.UpdateHpByEnhance();

        buff.Target.CheckStatus();
        
        if (SkillInfo.TargetBubbleEffectIndex > 0)
        {
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
        }
    }

    public void OnBuffEnd(BaseBuff buff)
    {
        buff.Target.EnhanceDamageFactor /= Value / 100f;

        // Type 0 divides out the same ratio applied at the start; type 1 leaves CurrentHp as it
        // is.
        switch (HpSacrificeType)
        {
            case 0:
                buff.Target.EnhanceHpFactor /= HpSacrificedRatio / 100f;
                break;
            case 1:

                break;
        }
        buff.Target.UpdateHpByEnhance();

        buff.Target.CheckStatus();
    }
	
    /// <summary>
    /// Red, Blue and Green keep their enum value; Light maps to 3, Dark to 4, and any other
    /// attribute to 0.
    /// </summary>
    public static int AttributeToInt(MonsterAttribute attribute)
    {
        switch(attribute)
        {
            case MonsterAttribute.Red:
            case MonsterAttribute.Blue:
            case MonsterAttribute.Green:
                return (int)attribute;
            case MonsterAttribute.Light:
                return 3;
            case MonsterAttribute.Dark:
                return 4;
        }

        return 0;
    }
}
