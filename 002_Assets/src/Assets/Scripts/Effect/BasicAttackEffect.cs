/*
 * Hit flash for a basic attack: Play needs AttackInfo and Defender set first. It moves onto the
 * defender, applies the attack, resets the defender's ElapsedTime and hides itself after duration
 * seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 일반 공격 이펙트. Defender 에게 AttackInfo 의 공격을 적용하고 duration 동안 보인다.
/// </summary>
public class BasicAttackEffect : MonoBehaviour
{
	public float duration = 0.3f;

	private BaseAttackInfo _attackInfo;
	private BaseActorObject _defender;
	private bool _isPlaying;

	public BaseAttackInfo AttackInfo
	{
		get { return _attackInfo; }
		set { _attackInfo = value; }
	}

	public BaseActorObject Defender
	{
		get { return _defender; }
		set { _defender = value; }
	}

	public bool IsPlaying
	{
		get { return _isPlaying; }
	}

	public void Play()
	{
		_isPlaying = true;
		gameObject.SetActive(true);
		transform.localPosition = Defender.transform.localPosition;

		Defender.BeAttacked(AttackInfo);
		Defender.ElapsedTime = 0f;

		// IsPlaying stays true until Hide runs, either from this coroutine or from an outside
		// call.
		StartCoroutine(Playing());
	}

	private IEnumerator Playing()
	{
		yield return new WaitForSeconds(duration);

		Hide();
	}

	public void Hide()
	{
		_isPlaying = false;
		gameObject.SetActive(false);
	}
}
