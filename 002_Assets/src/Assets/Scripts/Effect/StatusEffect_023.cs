using UnityEngine;

/// <summary>
/// 자폭 상태 이펙트: 자폭까지 남은 턴.
/// </summary>
public class StatusEffect_023 : BaseSkillEffect
{
	public UILabel turnUntilSuicide;
}
