/*
 * Blinks every child widget between a given color and its own color. Each term toggles the tint,
 * and after duration all widgets get their original colors back.
 */
using UnityEngine;

public class ColorBlinkEffect : MonoBehaviour
{
	private bool _onEffect;
	private UIWidget[] _widgets;
	private Color[] _originColors;
	private Color _color;
	private float _duration;
	private float _term;
	private float _elapsedTime;
	private float _elapsedTerm;
	private bool _isBlink;

	public void Init(float duration, float term, Color color)
	{
		// Original colors are read only when no blink is running, so restarting mid-blink does not
		// store the tint as the original.
		if (!_onEffect)
		{
			_widgets = GetComponentsInChildren<UIWidget>(true);
			_originColors = new Color[_widgets.Length];

			for (int i = 0; i < _widgets.Length; i++)
			{
				_originColors[i] = _widgets[i].color;
			}
		}

		_color = color;
		_duration = duration;
		_term = term;
		_elapsedTime = 0f;
		// Starting the term counter at term makes the first Update apply the tint at once.
		_elapsedTerm = term;
		_isBlink = false;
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
			SetColor(false);
			_onEffect = false;

			return;
		}

		_elapsedTerm += Time.deltaTime;

		if (_elapsedTerm < _term)
		{
			return;
		}

		_elapsedTerm = 0f;

		SetColor(!_isBlink);
	}

	private void SetColor(bool isBlink)
	{
		_isBlink = isBlink;

		for (int i = 0; i < _widgets.Length; i++)
		{
			_widgets[i].color = isBlink ? _color : _originColors[i];
		}
	}
}
