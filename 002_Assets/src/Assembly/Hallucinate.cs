/*
 * Spawns weaker copies of the caster that fight on its side and tracks them in the caster's
 * hallucinatedMonster list. CloneMonster first removes any earlier copies. It then builds each new
 * one from the target's MonsterInfo, scales its HP and damage by percentage ratios, places it at
 * an offset around the target, and registers it in the side's battle list and in depth sorting.
 * DestroyMonster undoes that registration for one copy, and DestroyAllMonster kills every copy of
 * a main actor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Hallucinate : BaseSkill
{
    /// <summary>
    /// Offsets from the target's cached position, one per clone slot; CloneMonster indexes this
    /// array by loop counter, and the 1 to 4 clamp on HowManyClone keeps that index in range.
    /// </summary>
    private static Vector3[] Positions = new Vector3[4] {new Vector3(80, -40, 0), new Vector3(80, 40, 0),
                new Vector3(-80, -40, 0), new Vector3(-80, 40, 0)};

    private int _howManyClone;
    public int HowManyClone
    {
        get { return _howManyClone; }
        set { _howManyClone = Mathf.Clamp(value, 1, 4); }
    }

    private int _hpRatio;
    public int HpRatio
    {
        get { return _hpRatio; }
        // A percentage of the original, floored at 1 so a clone never gets zero scaling; 50
        // becomes a factor of 0.5.
        set { _hpRatio = Mathf.Max(value, 1); }
    }

    private int _damageRatio;
    public int DamageRatio
    {
        get { return _damageRatio; }
        set { _damageRatio = Mathf.Max(value, 1); }
    }

    public override bool CanDoSkillNow()
    {
        if (Caster.MonsterInfo == null)
            return false;
        if (Caster.CurrentHp <= 0)
            return false;

        return true;
    }

    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        // Slice(3) chooses which value grows with level: Stat takes the ratio from GetValue(level)
        // and the clone count from Slice(4, 6), while HowManyClone swaps the two. Any other value
        // skips the setters, leaving the count at 0, so CloneMonster adds no clones.
        switch ((UpgradeTypeWhenSkillUp)skillInfo.Index.Slice(3))
        {
            case UpgradeTypeWhenSkillUp.Stat:
                HpRatio = skillInfo.GetValue(level);
                DamageRatio = HpRatio;
                HowManyClone = skillInfo.Index.Slice(4, 6);
                break;
            case UpgradeTypeWhenSkillUp.HowManyClone:
                HowManyClone = skillInfo.GetValue(level);
                HpRatio = skillInfo.Index.Slice(4, 6);
                DamageRatio = HpRatio;
                break;
            default:
                break;
        }

        base.InitSkill(skillInfo, level, caster);
    }

    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
    {
        var newTargets = new List<BaseActorObject>();

        foreach (var actorObject in targets)
        {
            if (actorObject.MonsterInfo == null) continue;
            if (actorObject.CurrentHp <= 0) continue;
            newTargets.Add(actorObject);
        }

        return newTargets;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        var filteredTargets = FilterTarget(targets);

        filteredTargets.ForEach(obj =>
        {
            CloneMonster(obj);
        });

        yield return null;
    }

    public override IEnumerator DoSkill()
    {
        var targets = new List<BaseActorObject>();
        targets.Add(Caster);

        yield return StartCoroutine(DoSkill(targets));
    }

    public static void DestroyAllMonster(BaseActorObject mainActor)
    {
        var count = mainActor.hallucinatedMonster.Count;
        // Count is read once and First() is taken on each pass, so each SetMonsterDie call must
        // take that clone out of the list, or the same clone would be hit every time; an empty
        // list makes no calls.
        for (var i = 0; i < count; i++)
        {
            mainActor.hallucinatedMonster.First().SetMonsterDie();
        }
    }

    public static void DestroyMonster(BaseActorObject mainActor, BaseActorObject targetActor)
    {
        if (mainActor == null)
            return;
        if (targetActor == null)
            return;

        if ((ActorType)targetActor.ActorType == ActorType.Player)
        {
            BattleLogic.Instance._playerActors.Remove(targetActor);
        }
        else
        {
            BattleLogic.Instance._enemyActors.Remove(targetActor);
        }
        
        BattleLogic.Instance.actorPanel.GetComponent<DepthControl>().RemoveTarget(targetActor.ActorUI.monsterTextures);
        
        mainActor.hallucinatedMonster.Remove(targetActor);

        targetActor.gameObject.SetActive(false);
        
        // Walks backwards so the remaining indices stay valid if DestroyBuff removes the buff from
        // Buffs.
        for (var j = targetActor.Buffs.Count - 1; j >= 0; j--)
        {
            targetActor.Buffs[j].DestroyBuff();
        }
    }

    public void CloneMonster(BaseActorObject target)
    {
        // Clearing earlier clones first means a recast replaces the set instead of adding to it.
        DestroyAllMonster(target);

        for (var i = 0; i < HowManyClone; i++)
        {
            var monster = BattleLogic.Instance.GetClonedActorObject();

            monster.transform.parent = target.transform.parent;

            monster.MainActor = target;
            monster.InitActor(target.MonsterInfo);
            monster.EnhanceHpFactor = HpRatio / 100f;
            monster.EnhanceDamageFactor = DamageRatio / 100f;
            monster.UpdateHpByEnhance();

            target.hallucinatedMonster.Add(monster);

            if ((ActorType)target.ActorType == ActorType.Player)
            {
                BattleLogic.Instance._playerActors.Add(monster);
                // The name uses the new clone's index in the side list, for example
                // "PlayerActor_5" when the list now holds six actors.
                monster.gameObject.name = "PlayerActor_" + (BattleLogic.Instance._playerActors.Count - 1);
                monster.transform.localPosition = target.ActorUI.cachedPosition + Positions[i];
                monster.ActorType = ActorType.Player;
                // Post-increment takes the current stack counter, then advances it, so each clone
                // gets a distinct Position.
                monster.Position = BattleLogic.Instance.PlayerStackCount++;
                monster.ActorUI.monsterTextures.transform.localScale = Vector3.one;
                monster.ActorUI.cachedPosition = monster.transform.localPosition;
            }
            else
            {
                BattleLogic.Instance._enemyActors.Add(monster);
                monster.gameObject.name = "EnemyActor_" + (BattleLogic.Instance._enemyActors.Count - 1);
                monster.transform.localPosition = target.ActorUI.cachedPosition + Positions[i];
                monster.ActorType = ActorType.Enemy;
                monster.Position = BattleLogic.Instance.EnemyStackCount++;
                // Enemy clones are mirrored horizontally with an x scale of -1; player clones keep
                // unit scale.
                monster.ActorUI.monsterTextures.transform.localScale = new Vector3(-1, 1, 1);
                monster.ActorUI.cachedPosition = monster.transform.localPosition;
            }

            BattleLogic.Instance.actorPanel.GetComponent<DepthControl>().AddTarget(monster.ActorUI.monsterTextures);

        }
    }
}
