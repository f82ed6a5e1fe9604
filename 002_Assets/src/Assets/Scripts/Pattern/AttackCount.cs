using UnityEngine;

//AttackCount, x              - x회 공격마다 발동
public class AttackCount : BasePattern
{
    public override bool CheckPattern()
    {
        // Fires when the next attack count is a multiple of PatternValue, with values below 1
        // treated as 1. Value 3 fires at counts 2, 5, 8.
        return (Root.ActiveSkill.Caster.AttackCount + 1) % Mathf.Max(1, PatternValue) == 0;
    }
}
