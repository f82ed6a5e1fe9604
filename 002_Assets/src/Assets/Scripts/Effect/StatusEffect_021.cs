/*
 * Status effect showing a bubble whose sprite color marks an attack attribute. SetColorBubble
 * picks the matching ColorPreset color for each of the five named attributes.
 */
using UnityEngine;

/// <summary>
/// 버블 룰렛 상태 이펙트: 버블 색이 정해진 속성을 나타낸다.
/// </summary>
public class StatusEffect_021 : BaseSkillEffect
{
	public UISprite bubble;

	public void SetColorBubble(AttackType attribute)
	{
		switch (attribute)
		{
			case AttackType.Red:
				bubble.color = ColorPreset.AttackRed;
				break;
			case AttackType.Blue:
				bubble.color = ColorPreset.AttackBlue;
				break;
			case AttackType.Green:
				bubble.color = ColorPreset.AttackGreen;
				break;
			case AttackType.Light:
				bubble.color = ColorPreset.AttackLight;
				break;
			case AttackType.Dark:
				bubble.color = ColorPreset.AttackDark;
				break;
			// Any other attribute value tints the bubble white.
			default:
				bubble.color = Color.white;
				break;
		}
	}
}
