/*
 * Polymorphs living opponents for _endAfterThisTurn, which is read from the skill index. DoSkill()
 * collects opponents that are alive, not already polymorphed and not shielded by an active
 * ImmuneDebuff buff, waits 0.5 s, and passes them to DoSkill(targets). FilterTarget applies those
 * checks plus anti-debuff and same-group priority rules, and removes weaker same-group buffs from
 * the targets it keeps. Each remaining target gains relation skill points and a BaseBuff. The
 * buff's begin handler hides the monster texture and attaches a PolymorphEffect child; its end
 * handler restores the texture and destroys that child.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 폴리모프
/// </summary>
public class Polymorph : BaseSkill
{
    private int _endAfterThisTurn;

	public Polymorph()
	{
	}

	#region Overrides of BaseSkill
    public override void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
    {
        _endAfterThisTurn = skillInfo.Index.Slice(3);
        base.InitSkill(skillInfo, level, caster);
    }

	public override bool CanDoSkillNow()
	{
		switch (Caster.ActorType)
		{
			case ActorType.Player:
				return BattleLogic.Instance._enemyActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
			case ActorType.Enemy:
				return BattleLogic.Instance._playerActors.Count(l => l.MonsterInfo != null && l.CurrentHp > 0) > 0;
			default:
				return false;
		}
	}

    public override List<BaseActorObject> FilterTarget(List<BaseActorObject> targets)
    {
        var filteredTarget = new List<BaseActorObject>();
        foreach (var t in targets)
        {
            #region # Filters
            {
                // Unlike in Poison and MassAttack, actors without MonsterInfo are not skipped
                // here.
                if (t.CurrentHp <= 0) continue;
                if (t.Buffs.Count(l => l.SkillInfo.SkillType == SkillType.Polymorph) > 0) continue;
                if (t.HaveAntiDebuff()) continue;
                // A same-group buff whose Priority number is equal or lower blocks this one: if
                // this skill has Priority 3, an existing 2 or 3 blocks it and an existing 4 does
                // not.
                if (t.Buffs.Count(l => l.SkillInfo.SkillGroup == SkillInfo.SkillGroup && l.SkillInfo.Priority <= SkillInfo.Priority) > 0) continue;
                var haveImmue = false;
                {
                    var temp = t.Buffs.Where(l => l.SkillInfo.SkillType == SkillType.ImmuneDebuff).ToList();
                    if (temp.Count > 0)
                    {
                        // An ImmuneDebuff buff only protects the actor when its
                        // CheckCondition3(obj, 0) returns 1; one such buff is enough to skip the
                        // actor.
                        temp.ForEach(obj => { haveImmue = haveImmue || obj.CheckCondition3(obj, 0) == 1; });
                        if (haveImmue) continue;
                    }
                }
                // This is reached only when every check has passed. Same-group buffs with a higher
                // Priority number are destroyed so the new polymorph replaces them, which means
                // calling FilterTarget changes the targets' buffs.
                t.Buffs.Where(l => l.SkillInfo.SkillGroup == SkillInfo.SkillGroup && l.SkillInfo.Priority > SkillInfo.Priority).ToList().ForEach(obj =>
                {
                    obj.DestroyBuff();
                });
            }
            #endregion

            filteredTarget.Add(t);
        }

        return filteredTarget;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        var filteredTargets = FilterTarget(targets);

        filteredTargets.ForEach(obj =>
        {
            // The points go to the target's own side, with the Skilled type.
            BattleLogic.Instance.AddRelationSkillPoint(obj.ActorType, obj, RelationSkillPointType.Skilled);
            var buff = obj.gameObject.AddComponent<BaseBuff>();
            buff.InitBuff(Caster, SkillInfo, Level, _endAfterThisTurn, _endAfterThisTurn, obj);

            buff.OnBuffBegin += OnBuffBegin;
            buff.OnBuffEnd += OnBuffEnd;

            // CheckCondition gives the buff 100 - Value; with Value 30 it returns 70.
            buff.CheckCondition += CheckCondition;
        });

        yield return null;
    }

	public override IEnumerator DoSkill()
	{
		var targets = new List<BaseActorObject>();
		switch (Caster.ActorType)
		{
			case ActorType.Player:
				for (var i = 0; i < BattleLogic.Instance._enemyActors.Count; i++)
				{
                    if (BattleLogic.Instance._enemyActors[i].CurrentHp <= 0) continue;
					// This pre-selection skips the anti-debuff and group-priority checks;
					// FilterTarget applies them when DoSkill(targets) runs.
					if (BattleLogic.Instance._enemyActors[i].Buffs.Count(l => l.SkillInfo.SkillType == SkillType.Polymorph) > 0) continue;

                    #region # filters
                    {
                        var haveImmue = false;
                        var temp = BattleLogic.Instance._enemyActors[i].Buffs.Where(l => l.SkillInfo.SkillType == SkillType.ImmuneDebuff).ToList();
                        if (temp.Count > 0)
                        {
                            temp.ForEach(obj => { haveImmue = haveImmue || obj.CheckCondition3(obj, 0) == 1; });
                            if (haveImmue) continue;
                        }
                    }
                    #endregion

					targets.Add(BattleLogic.Instance._enemyActors[i]);
				}
				break;
			case ActorType.Enemy:
				for (var i = 0; i < BattleLogic.Instance._playerActors.Count; i++)
				{
					if (BattleLogic.Instance._playerActors[i].CurrentHp <= 0) continue;
					if (BattleLogic.Instance._playerActors[i].Buffs.Count(l => l.SkillInfo.SkillType == SkillType.Polymorph) > 0) continue;

                    #region # filters
                    {
                        var haveImmue = false;
                        var temp = BattleLogic.Instance._playerActors[i].Buffs.Where(l => l.SkillInfo.SkillType == SkillType.ImmuneDebuff).ToList();
                        if (temp.Count > 0)
                        {
                            temp.ForEach(obj => { haveImmue = haveImmue || obj.CheckCondition3(obj, 0) == 1; });
                            if (haveImmue) continue;
                        }
                    }
                    #endregion

					targets.Add(BattleLogic.Instance._playerActors[i]);
				}
				break;
		}

        // The half-second pause comes after targets are chosen and before the buffs are applied.
        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(DoSkill(targets));
    }

    public int CheckCondition(BaseBuff buff)
    {
        return 100 - this.Value;
    }

    public void OnBuffBegin(BaseBuff buff)
    {
        // 2. 효과에 따른 캐릭터 함수 호출
        buff.Target.ActorUI.monsterTextures.enabled = false;
        // The coroutine runs on the texture component, and Unity keeps it running even though that
        // component was just disabled.
        buff.Target.ActorUI.monsterTextures.StartCoroutine(MakeEffect(buff.Target.ActorUI.monsterTextures));

        if (SkillInfo.TargetBubbleEffectIndex > 0)
            BattleLogic.Instance.MakeBubbleEffect(buff.Target.gameObject, SkillInfo.TargetBubbleEffectIndex, buff.Target.ActorUI.uiRoot.transform);
    }

    IEnumerator MakeEffect(UITexture monsterTextures)
    {
        foreach (var step in ResourceController.Instance.PreLoadEffect("PolymorphEffect"))
            yield return step;

        var temp = NGUITools.AddChild(monsterTextures.gameObject, ResourceController.Instance.Effects["PolymorphEffect"]);
        // OnBuffEnd finds the child by this exact name in order to destroy it.
        temp.name = "PolymorphEffect";
        // The effect takes the hidden monster texture's draw depth, and the -1 x scale mirrors it
        // horizontally.
        temp.GetComponent<UITexture>().depth = monsterTextures.depth;
        temp.transform.localScale = new Vector3(-1, 1, 1);
    }

    public void OnBuffEnd(BaseBuff buff)
    {
        // This restores the texture that OnBuffBegin hid.
        buff.Target.ActorUI.monsterTextures.enabled = true;
        Destroy(buff.Target.ActorUI.monsterTextures.transform.FindChild("PolymorphEffect").gameObject);
    }
    #endregion
}
