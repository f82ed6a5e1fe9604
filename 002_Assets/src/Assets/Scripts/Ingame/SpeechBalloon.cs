/*
 * Speech balloon over an actor: SetSpeech places it and shows the text for duration seconds. Hide
 * then clears the target and deactivates the balloon.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 액터 머리 위의 말풍선. duration 동안 보이고 사라진다.
/// </summary>
public class SpeechBalloon : MonoBehaviour
{
	public UILabel speech;
	public UISprite balloon;
	public float duration = 2f;

	public BaseActorObject target;

	private bool _isPlaying;

	public bool IsPlaying
	{
		get { return _isPlaying; }
	}

	public void SetSpeech(string text, int depth, BaseActorObject actor)
	{
		target = actor;
		_isPlaying = true;

		gameObject.SetActive(true);

		transform.localPosition = actor.transform.localPosition + actor.ActorUI.uiRoot.transform.localPosition;
		balloon.depth = depth;
		speech.depth = depth + 1;
		speech.text = text;

		// Stopping the coroutine by name first restarts the timer, so a new line gets the full
		// duration.
		StopCoroutine("Playing");
		StartCoroutine("Playing");
	}

	private IEnumerator Playing()
	{
		yield return new WaitForSeconds(duration);

		Hide();
	}

	public void Hide()
	{
		target = null;
		_isPlaying = false;

		gameObject.SetActive(false);
	}
}
