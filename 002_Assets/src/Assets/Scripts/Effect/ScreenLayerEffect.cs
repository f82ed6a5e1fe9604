/*
 * Full-screen flash: after Init, alpha climbs linearly to target's alpha over fadeInTime and falls
 * back to zero over fadeOutTime. The effect then stops.
 */
using UnityEngine;

/// <summary>
/// 화면 전체를 덮는 레이어를 target 색으로 번쩍였다가 사라지게 한다.
/// </summary>
public class ScreenLayerEffect : MonoBehaviour
{
	public UISprite layer;
	public Color target;

	private bool _onEffect;
	private float _fadeInTime;
	private float _fadeOutTime;
	private float _elapsedTime;

	public void Init(float fadeInTime, float fadeOutTime)
	{
		_fadeInTime = fadeInTime;
		_fadeOutTime = fadeOutTime;
		_elapsedTime = 0f;
		_onEffect = true;

		SetAlpha(0f);
	}

	private void Update()
	{
		if (!_onEffect)
		{
			return;
		}

		_elapsedTime += Time.deltaTime;

		if (_elapsedTime < _fadeInTime)
		{
			// With fade-in 0.2 and target alpha 0.8, the layer's alpha at 0.1 s is 0.4.
			SetAlpha(target.a * _elapsedTime / _fadeInTime);
		}
		else if (_elapsedTime < _fadeInTime + _fadeOutTime)
		{
			SetAlpha(target.a * (1f - (_elapsedTime - _fadeInTime) / _fadeOutTime));
		}
		else
		{
			SetAlpha(0f);
			_onEffect = false;
		}
	}

	private void SetAlpha(float alpha)
	{
		// Without a layer the timing still runs but nothing is drawn.
		if (layer == null)
		{
			return;
		}

		layer.color = new Color(target.r, target.g, target.b, alpha);
	}
}
