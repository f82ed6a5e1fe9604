/*
 * After base setup, waits one frame in a coroutine and then fills the follow mini popup with the
 * helper info as a Helper entry.
 */
using UnityEngine;
using System.Collections;

public class CheckStrangerPopUpUI : BasePopUpUI
{
    public BaseFriendBarObject friendBar;

    public UIButton[] buttons;  //0 : back      1 : invite    2 : follow

    public FollowMiniPopUI _followMiniPopUpUI;

    public override void SetUI()
    {
        base.SetUI();
        StartCoroutine(ShowFollowMiniPopUp());
    }

    IEnumerator ShowFollowMiniPopUp()
    {
        yield return null;
        _followMiniPopUpUI.Set(DataController.Instance.HelperInfo, FollowPopUpType.Helper, null);
    }
}
