/*
 * Its check always fails, so a BossSkillInfo holding it never passes CheckPattern.
 */
using UnityEngine;

public class PreemptiveAttack : BasePattern
{
    public override bool CheckPattern()
    {
        return false;
    }
}
