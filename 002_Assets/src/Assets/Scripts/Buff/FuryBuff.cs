using UnityEngine;

public class FuryBuff : BaseBuff
{
    // Get, Set이 다를 수 있다는 문제로 멤버 변수로 내려줌
    int _currentStack;
    /// <summary>
    /// The setter clamps to 0..MaxStack, so AddStack at MaxStack leaves the stack unchanged. With
    /// MaxStack 3 it stays at 3.
    /// </summary>
    public int CurrentStack
    {
        get { return _currentStack; }
        set { _currentStack = Mathf.Clamp(value, 0, MaxStack); }
    }

    /// <summary>
    /// 스킬 value쪽에 쌓이는 최대 턴을 -1 해서 넣어줌
    /// </summary>
    public int MaxStack { get; internal set; }

    public void AddStack()
    {
        CurrentStack++;
        UpdateLabel();
    }

    public void UpdateLabel()
    {
        // Updates only for status effect 24. The label shows "/" plus End minus Elapsed, e.g. 5 -
        // 2 gives "/3".
        if(statusEffect != null && SkillInfo.TargetStatusEffectIndex == 24)
        {
            statusEffect.GetComponent<StatusEffect_024>().furyStack.text = CurrentStack.ToString();
            statusEffect.GetComponent<StatusEffect_024>().turnLeft.text = "/" + (EndAfterThisTurn - ElapsedTurn).ToString();
        }

    }
}
