/// <summary>
/// Gives the damage multiplier for an attack attribute against a defence attribute: Red, Blue and
/// Green beat one another in a cycle, Light and Dark hit each other hard, and all other pairings
/// stay at 1.
/// </summary>
public static class GOHExtension 
{
    //공격속성에 따른 데미지지수를 알려준다.
    public static float GetDamageFactor(this MonsterAttribute attackAttribute, MonsterAttribute defenceAttribute)
    {
        switch (attackAttribute)
        {
            case MonsterAttribute.Red:
            case MonsterAttribute.Blue:
            case MonsterAttribute.Green:
                if (attackAttribute == defenceAttribute)
                    return 1f;
                switch (defenceAttribute)
                {
                    case MonsterAttribute.Red:
                    case MonsterAttribute.Blue:
                    case MonsterAttribute.Green:
                        // Attacker wins when its value is the defender's plus one, mod 3: for a
                        // defender of value 2, (2+1)%3 = 0, so an attacker of value 0 gets 1.5f.
                        return ((int)defenceAttribute + 1) % 3 == (int)attackAttribute ? 1.5f : 0.75f;
                    default:
                        return 1f;
                }

            case MonsterAttribute.Light:
            case MonsterAttribute.Dark:
                switch (defenceAttribute)
                {
                    case MonsterAttribute.Light:
                    case MonsterAttribute.Dark:
                        return attackAttribute == defenceAttribute ? 1f : 1.5f;
                    default:
                        return 1f;
                }
            default:
                return 1f;
        }
    }

    
}
