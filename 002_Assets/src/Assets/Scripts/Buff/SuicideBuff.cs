/*
 * Writes EndAfterThisTurn minus ElapsedTurn into the index-23 effect's label, once the effect
 * exists.
 */
using UnityEngine;

public class SuicideBuff : BaseBuff
{
    public void SetTurnUntilSuicide()
    {
        if(statusEffect != null && SkillInfo.TargetStatusEffectIndex == 23)
        {
            statusEffect.GetComponent<StatusEffect_023>().turnUntilSuicide.text = (EndAfterThisTurn - ElapsedTurn).ToString();
        }
    }
}
