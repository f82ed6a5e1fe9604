/*
 * Plays a sprite-sheet animation once on a UITexture and then removes itself. SetAnimation gives
 * it the texture and frame data and starts playback. Update moves through the frames by their
 * timings and sets the texture's UV rectangle from a 4×4 grid. When a non-looping sheet ends, the
 * texture gets a random-hue material, grows to 1.6× and fades out over 0.2 s, and its GameObject
 * is destroyed when the fade completes.
 */
using System;
using UnityEngine;

public class OneShotSpriteAnimation : MonoBehaviour
{
	/// <summary>
	/// row and column are static, so every instance shares the same 4×4 grid.
	/// </summary>
	public static int row = 4;

	public static int column = 4;

	public UITexture monsterTextures;

	public SpriteAnimationInfo _targetSpriteAnimationInfo;

	public bool _onAnimationPlay;

	protected int _currentUVIndex;

	protected float _uvElapsedTime;

	public SpriteAnimationInfo TargetSpriteAnimationInfo
	{
		get
		{
			return _targetSpriteAnimationInfo;
		}
		private set
		{
			_targetSpriteAnimationInfo = value;
		}
	}

	private void Update()
	{
		if (!_onAnimationPlay)
		{
			return;
		}
		// A UV offset is set only when a frame starts, which is when its timer is still 0.
		if (_uvElapsedTime == 0f)
		{
			SetOffset(TargetSpriteAnimationInfo._spriteSheet[_currentUVIndex]);
		}
		// Real frame time is scaled by Time.timeScale, so slow motion and pause also slow or stop
		// this animation.
		_uvElapsedTime += RealTime.deltaTime * Time.timeScale;
		if (_uvElapsedTime < TargetSpriteAnimationInfo._spriteTimingSheet[_currentUVIndex])
		{
			return;
		}
		_currentUVIndex++;
		_uvElapsedTime = 0f;
		// Looping sheets wrap to frame 0. Non-looping ones go on to the fade-out and removal.
		if (_currentUVIndex >= TargetSpriteAnimationInfo._spriteSheet.Length)
		{
			if (TargetSpriteAnimationInfo._isLoop)
			{
				_currentUVIndex = 0;
				return;
			}
			_onAnimationPlay = false;
			monsterTextures.pivot = UIWidget.Pivot.Center;
			LeanTween.scale(monsterTextures.gameObject, new Vector3(1.6f, 1.6f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuint);
			LeanTween.value(monsterTextures.gameObject, delegate(float a)
			{
				monsterTextures.alpha = a;
			}, 1f, 0f, 0.2f).setEase(LeanTweenType.easeOutQuint).setOnComplete((Action)delegate
			{
				UnityEngine.Object.Destroy(base.gameObject);
			});
			// The material's hue is a random whole number from 0 to 359 and its brightness is 2.
			Material material = new Material(Shader.Find("Custom/S2TextureShader"));
			material.SetFloat("_Hue", UnityEngine.Random.Range(0, 360));
			material.SetFloat("_Brightness", 2f);
			monsterTextures.material = material;
		}
	}

	public void SetAnimation(Texture texture, SpriteAnimationInfo animationInfo)
	{
		monsterTextures.mainTexture = texture;
		TargetSpriteAnimationInfo = animationInfo;
		// A random start picks any frame from 0 up to the sheet length minus one.
		_currentUVIndex = ((!TargetSpriteAnimationInfo._isRandomStart) ? 0 : UnityEngine.Random.Range(0, TargetSpriteAnimationInfo._spriteSheet.Length));
		_uvElapsedTime = 0f;
		_onAnimationPlay = true;
		Update();
	}

	protected void SetOffset(int index)
	{
		// x is the fractional part of index/column, which is the column as a fraction of the
		// width. For index 6, 6/4 − 1 gives 0.5.
		float x = (float)index / (float)column - index / column;
		// Rows count from the bottom of UV space, so frame 0 lands at y 0.75, which is the top
		// row. For index 6, (16−6−1)/4 = 2 in integer math, giving y = 0.5.
		float y = (float)((row * column - index - 1) / column) / (float)row;
		float width = 1f / (float)column;
		float height = 1f / (float)row;
		monsterTextures.uvRect = new Rect(x, y, width, height);
	}
}
