/*
 * Animates an intro character built from face, body and hand sprites. Awake clones each sprite
 * into shadowObj as a half-transparent black copy and starts looping coroutines: one cycles face
 * and body frames, one jitters the hand, and an optional one adds random lightning shakes.
 * ClickSelf replays the hand touch animation. After Ready, a click also marks the character
 * finished, so when that animation ends the object deactivates and calls manager.MoveNext.
 * _playingFistEffect is shared: PlayingTouchEffect sets it, and PlayingHand shakes the hand harder
 * while it is set.
 */
using UnityEngine;
using System.Collections;

public class IntroCharacter : MonoBehaviour
{
	public IntroLogic manager;

	private bool _isReady;

	public GameObject characterObj;

	public UISprite faceImg;
	public UISprite bodyImg;
	public UISprite handImg;

	public GameObject shadowObj;

	public GameObject keepEffect;

	public AudioClip lightningClip;

	public GameObject fistEffect;
	public GameObject headEffect;

	private CustomUISpriteAnimation _handSprite;

	private UISprite _faceShadow;
	private UISprite _bodyShadow;
	private UISprite _handShadow;

	private CustomUISpriteAnimation _handShadowSprite;

	private bool _playingFistEffect;

	void Awake()
	{
		_isReady = false;
		_isFinished = false;

		_handSprite = handImg.GetComponent<CustomUISpriteAnimation>();

		// Each shadow is a clone of its sprite object placed under shadowObj at the same local
		// position. The hand shadow shares the hand's frame names, so both animations show the
		// same frames.
		_faceShadow = NGUITools.AddChild(shadowObj, faceImg.gameObject).GetComponent<UISprite>();
		_bodyShadow = NGUITools.AddChild(shadowObj, bodyImg.gameObject).GetComponent<UISprite>();
		_handShadow = NGUITools.AddChild(shadowObj, handImg.gameObject).GetComponent<UISprite>();

		_handShadowSprite = _handShadow.GetComponent<CustomUISpriteAnimation>();
		_handShadowSprite.fileNames = _handSprite.fileNames;

		_faceShadow.transform.localPosition = faceImg.transform.localPosition;
		_bodyShadow.transform.localPosition = bodyImg.transform.localPosition;
		_handShadow.transform.localPosition = handImg.transform.localPosition;

		_faceShadow.depth = 1;
		_bodyShadow.depth = 1;
		_handShadow.depth = 1;

		_faceShadow.color = new Color(0, 0, 0, 0.5f);
		_bodyShadow.color = new Color(0, 0, 0, 0.5f);
		_handShadow.color = new Color(0, 0, 0, 0.5f);

		NGUITools.SetActive(fistEffect, false);

		StartCoroutine("PlayingSprite");
		StartCoroutine("PlayingHand");

		// Read only once here, so the flag has to be set before Awake runs.
		if (isPlayLightningEffect)
		{
			StartCoroutine("PlayingLightning");
		}
	}

	public GameObject lightningLoopingObj;

	public ArraySpriteAnimation3 lightningEffect;

	IEnumerator PlayingLightning()
	{
		int shakeAmount = 10;

		while (true)
		{
			// The integer overload returns 3–6 seconds between strikes. A strike is skipped while
			// the hand animation plays.
			yield return new WaitForSeconds(Random.Range(3, 7));

			if (_handSprite.isPlaying)
			{
				continue;
			}

			lightningEffect.Play();

			AudioController._instance.Play(AudioType.GameEffect, lightningClip);

			NGUITools.SetActive(lightningLoopingObj, true);

			while (lightningEffect.isPlaying)
			{
				// Integer offsets from -10 to 9 are applied each frame while the lightning plays,
				// then reset to zero.
				characterObj.transform.localPosition = new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
				
				yield return null;
			}

			characterObj.transform.localPosition = Vector3.zero;

			NGUITools.SetActive(lightningLoopingObj, false);
		}
	}

	bool _isFinished = false;

	public bool isPlayLightningEffect = false;

	float addSize;

