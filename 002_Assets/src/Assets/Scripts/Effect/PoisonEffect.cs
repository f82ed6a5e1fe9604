using UnityEngine;

/// <summary>
/// 독 이펙트. 시전자 쪽에서 날아가 duration 초 뒤에 사라진다. Init 은 기다릴 초를 돌려준다.
/// </summary>
public class PoisonEffect : MonoBehaviour
{
	public int duration = 1;

	public int Init(ActorType casterType)
	{
		transform.localScale = casterType == ActorType.Player ? Vector3.one : new Vector3(-1f, 1f, 1f);

		Destroy(gameObject, duration);

		return duration;
	}
}
