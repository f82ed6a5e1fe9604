using UnityEngine;

/// <summary>
/// 스킬/상태 이펙트의 기본. target 은 이펙트가 붙은 대상(몬스터 텍스쳐)이다.
/// lifeTime 이 0 보다 크면 그 시간 뒤에 사라지고, 0 이면 붙은 대상(버프 등)이 지울 때까지 남는다.
/// </summary>
public class BaseSkillEffect : MonoBehaviour
{
	public Transform target;
	public InstantiateType instantiateType;
	public float lifeTime;

	protected virtual void Start()
	{
		if (lifeTime > 0f)
		{
			Destroy(gameObject, lifeTime);
		}
	}
}
