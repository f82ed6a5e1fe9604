using UnityEngine;

/// <summary>
/// 관계 스킬 컷인. duration 동안 보이고 사라진다.
/// </summary>
public class RelationSkillCutInEffect : MonoBehaviour
{
	public float duration = 1f;

	private void Start()
	{
		// Destroy's delay counts from Start, so changing duration after Start has no effect.
		Destroy(gameObject, duration);
	}
}
