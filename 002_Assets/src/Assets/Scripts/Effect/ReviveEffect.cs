using UnityEngine;

/// <summary>
/// 부활 이펙트. firstDelayTime 뒤에 대상이 일어서고, lifeTime 뒤에 이펙트가 사라진다.
/// </summary>
public class ReviveEffect : MonoBehaviour
{
	public float firstDelayTime;
	public float lifeTime = 1f;

	public void Init(BaseActorObject target)
	{
		transform.position = target.transform.position;

		Destroy(gameObject, Mathf.Max(firstDelayTime, lifeTime));
	}
}