	/// <summary>
	/// Every 0.07 s a new target within ±2 of the start position is picked and approached with
	/// SmoothDamp. During the fist effect the hand instead jumps to a random point within ±5 each
	/// frame. The shadow copies the hand's position every frame.
	/// </summary>
	IEnumerator PlayingHand()
	{
		Vector3 pos = handImg.transform.localPosition;

		Vector3 toPos = handImg.transform.localPosition;

		Vector3 v = Vector3.zero;

		while (true)
		{
			float t = 0.07f;

			while (t > 0)
			{
				if (_playingFistEffect)
				{
					toPos = pos + new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), 0);

					handImg.transform.localPosition = toPos;
				}
				else
				{
					handImg.transform.localPosition = Vector3.SmoothDamp(handImg.transform.localPosition, toPos, ref v, 0.1f);
				}
				_handShadow.transform.localPosition = handImg.transform.localPosition;
				
				t -= Time.smoothDeltaTime;

				yield return null;
			}

			toPos = pos + new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), 0);

			v = Vector3.zero;
		}
	}

	/// <summary>
	/// Frames cycle 0, 1, 2, 1, each shown for 0.2 s. The face height rises from 0 through 1 to
	/// about 2 and falls back through 1, moving 0.5 per second within each step. The head effect
	/// keeps its original offset from the face.
	/// </summary>
	IEnumerator PlayingSprite()
	{
		string faceName = "Sprite_Face_";
		string bodyName = "Sprite_Body0_";

		int[] spriteNums = new int[] {0, 1, 2, 1};

		float terms = 0.2f;

		int index = 0;

		Vector3 facePos = faceImg.transform.localPosition;
		Vector3 headPos = headEffect.transform.localPosition - faceImg.transform.localPosition;

		while (true)
		{
			faceImg.spriteName = string.Format("{0}{1}", faceName, spriteNums[index]);
			bodyImg.spriteName = string.Format("{0}{1}", bodyName, spriteNums[index]);

			_faceShadow.spriteName = faceImg.spriteName;
			_bodyShadow.spriteName = bodyImg.spriteName;

			float t = 0;

			while (t < terms)
			{
				if (index < 2)
				{
					faceImg.transform.localPosition = facePos + new Vector3(0, index + t * 0.5f, 0);
				}
				else
				{
					faceImg.transform.localPosition = facePos + new Vector3(0, 4 - index - t * 0.5f, 0);
				}

				headEffect.transform.localPosition = faceImg.transform.localPosition + headPos;

				_faceShadow.transform.localPosition = faceImg.transform.localPosition;
				t += Time.smoothDeltaTime;

				yield return null;
			}

			index++;

			if (index >= spriteNums.Length)
			{
				index = 0;
			}
		}
	}

	void PlayEffect()
	{
		addSize += 2;
		tempTime = 0.5f;

		// Restarting the coroutine makes each click replay the touch animation from its start.
		StopCoroutine("PlayingTouchEffect");
		StartCoroutine("PlayingTouchEffect");
	}

	float tempTime;

	void Update()
	{

	}

	IEnumerator PlayingTouchEffect()
	{
		_handSprite.Play();
		_handShadowSprite.Play();

		NGUITools.SetActive(keepEffect, false);
		NGUITools.SetActive(fistEffect, false);

		float t = 0;

		bool checkFistEffect = true;

		_playingFistEffect = false;

		// The fist effect turns on 0.07 s in. Because t is not reset, it turns off when t reaches
		// 0.37 s, about 0.3 s later, or when the hand animation ends.
		while (_handSprite.isPlaying)
		{
			if (checkFistEffect)
			{
				t += Time.smoothDeltaTime;

				if (t >= 0.07f)
				{
					_playingFistEffect = true;
					checkFistEffect = false;
					NGUITools.SetActive(fistEffect, true);
				}
			}
			else if (_playingFistEffect)
			{
				t += Time.smoothDeltaTime;
				
				if (t >= 0.37f)
				{
					_playingFistEffect = false;
					NGUITools.SetActive(fistEffect, false);
				}
			}
			yield return null;
		}

		_playingFistEffect = false;
		NGUITools.SetActive(keepEffect, true);

		// Only a click made after Ready sets _isFinished, so the character leaves once that
		// animation ends.
		if (_isFinished)
		{
			NGUITools.SetActive(gameObject, false);

			manager.MoveNext();
		}
	}

	public void Ready()
	{
		_isReady = true;
	}

	public void UnReady()
	{
		_isReady = false;
	}

	/// <summary>
	/// Both branches play the touch animation. Only a ready click sets _isFinished, and after that
	/// every later click is ignored.
	/// </summary>
	public void ClickSelf()
	{
		if (_isFinished)
		{
			return;
		}

		if (_isReady)
		{
			_isFinished = true;

			PlayEffect();
		}
		else
		{
			PlayEffect();
		}
	}
}
