using UnityEngine;

/// <summary>
/// 켜져 있는 동안 interval 마다 target(새, 박쥐 등)을 하나씩 만들어 lifeTime 뒤에 지운다.
/// </summary>
public class EnvironmentEffectEmitter : MonoBehaviour
{
	public GameObject target;
	public float interval = 3f;
	public float lifeTime = 5f;

	private float _elapsedTime;

	private void OnEnable()
	{
		_elapsedTime = 0f;
	}

	private void Update()
	{
		if (target == null)
		{
			return;
		}

		_elapsedTime += Time.deltaTime;

		if (_elapsedTime < interval)
		{
			return;
		}

		_elapsedTime = 0f;

		Destroy(NGUITools.AddChild(gameObject, target), lifeTime);
	}
}
