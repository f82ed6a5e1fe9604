using UnityEngine;

/// <summary>
/// 분노 상태 이펙트: 쌓인 분노와 남은 턴.
/// </summary>
public class StatusEffect_024 : BaseSkillEffect
{
	public UILabel furyStack;
	public UILabel turnLeft;
}
