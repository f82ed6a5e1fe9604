using UnityEngine;

//스킬의 타입 결정
//TossUp, 50, 30        - 50%의 확률로 발동
//HpLimit, 50, 0        - 자신의 Hp가 50% 이하일 때 발동
//OverTime, 5, 0        - 전투 시작 후 5분이 지나면 발동
//PreemptiveAttack      - 선공    
//WhenMonsterDie        - 자신이 죽음과 동시에 발동
//AttackCount, x        - x회 공격마다 발동

public enum PatternType
{
    /// <summary>
    /// These values must match what Slice(0,1) of pattern_code yields. OverTime has no value here,
    /// so InitPattern never creates it.
    /// </summary>
    HpLimit = 0,
    TossUp = 1,
    AttackCount = 2,
    PreemptiveAttack = 3,
    WhenMonsterDie = 4,
}

/// <summary>
/// One trigger condition owned by a BossSkillInfo through Root. The base check always returns
/// false. Subclasses read Root.ActiveSkill, so InitSkill must run first.
/// </summary>
public class BasePattern
{
    PatternType _type;
    int _patternValue;
    BossSkillInfo _root;

    public BossSkillInfo Root
    {
        get { return _root; }
        set { _root = value; }
    }

    public int PatternValue
    {
        get { return _patternValue; }
        set { _patternValue = value; }
    }

    public PatternType Type
    {
        get { return _type; }
        set { _type = value; }
    }


    public virtual void InitPattern(BossSkillInfo root, PatternType patternType, int patternValue)
    {
        Root = root;
        Type = patternType;
        PatternValue = patternValue;
    }

    public virtual bool CheckPattern()
    {
        return false;
    }
}
