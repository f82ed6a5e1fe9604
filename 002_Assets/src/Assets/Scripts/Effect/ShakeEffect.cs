/*
 * Shakes this object: every term seconds it jumps to a random x and y offset of up to power around
 * its rest position. It returns there after duration.
 */
using UnityEngine;

public class ShakeEffect : MonoBehaviour
{
	private bool _onEffect;
	private Vector3 _originPosition;
	private float _duration;
	private float _term;
	private float _power;
	private float _elapsedTime;
	private float _elapsedTerm;

	public void Init(float duration, float term, float power)
	{
		// The rest position is saved only when no shake is running, so restarting mid-shake does
		// not keep a displaced spot.
		if (!_onEffect)
		{
			_originPosition = transform.localPosition;
		}

		_duration = duration;
		_term = term;
		_power = power;
		_elapsedTime = 0f;
		_elapsedTerm = term;
		_onEffect = true;
	}

	private void Update()
	{
		if (!_onEffect)
		{
			return;
		}

		_elapsedTime += Time.deltaTime;

		if (_elapsedTime >= _duration)
		{
			transform.localPosition = _originPosition;
			_onEffect = false;

			return;
		}

		_elapsedTerm += Time.deltaTime;

		if (_elapsedTerm < _term)
		{
			return;
		}

		_elapsedTerm = 0f;

		transform.localPosition = _originPosition + new Vector3(Random.Range(-_power, _power), Random.Range(-_power, _power), 0f);
	}
}
