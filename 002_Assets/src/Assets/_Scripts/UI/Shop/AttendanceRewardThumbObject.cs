/*
 * Adds a day label and a claimed mark to the reward thumbnail. SetRewardThumb fills the day and
 * then either the base thumbnail at 0.6 scale or an empty slot. The mark is shown either with a
 * pop animation or directly.
 */
using UnityEngine;

public class AttendanceRewardThumbObject : RewardThumbObject
{
    public UISprite frame;
    public UILabel dayInfo;
    public UISprite clear;

    public void PlayGetRewardAnimation()
    {
        clear.gameObject.SetActive(true);
        clear.transform.localScale = Vector3.one * 2;
        clear.GetComponent<TweenScale>().ResetAndBegin();
    }

    public void SetGetRewardMark(bool hello)
    {
        // The scale is reset first so that a mark left enlarged by PlayGetRewardAnimation shows at
        // normal size.
        clear.transform.localScale = Vector3.one;
        clear.gameObject.SetActive(hello);
    }

    public void SetRewardThumb(int day, RewardInfo rewardInfo)
    {
        dayInfo.text = day.ToString();

        if(rewardInfo != null)
        {
            SetRewardThumb(rewardInfo);
            thumb.transform.localScale = Vector3.one * 0.6f;
        }
        else
        {
            label.text = string.Empty;
            rating.gameObject.SetActive(false);
            thumb.gameObject.SetActive(false);
        }
    }
}
