using UnityEngine;

//OverTime, 5, 0        - 전투 시작 후 5분이 지나면 발동
public class OverTime : BasePattern
{
    public override bool CheckPattern()
    {
        // Counts whole minutes since rountStartAt. 359 seconds gives 5, which meets a PatternValue
        // of 5.
        return Mathf.FloorToInt(RealTime.time - BattleLogic.Instance.rountStartAt) / 60 >= PatternValue;
    }
}
