/*
 * Shows the VIP guide text for one grade at a time and lets the player step through the grades
 * that have an entry in DataController.Instance.VipGuideInfos. SetUI starts on the player's own
 * grade, or on grade 13 when that grade has no entry. Each left or right click moves currentGrade
 * by one and undoes the move if no entry exists there. SetVipGrade then picks a lit badge sprite
 * only when the shown grade equals the player's grade.
 */
using UnityEngine;

public class VipGuidePopUpUI : BasePopUpUI
{
    public UIButtonMessage _leftButton;
    public UIButtonMessage _rightButton;
    public UISprite _vipLevel;
    public UIButtonMessage _closeButton;
    public UILabel _vipGuideInfo;

    /// <summary>
    /// Grade whose text is on screen; the click handlers only leave it on a key that exists in
    /// VipGuideInfos.
    /// </summary>
    private int currentGrade;
  
	private void Start()
	{
        _leftButton.target = gameObject;
        _leftButton.functionName = "OnLeftClick";

        _rightButton.target = gameObject;
        _rightButton.functionName = "OnRightClick";

        _closeButton.target = gameObject;
        _closeButton.functionName = "OnCloseClick";
	}

    private void OnLeftClick()
    {
        // Left moves up a grade: from 5 it tries 6, and if 6 has no entry the else branch puts it
        // back to 5, so text and badge stay unchanged.
        currentGrade += 1;
        if (DataController.Instance.VipGuideInfos.ContainsKey(currentGrade) == true)
        {
            VipGuideInfo info = DataController.Instance.VipGuideInfos[currentGrade];
            _vipGuideInfo.text = info.Content;
            SetVipGrade();
        }
        else
        {
            currentGrade -= 1;
        }
    }

    private void OnRightClick()
    {
        // Right moves down a grade, with the same undo when the lower grade has no entry.
        currentGrade -= 1;
        if (DataController.Instance.VipGuideInfos.ContainsKey(currentGrade) == true)
        {
            VipGuideInfo info = DataController.Instance.VipGuideInfos[currentGrade];
            _vipGuideInfo.text = info.Content;
            SetVipGrade();
        }
        else
        {
            currentGrade += 1;
        }
    }

    private void OnCloseClick()
    {
        PopUpLogic.Instance.ClosePopUp();
    }

    public override void SetUI()
    {
        if (DataController.Instance.VipGuideInfos.ContainsKey(DataController.Instance.Player.VipInfo.Grade) == true)
        {
            currentGrade = DataController.Instance.Player.VipInfo.Grade;
            VipGuideInfo info = DataController.Instance.VipGuideInfos[DataController.Instance.Player.VipInfo.Grade];
            _vipGuideInfo.text = info.Content;
        }
        else
        {
            // This fallback lookup also throws KeyNotFoundException if key 13 is absent.
            VipGuideInfo info = DataController.Instance.VipGuideInfos[13];
            currentGrade = 13;
            _vipGuideInfo.text = info.Content;
        }
        SetVipGrade();
        base.SetUI();
    }

    private void SetVipGrade()
    {
        if (currentGrade == DataController.Instance.Player.VipInfo.Grade)
        {
            // For example, a player at grade 3 viewing grade 3 gets "Vip_level_3_On", and browsing
            // to grade 4 gives "Vip_level_4_Off".
            _vipLevel.spriteName = "Vip_level_" + currentGrade + "_On";
        }
        else
        {
            _vipLevel.spriteName = "Vip_level_" + currentGrade + "_Off";
        }
    }
}
