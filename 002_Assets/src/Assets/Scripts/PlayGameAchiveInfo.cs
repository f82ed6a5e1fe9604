using System;

/// <summary>
/// 구글 플레이 업적 하나 (PlayGameServiceController 의 XML 데이터).
/// </summary>
[Serializable]
public class PlayGameAchiveInfo
{
    public AchiveType achiveType;
    public string id;
    public bool isOne;
}
