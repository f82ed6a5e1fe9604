/*
 * Flipbook for a UISprite: Play resets to frame 0, and Update advances frames by elapsed time. At
 * the end it either wraps when looping, or stops and calls the one-shot onFinished callback. With
 * autoPlay it restarts each time the object is enabled.
 */
using UnityEngine;
using System;

/// <summary>
/// UISprite 의 spriteName 을 fileNamePrefix + fileNames[i] 로 차례로 바꾸는 스프라이트 애니메이션.
/// loop 가 아니면 마지막 프레임에서 멈추고 onFinished 를 부른다.
/// </summary>
public class CustomUISpriteAnimation : MonoBehaviour
{
	public string fileNamePrefix = string.Empty;
	public string[] fileNames;
	public int framesPerSecond = 30;
	public bool loop;
	public bool autoPlay = true;

	private UISprite _sprite;
	private int _frameIndex;
	private float _elapsedTime;
	private Action _onFinished;

	public bool isPlaying { get; private set; }

	private UISprite Sprite
	{
		get
		{
			if (_sprite == null)
			{
				_sprite = GetComponent<UISprite>();
			}

			return _sprite;
		}
	}

	private int FrameCount
	{
		get { return fileNames == null ? 0 : fileNames.Length; }
	}

	private void OnEnable()
	{
		if (autoPlay)
		{
			Play();
		}
	}

	public void Play()
	{
		Play(loop, null);
	}

	public void Play(bool isLoop, Action onFinished = null)
	{
		loop = isLoop;
		_onFinished = onFinished;
		_frameIndex = 0;
		_elapsedTime = 0f;
		isPlaying = true;

		if (Sprite != null)
		{
			Sprite.enabled = true;
		}

		SetFrame(_frameIndex);
	}

	public void Stop(bool hide)
	{
		isPlaying = false;
		_onFinished = null;
		_frameIndex = 0;

		SetFrame(_frameIndex);

		if (hide && Sprite != null)
		{
			Sprite.enabled = false;
		}
	}

	private void Update()
	{
		if (!isPlaying)
		{
			return;
		}

		_elapsedTime += Time.deltaTime;

		// The frame time is 1/fps with fps clamped to at least 1; at 30 fps this is about 0.033 s.
		float frameTime = 1f / Mathf.Max(1, framesPerSecond);

		// The loop catches up after a long frame, so 0.1 s at 30 fps steps three frames. It exits
		// once Finish clears isPlaying.
		while (isPlaying && _elapsedTime >= frameTime)
		{
			_elapsedTime -= frameTime;
			_frameIndex++;

			if (_frameIndex < FrameCount)
			{
				SetFrame(_frameIndex);
			}
			else if (loop && FrameCount > 0)
			{
				_frameIndex = 0;
				SetFrame(_frameIndex);
			}
			else
			{
				Finish();
			}
		}
	}

	private void Finish()
	{
		isPlaying = false;

		// The callback is cleared before it runs, so a Play call made inside it keeps its own new
		// callback.
		Action onFinished = _onFinished;
		_onFinished = null;

		if (onFinished != null)
		{
			onFinished();
		}
	}

	private void SetFrame(int index)
	{
		if (Sprite == null || index >= FrameCount)
		{
			return;
		}

		Sprite.spriteName = fileNamePrefix + fileNames[index];
	}
}
