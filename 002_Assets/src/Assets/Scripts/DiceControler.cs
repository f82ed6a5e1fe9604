/*
 * Shows two given dice values on sprites named "Dice_" plus the value, plays the roll animation
 * and calls the callback once it stops. HitSound forwards to HitAction when one is set.
 */
using System;
using System.Collections;
using UnityEngine;

public class DiceControler : MonoBehaviour
{
    public Action HitAction { get; set; }

    public Animation anim;

    public UISprite[] imgs;

    private Action _callBack;

    public void Play(int d0, int d1, Action callBack)
    {
        // A new request while the animation is playing is dropped, and its callback is never
        // called.
        if (anim.isPlaying) return;

        _callBack = callBack;

        imgs[0].spriteName = "Dice_" + d0;
        imgs[1].spriteName = "Dice_" + d1;

        StartCoroutine(PlayingDice());
    }

    private IEnumerator PlayingDice()
    {
        anim.Play();

        // Checked once per frame; the callback runs on the first frame the animation is no longer
        // playing.
        while (anim.isPlaying)
        {
            yield return null;
        }

        if (_callBack != null)
        {
            _callBack();
        }
    }

    public void HitSound()
    {
        if (HitAction != null)
        {
            HitAction();
        }
    }
}
