using UnityEngine;

    //TossUp, 50, 30        - 50%의 확률로 발동
    //HpLimit, 50, 0        - 자신의 Hp가 50% 이하일 때 발동
    //OverTime, 5, 0        - 전투 시작 후 5분이 지나면 발동
    //PreemptiveAttack      - 선공 
    //WhenMonsterDie        - 자신이 죽음과 동시에 발동

public class HpLimit : BasePattern
{
    public override bool CheckPattern()
    {
        // Float ratio. HP 400 of 1000 gives 0.4, which is at or below 50/100, so it fires.
        return (float)Root.ActiveSkill.Caster.CurrentHp / Root.ActiveSkill.Caster.MaxHp <= (float)PatternValue / 100f;
    }
}
