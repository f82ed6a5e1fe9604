/*
 * Plain attack: it sets its type from the attacker's main attribute, uses the Common category and
 * marks the relation point as Attacked.
 */
using UnityEngine;

public class BasicAttackInfo : BaseAttackInfo
{
    public BasicAttackInfo()
    {
    }

    public override void InitAttackInfo(BaseActorObject attacker)
    {
        base.InitAttackInfo(attacker);
        this.IsGetRelationSkillPoint = RelationSkillPointType.Attacked;
        AttackType = (AttackType) AttributeToInt(attacker.MainAttribute);
        AttackCategory = global::AttackCategory.Common;
    }

    public override void DoAttack(int index)
    {
        if (index >= AttackTargets.Count)
        {
            Debug.LogWarning("Error");
            return;
        }

        // Plays the attack effect in place of calling BeAttacked directly.
        BattleLogic.Instance.PlayBasicAttackEffect(this, AttackTargets[index], Attacker.MonsterInfo.AttackEffectIndex);
    }
}
