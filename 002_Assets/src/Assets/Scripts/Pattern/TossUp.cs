using UnityEngine;

//TossUp, 50, 30        - 50%의 확률로 발동
public class TossUp : BasePattern
{
    public override bool CheckPattern()
    {
        // Draws 0 to 99. PatternValue 30 fires about 30% of the time; 0 or below never fires, and
        // 100 or more always fires.
        return Random.Range(0, 100) < PatternValue;
    }
}
