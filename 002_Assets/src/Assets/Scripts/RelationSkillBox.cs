/*
 * Slides the relation skill panel between local y 172 and 235. _isOpened makes repeated Open or
 * Close calls no-ops and gates ClickSkillButton, which plays a sound and calls
 * manager.BeginRelationSkill.
 */
using UnityEngine;

public class RelationSkillBox : MonoBehaviour
{
    public BattleLogic manager;
    public GameObject buttonEffect;
    public AudioClip openClip;
    public AudioClip clickClip;

    bool _isOpened;

    void Awake()
    {
        _isOpened = false;
        NGUITools.SetActive(buttonEffect, false);
    }

    public void Open()
    {
        if(_isOpened)
        {
            return;
        }
        _isOpened = true;
        LeanTween.moveLocalY(gameObject, 235f, 0.4f).setEase(LeanTweenType.easeOutElastic).setOnComplete(OpenEffect);
        AudioController._instance.Play(AudioType.GameEffect, openClip, 0f, true, 1f);
    }

    public void OpenEffect()
    {
        NGUITools.SetActive(buttonEffect, true);
    }

    public void Close()
    {
        if(!_isOpened)
        {
            return;
        }
        _isOpened = false;
        // Cancelling first also drops the open tween's OpenEffect callback, so closing mid-slide
        // does not re-show the button effect.
        LeanTween.cancel(gameObject);
        LeanTween.moveLocalY(gameObject, 172f, 0.4f).setEase(LeanTweenType.easeOutElastic);
        NGUITools.SetActive(buttonEffect, false);
    }

    public void ClickSkillButton()
    {
        if(!_isOpened)
        {
            return;
        }
        AudioController._instance.Play(AudioType.GameEffect, clickClip, 0f, true, 1f);
        manager.BeginRelationSkill();
    }
}
