/*
 * Removes from the caster itself every buff that was cast by an actor of a different ActorType.
 * CanDoSkillNow allows use only when such a buff exists, and the parameterless DoSkill targets the
 * caster alone.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 정화: 상대방의 모든 디버프를 다 청소한다.
/// </summary>
public class Cleanse : BaseSkill
{
    public Cleanse()
    {
    }

    public override bool CanDoSkillNow()
    {
        return Caster.Buffs.Count(l => l.Caster.ActorType != Caster.ActorType) > 0;
    }

    #region PublicAPI

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            // ToList snapshots the matches before any DestroyBuff call.
            targets[i].Buffs.Where(l => l.Caster.ActorType != Caster.ActorType).ToList().ForEach(delegate (BaseBuff obj)
            {
                obj.DestroyBuff();
            });
        }

        yield return null;
    }

    public override IEnumerator DoSkill()
    {

        List<BaseActorObject> targets = new List<BaseActorObject>();

        targets.Add(Caster); // 자신을 대상으로.

        yield return StartCoroutine(DoSkill(targets));
    }
    #endregion
}
