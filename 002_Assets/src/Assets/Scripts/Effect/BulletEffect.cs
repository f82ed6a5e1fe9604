/*
 * Slow-motion controller: Init schedules a window in real time, and Update sets Time.timeScale
 * inside it and back to 1 when it ends.
 */
using UnityEngine;

/// <summary>
/// 불릿 타임: delay 후 duration 동안 시간을 timeScale 로 느리게 한다.
/// </summary>
public class BulletEffect : MonoBehaviour
{
	private bool _onEffect;
	private float _startAt;
	private float _endAt;
	private float _timeScale;
	private bool _isSlow;

	public bool OnEffect
	{
		get { return _onEffect; }
	}

	public void Init(float duration, float delay, float timeScale)
	{
		// Real time is used because the effect itself changes timeScale; with delay 0.2 and
		// duration 1, the slowdown runs from +0.2 s to +1.2 s.
		_startAt = Time.realtimeSinceStartup + delay;
		_endAt = _startAt + duration;
		_timeScale = timeScale;
		_isSlow = false;
		_onEffect = true;
	}

	private void Update()
	{
		if (!_onEffect)
		{
			return;
		}

		if (Time.realtimeSinceStartup >= _endAt)
		{
			if (_isSlow)
			{
				Time.timeScale = 1f;
			}

			_isSlow = false;
			_onEffect = false;
		}
		else if (!_isSlow && Time.realtimeSinceStartup >= _startAt)
		{
			Time.timeScale = _timeScale;
			_isSlow = true;
		}
	}
}
