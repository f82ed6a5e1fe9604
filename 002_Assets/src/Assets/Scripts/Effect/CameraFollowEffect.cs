/*
 * Camera helper with two independent parts driven by Update. It follows a target's x and y for a
 * while after a delay, and lerps a uniform scale toward a zoom goal. Reset returns the camera to
 * the position it had on the first Reset.
 */
using UnityEngine;

/// <summary>
/// 액터 카메라: 대상을 잠시 따라가고, 확대/축소한다.
/// </summary>
public class CameraFollowEffect : MonoBehaviour
{
	public float zoomInScale = 0.9f;

	private Vector3 _originPosition;
	private bool _isInit;
	private Transform _target;
	private float _followTime;
	private float _delay;
	private float _elapsedTime;

	private float _fromScale = 1f;
	private float _toScale = 1f;
	private float _zoomTime;
	private float _zoomElapsedTime;

	public void Reset()
	{
		// The origin is captured only on the first Reset, so later Resets return to that first
		// position.
		if (!_isInit)
		{
			_originPosition = transform.localPosition;
			_isInit = true;
		}

		_target = null;
		transform.localPosition = _originPosition;

		_fromScale = 1f;
		_toScale = 1f;
		_zoomTime = 0f;
		transform.localScale = Vector3.one;
	}

	public void StartFollowing(Transform target, float followTime, float delay)
	{
		if (!_isInit)
		{
			Reset();
		}

		_target = target;
		_followTime = followTime;
		_delay = delay;
		_elapsedTime = 0f;
	}

	public void ZoomIn(float time)
	{
		SetZoom(zoomInScale, time);
	}

	public void ZoomOut()
	{
		// Zooming out reuses the last zoom time, so it takes as long as the preceding zoom in.
		SetZoom(1f, _zoomTime);
	}

	private void SetZoom(float scale, float time)
	{
		_fromScale = transform.localScale.x;
		_toScale = scale;
		_zoomTime = time;
		_zoomElapsedTime = 0f;
	}

	private void Update()
	{
		if (_target != null)
		{
			_elapsedTime += Time.deltaTime;

			// With delay 0.5 and followTime 2, the camera waits 0.5 s and tracks until 2.5 s. It
			// then stops following but does not move back.
			if (_elapsedTime >= _delay + _followTime)
			{
				_target = null;
			}
			else if (_elapsedTime >= _delay)
			{
				transform.localPosition = new Vector3(_target.localPosition.x, _target.localPosition.y, _originPosition.z);
			}
		}

		if (transform.localScale.x != _toScale)
		{
			_zoomElapsedTime += Time.deltaTime;

			float scale = _zoomTime > 0f ? Mathf.Lerp(_fromScale, _toScale, _zoomElapsedTime / _zoomTime) : _toScale;

			transform.localScale = new Vector3(scale, scale, 1f);
		}
	}
}
