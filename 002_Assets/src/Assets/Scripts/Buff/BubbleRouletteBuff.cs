/*
 * Recolors the index-21 status effect to TargetAttribute, caching its StatusEffect_021 component.
 * It does nothing until the asynchronously created effect exists.
 */
using UnityEngine;

public class BubbleRouletteBuff : BaseBuff
{
    public AttackType TargetAttribute;
    StatusEffect_021 _clonedStatusEffect;
    public void SetColorBubble()
    {
        if(statusEffect == null)
        {
            return;
        }
        if(SkillInfo.TargetStatusEffectIndex != 21)
        {
            return;
        }
        if(_clonedStatusEffect == null)
        {
            _clonedStatusEffect = statusEffect.GetComponent<StatusEffect_021>();
        }

        _clonedStatusEffect.SetColorBubble(TargetAttribute);
    }
}
