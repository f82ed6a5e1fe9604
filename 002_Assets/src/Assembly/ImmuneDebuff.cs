/*
 * Gives every living actor on the caster's side a timed debuff-immunity buff. DoSkill() collects
 * those actors. The list overload drops any actor already holding a non-leader ImmuneDebuff buff,
 * then attaches a BaseBuff wired to OnBuffBegin and, through CheckCondition3, to CheckCondition.
 * CheckCondition compares the index it receives with immuneCheckValue, which InitSkill reads from
 * the skill index.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ImmuneDebuff : BaseSkill
{
    /// <summary>
    /// 0 or 1 matches only that index, 2 matches any index, and any other value matches none.
    /// </summary>
    private int immuneCheckValue;

    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        immuneCheckValue = skillInfo.Index.Slice(3);
        base.InitSkill(skillInfo, level, caster);
    }

    /// <summary>
    /// True while the caster's side has a living actor with MonsterInfo; other ActorType values
    /// give false.
    /// </summary>
    public override bool CanDoSkillNow()
    {
        switch ((ActorType)Caster.ActorType)
        {
            case ActorType.Player:
                return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
            case ActorType.Enemy:
                return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
        }
        return false;
    }

    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
    {
        var newTargets = new List<BaseActorObject>();

        foreach (var obj in targets)
        {
            if (obj.MonsterInfo == null) continue;
            if (obj.CurrentHp <= 0) continue;
            if (obj.Buffs.Count(l => l.SkillInfo.IsLeaderSkill == false && l.skillType == global::SkillType.ImmuneDebuff) > 0) continue;

            newTargets.Add(obj);
        }

        return newTargets;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        var filteredTargets = FilterTarget(targets);

        filteredTargets.ForEach(obj =>
        {
            var tempBuff = obj.gameObject.AddComponent<BaseBuff>();
            // The duration is Value plus one when Value is positive and 0 otherwise; a Value of 2
            // gives 3.
            tempBuff.InitBuff(Caster, SkillInfo, Level, Value > 0 ? Value + 1 : 0, Value > 0 ? Value + 1 : 0, obj);
            tempBuff.OnBuffBegin += OnBuffBegin;
            tempBuff.CheckCondition3 += CheckCondition;
        });

        yield return null;
    }

    public override IEnumerator DoSkill()
    {
        // Only actors with MonsterInfo and positive HP are gathered; FilterTarget repeats those
        // checks and also drops actors that are already buffed.
        var targets = new List<BaseActorObject>();

        switch ((ActorType)Caster.ActorType)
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
                for (int i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
                {
                    if (BattleLogic.Instance._enemyActors[i].MonsterInfo == null) continue;
                    if (BattleLogic.Instance._enemyActors[i].CurrentHp <= 0) continue;
                    targets.Add(BattleLogic.Instance._enemyActors[i]);
                }
                break;
        }

        yield return StartCoroutine(DoSkill(targets));
    }

    /// <summary>
    /// Returns 1 for a match and 0 otherwise; with immuneCheckValue 1, index 1 gives 1 and index 0
    /// gives 0.
    /// </summary>
    public int CheckCondition(BaseBuff buff, int index)
    {
        switch (immuneCheckValue)
        {
            case 0:
                return index == immuneCheckValue ? 1 : 0;
            case 1:
                return index == immuneCheckValue ? 1 : 0;
            case 2:
                return 1;
            default:
                return 0;
        }
    }

    public void OnBuffBegin(BaseBuff buff)
    {
        if (SkillInfo.TargetBubbleEffectIndex > 0)
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
    }
}
