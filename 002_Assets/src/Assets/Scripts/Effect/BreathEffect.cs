using UnityEngine;
using System.Collections;

/// <summary>
/// 브레스 이펙트. 나타나면 AttackInfo 의 공격을 적용하고 effectDuration 뒤에 사라진다.
/// </summary>
public class BreathEffect : MonoBehaviour
{
	public float effectDuration;

	private BaseAttackInfo _attackInfo;

	public BaseAttackInfo AttackInfo
	{
		get { return _attackInfo; }
		set { _attackInfo = value; }
	}

	private IEnumerator Start()
	{
		if (AttackInfo != null)
		{
			AttackInfo.DoAttack();
		}

		yield return new WaitForSeconds(effectDuration);

		Destroy(gameObject);
	}
}
