/*
 * Strips buffs and debuffs across the battlefield and then poisons opposing monsters. InitSkill
 * reads the target count, poison duration and cleanse chance from slices of the skill index.
 * DoSkill(targets) preloads effects and, if a main effect is set, plays it for three seconds. It
 * then rolls CleansePorb once per opposing ReduceDamage or Enhance buff and once per debuff on the
 * caster's own side. Finally, if a poison duration is set, it attaches a poison buff to each
 * filtered target. Each poison buff calls OnBuffBegin when it starts and OnBuffCycle per cycle,
 * where a PoisonAttackInfo built from this skill does the attack.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CleanseAndPoison : BaseSkill
{
    public CleanseAndPoison()
    {
    }

    public int HowManyTarget { get; internal set; }
    public int EndPoisonAfterThisTurn { get; internal set; }
    public int CleansePorb { get; internal set; }
    public int CurrentDamage { get; private set; }
    public float EnhanceDamageFactor { get; private set; }
    public int CurrentHp { get; private set; }
    public int MaxHp { get; private set; }

    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        HowManyTarget = skillInfo.Index.Slice(2);
        EndPoisonAfterThisTurn = skillInfo.Index.Slice(3, 4);
        CleansePorb = skillInfo.Index.Slice(7, 8);
        // Zero means a full chance: Random.Range(0, 100) returns 0–99, so every roll is below 100.
        CleansePorb = CleansePorb == 0 ? 100 : CleansePorb;
        base.InitSkill(skillInfo, level, caster);
    }

    #region PublicAPI
    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
    {
        List<BaseActorObject> result = new List<BaseActorObject>();
        foreach (BaseActorObject obj in targets)
        {
            // 몬스터가 아니면 스킵
            if (obj.MonsterInfo == null)
                continue;

            if (obj.CurrentHp <= 0)
                continue;

            // 리더스킬이 아닌 같은 효과가 이미 걸린 경우.
            if (obj.Buffs.Count(l => !l.SkillInfo.IsLeaderSkill && l.SkillInfo.SkillType == SkillType.CleanseAndPoison) > 0)
                continue;

            result.Add(obj);
        }
        return result;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        List<string> effectNames = new List<string>();
        effectNames.Add("SkillActivateEffect_012");
        if (SkillInfo.SkillEffectIndex > 0)
        {
            effectNames.Add("SkillEffect_" + SkillInfo.SkillEffectIndex.ToString("0000"));
        }
        // Both effects are loaded before use: the main effect is looked up just below, and the
        // poison effect is looked up later by its name.
        yield return StartCoroutine(ResourceController.Instance.PreLoadEffects(effectNames));

        if (SkillInfo.SkillEffectIndex > 0)
        {
            GameObject mainEffect = ResourceController.Instance.Effects["SkillEffect_" + SkillInfo.SkillEffectIndex.ToString("0000")];
            CommonSkillEffect effect = (GameObject.Instantiate(mainEffect) as GameObject).GetComponent<CommonSkillEffect>();
            effect.SetCaster(Caster);
            // The cleanse and poison wait for this three-second pause only when a main effect
            // exists.
            yield return new WaitForSeconds(3f);
        }

        switch (Caster.ActorType)
        {
            case ActorType.Player:
                {
                    ClenaseBuff(BattleLogic.Instance._enemyActors);
                    CleanseDebuff(BattleLogic.Instance._playerActors);
                }
                break;

            case ActorType.Enemy:
                {
                    ClenaseBuff(BattleLogic.Instance._playerActors);
                    CleanseDebuff(BattleLogic.Instance._enemyActors);
                }
                break;
        }

        // 디버프 (독)
        if (EndPoisonAfterThisTurn > 0)
        {
            // Filtering happens only now, after the cleanse, against the passed targets. Monsters
            // already carrying a non-leader CleanseAndPoison buff are skipped, so the poison
            // doesn't stack.
            List<BaseActorObject> filteredTargets = FilterTarget(targets);

            // 본 독 이펙트
            GameObject poisonEffect = ResourceController.Instance.Effects["SkillActivateEffect_012"];
            (GameObject.Instantiate(poisonEffect) as GameObject).transform.localPosition = Caster.ActorType == ActorType.Player ? new Vector3(0.2394272f, 0.2394272f, 0) : new Vector3(-0.2f, 0.18f, 0);
            // 실제 Buff 계산.
            filteredTargets.ForEach(delegate (BaseActorObject obj)
            {
                BaseBuff buff = obj.gameObject.AddComponent<BaseBuff>();
                // The poison duration fills both InitBuff count arguments. Handlers are added with
                // += so any handlers already on the buff remain.
                buff.InitBuff(Caster, SkillInfo, Level, EndPoisonAfterThisTurn, EndPoisonAfterThisTurn, obj);
                buff.OnBuffBegin += this.OnBuffBegin;
                buff.OnBuffCycle += this.OnBuffCycle;
            });
        }
        yield return null;
    }

    /// <summary>
    /// 적군 버프 해제
    /// </summary>
    public void ClenaseBuff(List<BaseActorObject> targets)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            // Each matching non-leader buff gets its own roll. With CleansePorb 30, rolls 0–29
            // remove the buff (about 30%) and rolls 30–99 leave it. ToList fixes the match set
            // before any buff is destroyed.
            targets[i].Buffs.Where(l => !l.SkillInfo.IsLeaderSkill && (l.skillType == SkillType.ReduceDamage || l.skillType == SkillType.Enhance)).ToList().ForEach(delegate (BaseBuff obj)
            {
                int Report = UnityEngine.Random.Range(0, 100);
                if (Report < CleansePorb)
                {
                    BattleLogic.Instance.MakeSkillActivateEffect(obj.Target.gameObject, 11, obj.Target.ActorUI.monsterTextures.transform);
                    obj.DestroyBuff();
                }
            });
        }
    }

    /// <summary>
    /// 나의 디버프 해제
    /// </summary>
    public void CleanseDebuff(List<BaseActorObject> targets)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            // Removes buffs whose caster is on a different side, with the same independent
            // CleansePorb roll per buff; leader-skill buffs are not exempt here.
            targets[i].Buffs.Where(l => l.Caster.ActorType != Caster.ActorType).ToList().ForEach(delegate (BaseBuff obj)
            {
                int Report = UnityEngine.Random.Range(0, 100);
                if (Report < CleansePorb)
                {
                    BattleLogic.Instance.MakeSkillActivateEffect(obj.Target.gameObject, 11, obj.Target.ActorUI.monsterTextures.transform);
                    obj.DestroyBuff();
                }
            });
        }
    }

    public override IEnumerator DoSkill()
    {
        // Collects every living monster on the opposing side that lacks a non-leader
        // CleanseAndPoison buff. The cleanse itself covers both whole sides regardless of this
        // list.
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

                    // 이미 리더스킬이 아닌 같은 효과가 걸린 몹을 스킵하게 만든다.
                    if (BattleLogic.Instance._enemyActors[i].Buffs.Count(l => !l.SkillInfo.IsLeaderSkill && l.SkillInfo.SkillType == SkillType.CleanseAndPoison) > 0)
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

                    // 이미 리더스킬이 아닌 같은 효과가 걸린 몹을 스킵하게 만든다.
                    if (BattleLogic.Instance._playerActors[i].Buffs.Count(l => !l.SkillInfo.IsLeaderSkill && l.SkillInfo.SkillType == SkillType.CleanseAndPoison) > 0)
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
        // Snapshots the caster's damage, enhance factor and HP onto this skill when the poison
        // begins, so these properties hold the caster's values from that moment.
        CurrentDamage = Caster.CurrentDamage;
        EnhanceDamageFactor = Caster.EnhanceDamageFactor;

        CurrentHp = Caster.CurrentHp;
        MaxHp = Caster.MaxHp;
    }

    public void OnBuffCycle(BaseBuff buff)
    {
        // Each cycle builds a fresh PoisonAttackInfo from this skill, aimed only at the buffed
        // actor.
        PoisonAttackInfo attackInfo = new PoisonAttackInfo(this);
        attackInfo.InitAttackInfo(Caster);
        attackInfo.SetAttackTargets(new List<BaseActorObject>() { buff.Target });
        attackInfo.ActivateTime = -1;
        attackInfo.DoAttack();
    }
    #endregion
}
