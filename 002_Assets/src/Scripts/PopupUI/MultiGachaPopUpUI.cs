/*
 * Plays a multi-draw result reveal as a coroutine. It shows each drawn thumbnail 0.1 seconds
 * apart, waits for a tap on the background, then starts each thumbnail's SetThumbOn coroutine
 * delayTime apart. SetUI resets the end flag and starts the coroutine by name, and OnDisable stops
 * it by that same name. The first button closes the popup only after IsEndGachaResultAnimation is
 * set at the end of the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiGachaPopUpUI : BasePopUpUI
{
    public List<RewardInfo> monsterIds;
    public GachaThumbObject[] rewards;

    public UIEventTrigger background;

    private int _gachaIndex;
    private bool _isEndGachaResultAnimation;
    private bool _onWaitTouchEvent;

    public float delayTime;

    private void OnDisable()
    {
        StopCoroutine("PlayGachaResultAnimation");
    }

    public override void SetUI()
    {
        IsEndGachaResultAnimation = false;
        background.Reset();

        base.SetUI();

        StartCoroutine("PlayGachaResultAnimation");
    }

    private void PlayNextAnimation()
    {
        OnWaitTouchEvent = false;
    }

    public IEnumerator PlayGachaResultAnimation()
    {
        for (int i = 0; i < rewards.Length; i++)
        {
            rewards[i].gameObject.SetActive(false);
        }

        // Thumbnails are indexed by position in monsterIds, so rewards must hold at least
        // monsterIds.Count entries. Any extra slots stay hidden by the loop above.
        for (int i = 0; i < monsterIds.Count; i++)
        {
            rewards[i].SetThumb(monsterIds[i]);
            rewards[i].gameObject.SetActive(true);

            AudioController._instance.Play(AudioClipType.EvolveDDong, AudioType.Effect);
            yield return new WaitForSeconds(0.1f);
        }

        OnWaitTouchEvent = true;
        // The tap handler only clears OnWaitTouchEvent, which ends the polling loop below on a
        // later frame.
        background.SetEventTrigger(UIEventTrigger.Trigger.OnClick, new EventDelegate(this, "PlayNextAnimation"), true);

        do
        {
            yield return null;
        }
        while (OnWaitTouchEvent);

        for (int i = 0; i < monsterIds.Count; i++)
        {
            AudioController._instance.Play(AudioClipType.EvolveDDongLight, AudioType.Effect);
            rewards[i].StartCoroutine("SetThumbOn");
            yield return new WaitForSeconds(delayTime);
        }

        IsEndGachaResultAnimation = true;
    }

    public int GachaIndex
    {
        get { return _gachaIndex; }
        set { _gachaIndex = value; }
    }

    public override void OnClickFirstButton()
    {
        if (!IsEndGachaResultAnimation)
        {
            return;
        }

        PopUpLogic.Instance.ClosePopUp();
    }

    public bool OnWaitTouchEvent
    {
        get { return _onWaitTouchEvent; }
        set { _onWaitTouchEvent = value; }
    }

    public bool IsEndGachaResultAnimation
    {
        get { return _isEndGachaResultAnimation; }
        set { _isEndGachaResultAnimation = value; }
    }
}
