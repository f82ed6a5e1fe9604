using UnityEngine;

//WhenMonsterDie        - 자신이 죽음과 동시에 발동
public class WhenMonsterDie : BasePattern
{
    public override bool CheckPattern()
    {
        // True once the caster's HP is zero or below.
        return Root.ActiveSkill.Caster.CurrentHp <= 0;
    }
}
